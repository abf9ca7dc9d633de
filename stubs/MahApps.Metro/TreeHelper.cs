// Stand-in for MahApps.Metro's TreeHelper: walks up the element tree.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MahApps.Metro.Controls
{
    public static class TreeHelper
    {
        /// <summary>The nearest ancestor of type T (the element itself not counted), or null.</summary>
        public static T TryFindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = GetParent(child);
            while (parent != null && parent is not T)
            {
                parent = GetParent(parent);
            }

            return parent as T;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            return element is Visual or Visual3D ? VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
        }
    }
}
