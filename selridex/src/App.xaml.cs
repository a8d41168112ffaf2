using System;
using System.Windows;

namespace selridex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Shows the exception to the user; callable from any thread.
        /// </summary>
        public static void ShowException(Exception exception)
        {
            MessageBox.Show(exception.ToString(), exception.Message, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
