using System;
using System.Collections.Generic;
using System.ComponentModel;
using zenvedor.controls;

namespace acz_utils.model
{
    /// <summary>
    /// Menu entry of a plugin, shown by UcDrzewoWlasciwosci. A root entry keeps ParentGuid empty.
    /// Zaznaczony notifies the two-way binding of the tree's checkbox.
    /// </summary>
    public class MenuElement : IItemExtender, INotifyPropertyChanged
    {
        private bool zaznaczony;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Is_root { get; set; }
        public string Nazwa { get; set; }
        public List<KeyValuePair<string, string>> ListaIkon { get; set; } = new List<KeyValuePair<string, string>>();

        public bool Zaznaczony
        {
            get { return zaznaczony; }
            set
            {
                zaznaczony = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Zaznaczony"));
            }
        }

        public string Opis { get; set; }
        public string Guid { get; set; }
        public string ParentGuid { get; set; } = String.Empty;
        public string PluginElementName { get; set; }

        /// <summary>
        /// Set by the tree when it is reloaded for an entry that was expanded before.
        /// </summary>
        public bool Is_rozwiniete { get; set; }
    }
}
