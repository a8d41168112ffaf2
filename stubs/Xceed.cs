// Stand-in for Xceed's WPF toolkit (ChildWindow, BusyIndicator, WindowContainer), which no registry
// serves here: only the members that selridex's XAML and code use. Not the real controls.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public enum WindowStartupLocation
    {
        Center
    }

    public enum WindowState
    {
        Open
    }

    /// <summary>
    /// Shows its content in place; the two settings are only stored.
    /// </summary>
    public class ChildWindow : ContentControl
    {
        public WindowStartupLocation WindowStartupLocation { get; set; }
        public WindowState WindowState { get; set; }
    }

    /// <summary>
    /// Shows its content; IsBusy is only stored.
    /// </summary>
    public class BusyIndicator : ContentControl
    {
        public bool IsBusy { get; set; }
    }

    /// <summary>
    /// Holds child windows as a plain canvas.
    /// </summary>
    public class WindowContainer : Canvas
    {
    }
}
