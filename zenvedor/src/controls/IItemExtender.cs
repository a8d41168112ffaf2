/*
 * Declares the properties an item exposes, including string Guid and ParentGuid values and a list
 * of string key/value pairs in ListaIkon.
 */
using System.Collections.Generic;
namespace zenvedor.controls {
    public interface IItemExtender {
        bool Is_root { get; set; }
        string Nazwa { get; set; }
        List<KeyValuePair<string, string>> ListaIkon { get; set; }
        bool Zaznaczony { get; set; }
        string Opis { get; set; }
        string Guid { get; set; }
        string ParentGuid { get; set; }
        string PluginElementName { get; set; }
    }
}
