/*
 * WPF page code-behind whose constructor only loads the page's content defined in its XAML markup.
 */
using zenvedor;
using renlelix;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace selridex
{
#region TestPage
    /// <summary>
    /// Interaction logic for TestPage.xaml
    /// </summary>
    public partial class TestPage : Page
    {
      public TestPage( )
      {
        // Builds the elements declared in the XAML, so named controls are null until this call
        // returns.
        InitializeComponent( );
      }
    }
#endregion // TestPage
}
