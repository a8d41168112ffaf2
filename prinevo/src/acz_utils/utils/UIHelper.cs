using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace acz_utils.utils
{
    public static class UIHelper
    {
        /// <summary>
        /// Every element of type T below parent in the logical tree, depth first.
        /// </summary>
        public static IEnumerable<T> FindLogicalChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                DependencyObject childObject = child as DependencyObject;
                if (childObject == null)
                    continue;
                if (childObject is T)
                    yield return (T)childObject;
                foreach (T descendant in childObject.FindLogicalChildren<T>())
                    yield return descendant;
            }
        }

        /// <summary>
        /// Detaches the element from the panel, content or items that hold it, so that it can be
        /// added somewhere else.
        /// </summary>
        public static void freeFromParent(FrameworkElement element)
        {
            DependencyObject parent = element.Parent;
            if (parent is Panel)
                ((Panel)parent).Children.Remove(element);
            else if (parent is ContentControl)
                ((ContentControl)parent).Content = null;
            else if (parent is Page)
                ((Page)parent).Content = null;
            else if (parent is Decorator)
                ((Decorator)parent).Child = null;
            else if (parent is ItemsControl)
                ((ItemsControl)parent).Items.Remove(element);
        }
    }
}
