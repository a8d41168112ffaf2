/*
 * Shows a flat collection of IItemExtender objects as a WPF tree, where each item can have a
 * checkbox, icons, a description icon and a name. Setting ListaObiektow rebuilds everything in
 * three steps: one TreeViewItem per object, then a Guid-keyed table of those items that also
 * records which ones were expanded before, then the tree itself. Roots go into the TreeView's
 * source, and other items go under the item whose Guid matches their ParentGuid. Checkbox changes
 * write Zaznaczony through a two-way binding and are passed on to direct children. Selection,
 * new-element requests and checkbox changes reach the host through events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using zenvedor.controls;
using acz_utils.model;
using prinevo;

namespace renlelix.controls
{
    /// <summary>
    /// Interaction logic for UcDrzewoWlasciwosci.xaml
    /// </summary>
    public partial class UcDrzewoWlasciwosci : System.Windows.Controls.UserControl
    {
        private bool uzytkownikMozeZaznaczac;

        /// <summary>
        /// Also sets checkboxesCanEdit, but only for the next rebuild: existing checkboxes keep
        /// their IsEnabled until setCheckBoxesEditable is called. The value also decides whether
        /// UtworzListeElementow creates checkboxes at all.
        /// </summary>
        public bool UzytkownikMozeZaznaczac
        {
            get { return uzytkownikMozeZaznaczac; }
            set
            {
                uzytkownikMozeZaznaczac = value;
                checkboxesCanEdit = value;
            }
        }
        private bool uzytkownikMozeDodawac;

        /// <summary>
        /// Shows or collapses the pair of move up/down buttons together; the getter returns only
        /// the stored flag.
        /// </summary>
        public bool ShowArrows
        {
            get { return showArrows; }
            set
            {
                showArrows = value;
                if (!value)
                {
                    this.btnZadaniePrzeniesWyzej.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnPrzeniesNizej.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.btnZadaniePrzeniesWyzej.Visibility = System.Windows.Visibility.Visible;
                    this.btnPrzeniesNizej.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Shows or collapses the check-all and uncheck-all buttons together.
        /// </summary>
        public bool ShowCheckOptions
        {
            get
            {
                return showCheckOptions;
            }
            set
            {
                showCheckOptions = value;
                if (!value)
                {
                    this.btnCheckAll.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnUncheckAll.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.btnCheckAll.Visibility = System.Windows.Visibility.Visible;
                    this.btnUncheckAll.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Flat list of the built items, in the same order as the collection given to
        /// ListaObiektow.
        /// </summary>
        private List<TreeViewItem> _listaElementow;
        /// <summary>
        /// Maps each element's Guid to its TreeViewItem. It is null until ListaObiektow is first
        /// set, so the getter, ListCheckedObjects and the expand buttons rely on it being filled.
        /// </summary>
        private System.Collections.Hashtable _hashTreeViewPoId;
        /// <summary>
        /// Only the root items; it becomes the TreeView's ItemsSource.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.TreeViewItem> _listaDrzewaElementow;
        /// <summary>
        /// Guids of items that were expanded in the previous tree, used to expand them again after
        /// a rebuild.
        /// </summary>
        private List<Object> _listaRozwinietych;
        /// <summary>
        /// The last selected or double-clicked item; it is used to select the same Guid again in
        /// the next rebuild.
        /// </summary>
        private TreeViewItem _zaznaczonyItem;

        private bool showArrows = false;
        private bool showCheckOptions = false;
        private bool checkboxesCanEdit = false;
        /// <summary>
        /// Checkboxes of the current build, so setCheckBoxesEditable can change them all at once.
        /// </summary>
        List<CheckBox> checkboxList = new List<CheckBox>();


        bool wyswietlajOpis;
        public bool WyswietlajOpis
        {
            get { return wyswietlajOpis; }
            set { wyswietlajOpis = value; }
        }

        /// <summary>
        /// The context menu is Hidden rather than Collapsed when adding is not allowed.
        /// </summary>
        public bool UzytkownikMozeDodawac
        {
            get { return uzytkownikMozeDodawac; }
            set
            {
                uzytkownikMozeDodawac = value;
                if (!value)
                    this.cmZadaniaTree.Visibility = Visibility.Hidden;
                else
                    this.cmZadaniaTree.Visibility = Visibility.Visible;
            }
        }

        public ObservableCollection<IItemExtender> ListaObiektow
        {
            get
            {
                // Builds a new collection from the Guid table on each call, so the order follows
                // the Hashtable and not the original input. It returns null before the first set.
                return PobierzListeObiektow();
            }
            set
            {
                // The order matters. The table step reads the expanded state from the old table
                // before it replaces it, and WczytajDrzewo needs both the new table (to find
                // parents) and that saved state.
                UtworzListeElementow(value);
                WypelnijTabliceHashow();
                WczytajDrzewo();
            }
        }

        /// <summary>
        /// Metoda ustawia czy checkboxy mają być edytowalne (aktywne)
        /// </summary>
        /// <param name="canEdit"></param>
        public void setCheckBoxesEditable(bool canEdit)
        {
            // Unlike the UzytkownikMozeZaznaczac setter, this updates the checkboxes that already
            // exist as well as future ones.
            checkboxesCanEdit = canEdit;
            foreach(CheckBox cb in checkboxList)
            {
                cb.IsEnabled = checkboxesCanEdit;
            }
        }
        private void UtworzListeElementow(IEnumerable<IItemExtender> value)
        {
            // A fresh list and checkbox set are made on each call, so items from an earlier build
            // are not reused.
            _listaElementow = new List<TreeViewItem>();

            checkboxList.Clear();

            foreach (IItemExtender ie in value)
            {
                TreeViewItem newTi = new TreeViewItem();
                newTi.DataContext = ie;

                StackPanel newSp = new StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    Margin = new System.Windows.Thickness(0, 0, 0, 0)
                };
                newTi.Header = newSp;
                if (UzytkownikMozeZaznaczac)
                {
                    //dodajemy checkbox
                    var checkBox = new CheckBox { IsChecked = ie.Zaznaczony };
                    checkBox.Margin = new Thickness(3, 6, 3, 3);
                    checkboxList.Add(checkBox);
                    // The two-way binding to the object's Zaznaczony replaces the IsChecked set
                    // above. Clicking the box writes to the model at once, and model changes can
                    // reach the box if the object reports them.
                    var binding = new Binding("Zaznaczony")
                    {
                        Source = newTi.DataContext,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                    };
                    checkBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
                    checkBox.Checked += cbZaznaczony_Checked;
                    checkBox.Unchecked += cbZaznaczony_UnChecked;
                    // The checkbox's DataContext is the Guid, not the object.
                    // UstawZaznaczenieCheckbox reads the id from here.
                    checkBox.DataContext = ie.Guid;
                    checkBox.IsEnabled = checkboxesCanEdit;
                    newSp.Children.Add(checkBox);
                }
                // Each icon value is used as an absolute URI; a relative or malformed string makes
                // the Uri constructor throw.
                foreach (var para in ie.ListaIkon)
                {
                    var img1 = new System.Windows.Controls.Image
                    {
                        MaxHeight = 16,
                        Margin = new System.Windows.Thickness(3, 3, 3, 3),
                        MaxWidth = 16,
                        Source = new BitmapImage(new Uri(para.Value))
                    };
                    newSp.Children.Add(img1);
                }
                // The description icon is added only when Opis has non-whitespace text, and Opis
                // becomes its tooltip.
                if (ie.Opis!=null && ie.Opis.Trim().Length>0)
                {
                    var img2 = new System.Windows.Controls.Image
                    {
                        Margin = new System.Windows.Thickness(3, 3, 3, 3),
                        MaxHeight = 16,
                        ToolTip = ie.Opis,
                        MaxWidth = 16,
                        Source = new BitmapImage(new Uri(IkonyUtils.IKONA_KONTROLKI_DRZEWO_WLASCIWOSCI_OPIS))
                    };
                    newSp.Children.Add(img2);
                }
                TextBlock txtBl = new TextBlock
                {
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    
                    Text = ie.Nazwa
                };
                txtBl.Margin = new System.Windows.Thickness(3, 3, 3, 3);
                newSp.Children.Add(txtBl);
                newTi.MouseDoubleClick += tvItem_MouseDoubleClick;

                // Restores the selection across a rebuild by comparing Guids, because the old
                // TreeViewItem instance is discarded.
                if (_zaznaczonyItem!=null && ie.Guid.Equals(((IItemExtender)_zaznaczonyItem.DataContext).Guid))
                {
                    newTi.IsSelected = true;
                }
                _listaElementow.Add(newTi);
            }
        }



        private void tvItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The event is raised for every ancestor item too; only the clicked item is selected.
            if (!((TreeViewItem)sender).IsSelected)
                return;
            // Casting DataContext to MenuElement throws for any IItemExtender that is not a
            // MenuElement.
            _zaznaczonyItem = (TreeViewItem)sender;
            MenuElement me = (MenuElement)_zaznaczonyItem.DataContext;
        }

        private ObservableCollection<IItemExtender> PobierzListeObiektow()
        {
            if (_hashTreeViewPoId == null)
            {
                return null;
            }
            ObservableCollection<IItemExtender> lista = new ObservableCollection<IItemExtender>();
            // Only the table values are used, and each DataContext must be a MenuElement.
            List<Object> tvItems = _hashTreeViewPoId.Cast<DictionaryEntry>().Select(p => p.Value).ToList<Object>();
            foreach (TreeViewItem tvi in tvItems)
            {
                lista.Add((MenuElement)tvi.DataContext);
            }
            return lista;
        }

        private void WypelnijTabliceHashow()
        {
            try
            {

                if (_hashTreeViewPoId != null)
                {
                    // Saves the Guids of expanded items before the table is replaced. If this
                    // fails, the error is logged and the previous _listaRozwinietych is kept.
                    _listaRozwinietych = _hashTreeViewPoId
                    .Cast<DictionaryEntry>()
                    .Where(x => ((TreeViewItem)x.Value).IsExpanded)
                    .Select(p => p.Key)
                    .ToList<Object>();
                }
            }catch(Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            _hashTreeViewPoId = new System.Collections.Hashtable();
            foreach (TreeViewItem tvi in _listaElementow)
            {
                MenuElement me = (MenuElement)tvi.DataContext;
                // Hashtable.Add throws on a duplicate Guid, so every element in one build must
                // have a unique Guid.
                _hashTreeViewPoId.Add(me.Guid, tvi);
            }
        }

        public UcDrzewoWlasciwosci()
        {
            InitializeComponent();
        }

        private void WczytajDrzewo()
        {
            _listaDrzewaElementow = new ObservableCollection<TreeViewItem>();
            foreach (TreeViewItem tvi in _listaElementow)
            {
                MenuElement me = (MenuElement)tvi.DataContext;
                // Expanded state is restored both on the model (Is_rozwiniete) and on the item.
                // For example, if Guid "A" was expanded before the rebuild, the new item for "A"
                // starts expanded.
                if (_listaRozwinietych != null && _listaRozwinietych.Contains(me.Guid))
                {
                    me.Is_rozwiniete = true;
                    tvi.IsExpanded = true;
                }
                if (me.Is_root)
                {
                    try
                    {
                        _listaDrzewaElementow.Add(tvi);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.StackTrace);
                    }
                }
                // An element can be both a root and a child, because these two checks are
                // independent.
                if (me.ParentGuid != String.Empty)
                {
                    try
                    {
                        // If ParentGuid is not in the table, rodzic is null and the Add throws.
                        // The error is caught and logged, and the item is left out of the tree.
                        TreeViewItem rodzic = (TreeViewItem)_hashTreeViewPoId[me.ParentGuid];
                        rodzic.Items.Add(tvi);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.StackTrace);
                    }
                }
            }

            // The roots are assigned only after all children are attached, so the TreeView gets
            // the finished structure.
            tvDrzewo.ItemsSource = _listaDrzewaElementow;
        }

        public List<MenuElement> ListCheckedObjects()
        {
            List<MenuElement> listaZaznaczonych = new List<MenuElement>();
            // Throws if called before ListaObiektow has been set, because the table is still null.
            List<Object> tvItems = _hashTreeViewPoId.Cast<DictionaryEntry>().Select(p => p.Value).ToList<Object>();
            foreach (TreeViewItem tvi in tvItems)
            {
                MenuElement me = (MenuElement)tvi.DataContext;
                if (me.Zaznaczony)
                    listaZaznaczonych.Add(me);
            }
            return listaZaznaczonych;
        }

        public void checkAll()
        {
            // Goes through the ListaObiektow getter, so this needs a built tree and changes the
            // same model objects that the table holds.
            foreach(var mz in ListaObiektow)
            {
                mz.Zaznaczony = true;
            }
        }

        public delegate void SelectedItemChanged(object sender, MenuElement ed);
        public event SelectedItemChanged OnSelectedItemChanged;
        private void tvDrzewo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // With no subscriber, nothing happens here: the new-element menu item stays as it was
            // and _zaznaczonyItem is not updated.
            if (OnSelectedItemChanged != null)
            {
                TreeViewItem tvi = (TreeViewItem)tvDrzewo.SelectedItem;
                if (tvi != null)
                {
                    MenuElement me = (MenuElement)tvi.DataContext;
                    OnSelectedItemChanged(sender, me);
                    mitNowyElement.IsEnabled = true;
                    _zaznaczonyItem = tvi;
                }
                
            }
        }

        private void btnRozwinDrzewo_Click(object sender, RoutedEventArgs e)
        {
            // Goes through every item in the table, including those nested at any depth, not just
            // the roots.
            foreach(TreeViewItem tvi in _hashTreeViewPoId.Values)
            {
                tvi.IsExpanded = true;
            }
        }

        private void btnZwinDrzewo_Click(object sender, RoutedEventArgs e)
        {
            foreach (TreeViewItem tvi in _hashTreeViewPoId.Values)
            {
                tvi.IsExpanded = false;
            }
        }

        public delegate void CheckboxChanged(object sender, String guid, bool _checked);
        public event CheckboxChanged OnCheckboxChanged;
        
        private void cbZaznaczony_Checked(object sender, RoutedEventArgs e)
        {
            UstawZaznaczenieCheckbox(sender, true);
        }

        private void UstawZaznaczenieCheckbox(object sender, bool stan)
        {
            // Converts the Guid stored in the checkbox's DataContext back to text.
            string guid = Convert.ToString(((CheckBox)sender).DataContext);

            if (OnCheckboxChanged != null)
                OnCheckboxChanged(sender, guid, stan);

            //zaznacz wszystkie podzbiory
            List<object> dzieci = new List<object>();
            if (_hashTreeViewPoId != null)
            {
                // Finds only direct children, by matching ParentGuid to this Guid. Deeper levels
                // change only if setting a child's Zaznaczony updates that child's checkbox
                // through its binding, which runs this method again for the child.
                dzieci = _hashTreeViewPoId
                .Cast<DictionaryEntry>()
                .Where(x => guid.Equals(((MenuElement)((TreeViewItem)x.Value).DataContext).ParentGuid))
                .Select(p => p.Value)
                .ToList<Object>();
            }
            // The event is raised for each child with the original checkbox as sender. For
            // example, checking A with children B and C raises it for A, B and C.
            foreach (TreeViewItem tvi in dzieci)
            {
                ((MenuElement)(tvi.DataContext)).Zaznaczony = stan;

                if (OnCheckboxChanged != null)
                    OnCheckboxChanged(sender, ((MenuElement)(tvi.DataContext)).Guid, stan);

            }
        }

        private void cbZaznaczony_UnChecked(object sender, RoutedEventArgs e)
        {
            UstawZaznaczenieCheckbox(sender, false);
        }

        private void cwOpisWlasciwosci_Closed(object sender, EventArgs e)
        {
            MenuElement me = (MenuElement)_zaznaczonyItem.DataContext;
        }

        private void tvDrzewo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A left press anywhere on the tree first clears every item's selection; this relies
            // on _listaElementow being built.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                if (_listaElementow != null)
                {

                    foreach (TreeViewItem tvi in _listaElementow)
                    {
                        tvi.IsSelected = false;
                    }
                    
                }
            }
        }

        public delegate void NowyElement(object sender, String parentGuid);
        public event NowyElement OnNowyElement;
        private void mitNowyElement_Click(object sender, RoutedEventArgs e)
        {
            if (OnNowyElement != null)
            {
                TreeViewItem tvi = (TreeViewItem)tvDrzewo.SelectedItem;
                if (tvi != null)
                {
                    MenuElement me = (MenuElement)tvi.DataContext;
                    OnNowyElement(sender, me.Guid);
                }
                else
                    OnNowyElement(sender, Guid.Empty.ToString());
            }
        }

        /// <summary>
        /// Works on the model objects; the checkboxes follow only through their bindings.
        /// </summary>
        private void btnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (TreeViewItem tvi in _listaElementow)
            {
                MenuElement me = (MenuElement)tvi.DataContext;
                me.Zaznaczony = true;
            }
        }

        private void btnUncheckAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (TreeViewItem tvi in _listaElementow)
            {
                MenuElement me = (MenuElement)tvi.DataContext;
                me.Zaznaczony = false;
            }
        }
        private void expandBranch(String guid)
        {
            // Dispatcher.Invoke runs the loop on the UI thread, which owns the TreeViewItems. Only
            // the matching item is expanded, not its ancestors.
            this.Dispatcher.Invoke((Action)(() =>
            {
                foreach (TreeViewItem tvi in _hashTreeViewPoId.Values)
                {
                    MenuElement me = (MenuElement)tvi.DataContext;
                    if (me.Guid.Equals(guid))
                    {
                        tvi.IsExpanded = true;
                    }
                }
            }));
        }

        /// <summary>
        /// Because it is async void, the caller cannot await the expansion or catch its exceptions.
        /// </summary>
        public async void expandBranchAsync(String guid)
        {
            await Task.Run(() => expandBranch(guid));
        }

        public void removeElementByGuid(String guid)
        {
            // Searches the visible tree from the roots rather than the Guid table. The table is
            // not updated here, so the table-based methods still see the removed element.
            TreeViewItem found = findElementEnumerable(guid, (ObservableCollection<TreeViewItem>)tvDrzewo.ItemsSource);
            if (found == null)
                return;
            if (found.Parent != null)
            {
                // A non-null Parent is treated as the owning TreeViewItem, which is searched again
                // by its Guid so the item is removed from that item's Items.
                TreeViewItem tviParent = (TreeViewItem)found.Parent;
                TreeViewItem foundParent = findElementEnumerable(((IItemExtender)tviParent.DataContext).Guid, (ObservableCollection<TreeViewItem>)tvDrzewo.ItemsSource);
                foundParent.Items.Remove(found);
            }
            else
            {
                ((ObservableCollection<TreeViewItem>)tvDrzewo.ItemsSource).Remove(found);
            }

        }
        /// <summary>
        /// Depth-first search that returns the first item whose Guid matches. It writes every
        /// visited Guid to the console and returns null when nothing matches.
        /// </summary>
        private TreeViewItem findElementEnumerable(String guid, IEnumerable enumerable)
        {
            TreeViewItem found = null;
            foreach (TreeViewItem tvi in enumerable)
            {
                IItemExtender tmpModel = (IItemExtender)tvi.DataContext;
                Console.WriteLine("guid=" + tmpModel.Guid);
                if (tmpModel.Guid.Equals(guid))
                {
                    return tvi;
                }
                if (tvi.Items != null && tvi.Items.Count > 0)
                {
                    found = findElementEnumerable(guid, tvi.Items);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return found;
        }
    }
}
