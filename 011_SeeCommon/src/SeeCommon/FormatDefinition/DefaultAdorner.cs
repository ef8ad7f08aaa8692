/*
 * Semi-transparent drag image drawn in an adorner layer over an element. The constructor paints a
 * rectangle with a VisualBrush of another element, and SetMousePosition moves it by recomputing an
 * offset that GetDesiredTransform appends after the layer's own transform.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SeeCommon.FormatDefinition
{
    class DefaultAdorner : Adorner
    {
        private UIElement _Child; // child element in the adorner, the image itself
        private Point _AdornerOrigin; // position in the associated element, where the adorner is attached
        /// <summary>
        /// Distance of the pointer from the origin, mutated in place, which works because it is a
        /// field rather than a property; e.g. origin (10,5) and pointer (50,40) give (40,35).
        /// </summary>
        private Point _AdornerOffset;

        public DefaultAdorner(UIElement adornedElement, UIElement adornerElement, Point adornerOrigin)
            : this(adornedElement, adornerElement, adornerOrigin, 0.3)
        {
        }

        public DefaultAdorner(UIElement adornedElement, UIElement adornerElement, Point adornerOrigin, double opacity) : base(adornedElement)
        {
            Rectangle rectangle = new Rectangle();
            // Sized from the source's RenderSize at construction, with Stretch None, so the
            // rectangle keeps that size even if the source is later resized.
            rectangle.Width = adornerElement.RenderSize.Width;
            rectangle.Height = adornerElement.RenderSize.Height;
            VisualBrush visualBrush = new VisualBrush(adornerElement);
            visualBrush.Opacity = opacity;
            visualBrush.Stretch = Stretch.None;
            rectangle.Fill = visualBrush;

            this._Child = rectangle;
            this._AdornerOrigin = adornerOrigin;
        }

        public void SetMousePosition(Point position)
        {
            _AdornerOffset.X = position.X - _AdornerOrigin.X;
            _AdornerOffset.Y = position.Y - _AdornerOrigin.Y;
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            // Parent is null until the adorner is added to a layer, so calls before that only
            // store the offset; Update makes the layer ask GetDesiredTransform again.
            AdornerLayer adornerLayer = (AdornerLayer)this.Parent;
            if (adornerLayer != null)
                adornerLayer.Update(this.AdornedElement);
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }


        /// <summary>
        /// The rectangle is the only visual child, so the index is not checked.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _Child;
        }

        protected override Size MeasureOverride(Size finalSize)
        {
            _Child.Measure(finalSize);
            return _Child.DesiredSize;
        }


        protected override Size ArrangeOverride(Size finalSize)
        {
            _Child.Arrange(new Rect(finalSize));
            return finalSize;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {

            GeneralTransformGroup result = new GeneralTransformGroup();

            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_AdornerOffset.X, _AdornerOffset.Y));

            return result;
        }
    }
}
