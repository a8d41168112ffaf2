// Stand-in for Syncfusion's WPF controls (RibbonWindow, DockingManager), which no registry serves
// here: only the members that selridex's XAML and code use. Not the real controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools.Controls")]

namespace Syncfusion.Windows.Tools.Controls
{
    /// <summary>
    /// A plain Window in place of the ribbon window.
    /// </summary>
    public class RibbonWindow : Window
    {
    }

    public enum DockState
    {
        Dock
    }

    public enum DockSide
    {
        Left
    }

    /// <summary>
    /// Lays its children side by side; State and SideInDockedMode are only stored.
    /// </summary>
    public class DockingManager : DockPanel
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.RegisterAttached("State", typeof(DockState), typeof(DockingManager));

        public static readonly DependencyProperty SideInDockedModeProperty =
            DependencyProperty.RegisterAttached("SideInDockedMode", typeof(DockSide), typeof(DockingManager));

        public static DockState GetState(DependencyObject element)
        {
            return (DockState)element.GetValue(StateProperty);
        }

        public static void SetState(DependencyObject element, DockState value)
        {
            element.SetValue(StateProperty, value);
        }

        public static DockSide GetSideInDockedMode(DependencyObject element)
        {
            return (DockSide)element.GetValue(SideInDockedModeProperty);
        }

        public static void SetSideInDockedMode(DependencyObject element, DockSide value)
        {
            element.SetValue(SideInDockedModeProperty, value);
        }
    }
}
