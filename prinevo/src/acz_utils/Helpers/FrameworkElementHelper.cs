using System.Collections.Generic;
using System.Windows;

namespace acz_utils.Helpers
{
    /// <summary>
    /// Keeps the panels that StartPage moved from a plugin page into its docking manager.
    /// </summary>
    public class FrameworkElementHelper
    {
        private readonly List<FrameworkElement> elements = new List<FrameworkElement>();

        public void add(FrameworkElement element)
        {
            elements.Add(element);
        }
    }
}
