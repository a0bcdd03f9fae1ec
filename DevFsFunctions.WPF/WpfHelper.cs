using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevFsFunctions.WPF
{
    /// <summary>
    /// Small helpers for walking and driving WPF element trees.
    /// </summary>
    public static class WpfHelper
    {
        /// <summary>
        /// Selects the TabItem whose Name equals name. Nothing changes when no tab has that name.
        /// </summary>
        public static void SelectTab(this TabControl tabControl, string name)
        {
            if (tabControl == null) return;

            TabItem tabItem = tabControl.Items.OfType<TabItem>().FirstOrDefault(x => x.Name == name);
            if (tabItem != null)
                tabControl.SelectedItem = tabItem;
        }

        /// <summary>
        /// All visual descendants of parent that are a T, depth first in tree order; parent itself
        /// is not included. Only the current visual tree is searched, so content that is not yet
        /// loaded or templated is not found.
        /// </summary>
        public static List<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            var result = new List<T>();
            if (parent != null)
                AddVisualChildren(parent, result);
            return result;
        }

        private static void AddVisualChildren<T>(DependencyObject parent, List<T> result) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                    result.Add(match);
                AddVisualChildren(child, result);
            }
        }

        /// <summary>
        /// The children of element's visual parent Panel that are a T, in panel order; element
        /// itself only with includeSelf. An element without a Panel parent gives an empty list.
        /// </summary>
        public static List<T> FindSiblings<T>(FrameworkElement element, bool includeSelf)
        {
            var result = new List<T>();
            if (element == null || !(VisualTreeHelper.GetParent(element) is Panel panel))
                return result;

            foreach (UIElement child in panel.Children)
            {
                if (!includeSelf && ReferenceEquals(child, element)) continue;
                if (child is T sibling)
                    result.Add(sibling);
            }
            return result;
        }
    }
}
