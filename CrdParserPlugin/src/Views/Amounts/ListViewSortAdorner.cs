/*
 * Draws a sort-direction triangle over a column header. The constructor fixes the direction, and
 * OnRender picks one of two fixed shapes, both 7 units wide and 4 high, and places it near the
 * header's right edge.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace CrdParserPlugin.Views.Amounts
{
    /// <summary>
    /// A small triangle on the sorted column's header, pointing up for ascending.
    /// </summary>
    public class ListViewSortAdorner : Adorner
    {
        private static readonly Geometry _ascending = Geometry.Parse("M 0 4 L 3.5 0 L 7 4 Z");
        private static readonly Geometry _descending = Geometry.Parse("M 0 0 L 3.5 4 L 7 0 Z");

        public ListViewSortAdorner(UIElement element, ListSortDirection direction) : base(element)
        {
            Direction = direction;
        }

        public ListSortDirection Direction { get; private set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Headers under 20 units wide get no triangle.
            if (AdornedElement.RenderSize.Width < 20)
                return;

            // Shifts the shape so it sits between 12 and 5 units left of the right edge, centred
            // in height. For example, a 100 by 25 header puts its top-left at (88, 10). Pop below
            // removes the shift again.
            drawingContext.PushTransform(new TranslateTransform(AdornedElement.RenderSize.Width - 12, (AdornedElement.RenderSize.Height - 5) / 2));
            drawingContext.DrawGeometry(Brushes.Black, null, Direction == ListSortDirection.Ascending ? _ascending : _descending);
            drawingContext.Pop();
        }
    }
}
