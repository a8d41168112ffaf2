using System.Windows;
using System.Windows.Controls;

namespace renlelix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Only loads the XAML; the window's grid holds no controls.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
