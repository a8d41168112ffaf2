/*
 * Builds the plugin menu and hosts plugin pages inside a docking manager. Plugin assemblies are
 * loaded on a background task. The loader's callback records each menu element with its plugin in
 * the static pageCacheDict, fills the menu tree and then opens a default page. Opening a page,
 * either the default one or one chosen in the tree, looks up its guid in that cache and loads the
 * plugin's assembly. It then creates the named page type by reflection and moves that page's
 * controls into this page's docking manager and window container.
 */
using Syncfusion.Windows.Tools.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using zenvedor.controls;
using zenvedor.plugin;
using System.Windows.Threading;
using System.Reflection;
using acz_utils.Helpers;
using System.Collections.ObjectModel;
using acz_utils.utils;
using acz_utils.model;
using zenvedor.assembly;
using System.Windows;
using System.Data;
using System.Threading.Tasks;

namespace selridex.pages
{
    /// <summary>
    /// Interaction logic for StartPage.xaml
    /// </summary>
    public partial class StartPage : Page, IObserver<bool>
    {

        /// <summary>
        /// Static, so every StartPage instance shares it; keys are menu element guids, and Add
        /// throws ArgumentException for a guid already present.
        /// </summary>
        private static Dictionary<string, PluginMenuElement> pageCacheDict = new Dictionary<string, PluginMenuElement>();

        public StartPage()
        {
            InitializeComponent();

            InicjujDrzewoMenuAsync();

        }

        private void OtworzDomyslnaStrone()
        {
            openPageByGuid("9af61b3f-b8ee-4784-ae71-f40ff8e1881b", "acz_dokumenty.pages.RepositoryPage");
        }

        private void openPageByGuid(String guid, string className)
        {
            // Does nothing while the cache is empty or when either argument is an empty string.
            if (pageCacheDict.Count > 0 && !guid.Equals(string.Empty) && !className.Equals(string.Empty))
            {

                // This lookup is outside the try below, so a guid missing from the cache raises
                // KeyNotFoundException to the caller.
                PluginMenuElement pluginMenuElement = pageCacheDict[guid];

                Assembly assemblyWithPluginPage = Assembly.Load(pluginMenuElement.IPluginDefinitionObject.getAssemblyName());

                // GetType returns null for an unknown class name, which makes CreateInstance
                // throw.
                Type pageType = assemblyWithPluginPage.GetType(className);

                FrameworkElementHelper frameworkElementHelper = new FrameworkElementHelper();

                // The page type needs a public constructor that takes the docking manager and the
                // helper in that order; the same helper later records each moved control.
                object pluginObject = Activator.CreateInstance(pageType, new object[] { SyncDockingManager, frameworkElementHelper });

                // Only ContentControls whose Name starts with "cc" count as panes. The previous
                // page's panes are removed first, so only one page's panes are docked at a time.
                // ToList copies the matches, so removing them does not change the sequence being
                // enumerated.
                List<ContentControl> lista = SyncDockingManager.FindLogicalChildren<ContentControl>().Where(p => p.Name.StartsWith("cc")).ToList();

                foreach (ContentControl item in lista)
                {
                    SyncDockingManager.Children.Remove(item);
                }

                Page pluginPage = (Page)pluginObject;

                try
                {
                    List<ContentControl> listaCC = pluginPage.FindLogicalChildren<ContentControl>().Where(p => p.Name.StartsWith("cc")).ToList();
                    foreach (ContentControl item in listaCC)
                    {
                        UIHelper.freeFromParent(item); // musisz 'uwolnic' ten obiekt z obecnego rodzica
                        // A WPF element can have only one logical parent, so it has to be detached
                        // before it is added here.
                        SyncDockingManager.Children.Add(item);
                        frameworkElementHelper.add(item);
                    }

                    List<ChildWindow> listaWindow = pluginPage.FindLogicalChildren<ChildWindow>().ToList();

                    foreach (ChildWindow item in listaWindow)
                    {
                        UIHelper.freeFromParent(item); // musisz 'uwolnic' ten obiekt z obecnego rodzica
                        // Child windows go to windowContainer, not the docking manager, and are
                        // not among the "cc" panes removed above.
                        windowContainer.Children.Add(item);
                    }

                }
                catch (Exception exall)
                {
                    // Failures are only written to the console; controls moved before the failure
                    // stay where they are.
                    Console.Write(exall.StackTrace);
                }

            }
        }

        private async void InicjujDrzewoMenuAsync()
        {

            // Set on the UI thread before the await, and cleared only when InicjujDrzewoMenu
            // finishes without an exception.
            biWczytywanie.IsBusy = true;

            await Task.Run(() =>
            {
                try
                {
                    AssemblyLoaderCallback<IPluginDefinition> loaderCallback = new AssemblyLoaderCallback<IPluginDefinition>((plugins =>
                    {
                        InicjujDrzewoMenu(plugins);
                        // The default page is opened only after pageCacheDict has been filled;
                        // openPageByGuid does nothing while the cache is empty. The loader may call
                        // back on this background task, so the page is opened on the UI thread.
                        Dispatcher.Invoke(OtworzDomyslnaStrone);
                    }));
    
                    // The page is also passed as an IObserver<bool>; its three observer methods
                    // below do nothing.
                    AssemblyFactory.loadLibraries(loaderCallback, this);
                }
                catch (Exception exall)
                {
                    App.ShowException(exall);
                }
            });
        }

        private void InicjujDrzewoMenu(List<IPluginDefinition> pluginPages)
        {

            try
            {

                // The plugin count is only an initial capacity, since each plugin may supply
                // several elements.
                List<IItemExtender> listaMenu = new List<IItemExtender>(pluginPages.Count);

                foreach (IPluginDefinition plugin in pluginPages)
                {

                    foreach (IItemExtender menuIE in plugin.getMenuElements())
                    {
                        listaMenu.Add(menuIE);

                        PluginMenuElement p = new PluginMenuElement() { IItemExtenderObject = menuIE, IPluginDefinitionObject = plugin };

                        // A duplicate guid throws here, and the catch shows the error without ever
                        // updating the tree or the busy indicator.
                        pageCacheDict.Add(menuIE.Guid, p);
                    }

                }

                // Marshalled to the UI thread whichever thread runs the loader callback.
                Dispatcher.Invoke(() =>
                {
                    ucDrzewoWlasciwosci1.ListaObiektow = new ObservableCollection<IItemExtender>(listaMenu);
                    biWczytywanie.IsBusy = false;
                });
            }
            catch (Exception exall)
            {
                App.ShowException(exall);
            }
        }

        /// <summary>
        /// Pairs a menu element with the plugin that supplied it, so a guid leads to the assembly
        /// holding the page.
        /// </summary>
        private class PluginMenuElement
        {

            private IItemExtender m_ie;
            public IItemExtender IItemExtenderObject
            {
                get { return m_ie; }
                set { m_ie = value; }
            }


            private IPluginDefinition m_ip;
            public IPluginDefinition IPluginDefinitionObject
            {
                get { return m_ip; }
                set { m_ip = value; }
            }


        }

        private void ucDrzewoWlasciwosci1_OnSelectedItemChanged(object sender, MenuElement ed)
        {
            // The element's PluginElementName is used as the full name of the type to create.
            openPageByGuid(ed.Guid, ed.PluginElementName);
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(bool value)
        {
        }
    }
}
