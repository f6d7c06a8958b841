/*
 * Toggle view that flips IsChecked on tap and shows one child for the current state. Every change
 * to the state, colour, texts, images or content views runs UpdateContent, which clears the
 * children and adds either the supplied view, an image view or a centred label. Measuring adds
 * BorderWidth and Padding around the largest child, and layout places each child in that inner
 * area.
 */
using CoreGraphics;
using System;
using System.Linq.Expressions;
using UIKit;

namespace C1.iOS.Core
{
    public class C1ToggleButton : UIView, IDependencyObject
    {
        /// <summary>
        /// Writes go through the dependency property, which runs the onChanged callback registered
        /// for it.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        public C1ToggleButton()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Taps reach OnTapped through this helper; the helper is held only through its event
            // subscription.
            var tapHelper = new C1TapHelper(this, false, false, true);
            tapHelper.Tapped += OnTapped;
        }

        #region Data Properties

        /// <summary>
        /// Defaults to true; a change runs OnChecked, which rebuilds the content before raising
        /// Checked.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyPropertyEx.Register<C1ToggleButton, bool>(p => p.IsChecked, true, onChanged: (s, o, n) => s.OnChecked(new EventArgs()));

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public event EventHandler Checked;

        /// <summary>
        /// The content is rebuilt before Checked fires, so handlers already see the new child.
        /// </summary>
        protected internal virtual void OnChecked(EventArgs e)
        {
            UpdateContent();

            Checked?.Invoke(this, e);
        }

        /// <summary>
        /// Only label text uses this colour; supplied views and images are not recoloured.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyPropertyEx.Register<C1ToggleButton, UIColor>(p => p.Color, ColorEx.Default, onChanged: (s, o, n) => s.UpdateContent());

        public UIColor Color
        {
            get { return (UIColor)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Has no change callback, so a new width takes effect on the next measure or layout only.
        /// </summary>
        public static readonly DependencyProperty BorderWidthProperty = DependencyPropertyEx.Register<C1ToggleButton, double>(p => p.BorderWidth, 0);

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        /// <summary>
        /// Defaults to 4 on every side; like BorderWidth it only feeds measuring and layout.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyPropertyEx.Register<C1ToggleButton, UIEdgeInsets>(p => p.Padding, ThicknessEx.Create(4));

        public UIEdgeInsets Padding
        {
            get { return (UIEdgeInsets)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Blank or whitespace-only text produces no label, so the button can end up with no child.
        /// </summary>
        public static readonly DependencyProperty CheckedTextProperty = DependencyPropertyEx.Register<C1ToggleButton, string>(p => p.CheckedText, "", onChanged: (s, o, n) => s.UpdateContent());

        public string CheckedText
        {
            get { return (string)GetValue(CheckedTextProperty); }
            set { SetValue(CheckedTextProperty, value); }
        }

        public static readonly DependencyProperty UncheckedTextProperty = DependencyPropertyEx.Register<C1ToggleButton, string>(p => p.UncheckedText, "", onChanged: (s, o, n) => s.UpdateContent());

        public string UncheckedText
        {
            get { return (string)GetValue(UncheckedTextProperty); }
            set { SetValue(UncheckedTextProperty, value); }
        }

        public static readonly DependencyProperty CheckedImageSourceProperty = DependencyPropertyEx.Register<C1ToggleButton, UIImage>(p => p.CheckedImageSource, null, onChanged: (s, o, n) => s.UpdateContent());

        public UIImage CheckedImageSource
        {
            get { return (UIImage)GetValue(CheckedImageSourceProperty); }
            set { SetValue(CheckedImageSourceProperty, value); }
        }

        public static readonly DependencyProperty UncheckedImageSourceProperty = DependencyPropertyEx.Register<C1ToggleButton, UIImage>(p => p.UncheckedImageSource, null, onChanged: (s, o, n) => s.UpdateContent());

        public UIImage UncheckedImageSource
        {
            get { return (UIImage)GetValue(UncheckedImageSourceProperty); }
            set { SetValue(UncheckedImageSourceProperty, value); }
        }

        /// <summary>
        /// A supplied view wins over an image and text for the checked state.
        /// </summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyPropertyEx.Register<C1ToggleButton, UIView>(p => p.CheckedContent, null, onChanged: (s, o, n) => s.UpdateContent());

        public UIView CheckedContent
        {
            get { return (UIView)GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        public static readonly DependencyProperty UncheckedContentProperty = DependencyPropertyEx.Register<C1ToggleButton, UIView>(p => p.UncheckedContent, null, onChanged: (s, o, n) => s.UpdateContent());

        public UIView UncheckedContent
        {
            get { return (UIView)GetValue(UncheckedContentProperty); }
            set { SetValue(UncheckedContentProperty, value); }
        }
#endregion

        public override CGSize IntrinsicContentSize
        {
            get
            {
                // Measures with unlimited space, so the result is the largest child plus border
                // and padding.
                return GetIntrinsicContentSize(new CGSize(double.PositiveInfinity, double.PositiveInfinity));
            }
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            // Children are arranged in the view's own frame size; the frame origin is not used.
            LayoutInternal(Frame);
        }

        /// <summary>
        /// Example: BorderWidth 1 and Padding 4 give 10 extra each way; a 30x20 child yields 40x30.
        /// </summary>
        private CGSize GetIntrinsicContentSize(CGSize availableSize)
        {
            double width = 0;
            double height = 0;

            var totalHorizontalSpace = BorderWidth * 2 + Padding.Left + Padding.Right;
            var totalVerticalSpace = BorderWidth * 2 + Padding.Top + Padding.Bottom;

            // True when the size is finite, despite the name; only then is the extra space
            // subtracted.
            var isInfinityWidth = availableSize.Width.IsFinite();
            var isInfinityHeight = availableSize.Height.IsFinite();

            // A finite 100 width leaves 90 for children; an infinite width stays infinite.
            var desiredWidth = isInfinityWidth ?
                (double)availableSize.Width - totalHorizontalSpace :
                double.PositiveInfinity;
            var desiredHeight = isInfinityHeight ?
                (double)availableSize.Height - totalVerticalSpace :
                double.PositiveInfinity;
            availableSize = new CGSize(desiredWidth, desiredHeight);

            // Each child is measured against the reduced space; the widest and tallest values are
            // kept, not summed.
            foreach (var child in this.Children())
            {
                var childDesiredSize = child.GetIntrinsicContentSize(availableSize);
                width = Math.Max(width, childDesiredSize.Width);
                height = Math.Max(height, childDesiredSize.Height);
            }

            width = width + totalHorizontalSpace;
            height = height + totalVerticalSpace;

            return new CGSize(width, height);
        }

        private void LayoutInternal(CGRect rect)
        {
            foreach (var child in this.Children())
            {
                // Every child gets the same inner rectangle: the frame minus border and padding on
                // each side.
                child.Arrange(new CGRect(
                BorderWidth + Padding.Left,
                BorderWidth + Padding.Top,
                rect.Width - (BorderWidth * 2 + Padding.Left + Padding.Right),
                rect.Height - (BorderWidth * 2 + Padding.Top + Padding.Bottom)));
            }
        }

        /// <summary>
        /// Marking the tap handled keeps it from being processed further by the tap helper.
        /// </summary>
        private void OnTapped(object sender, C1TappedEventArgs e)
        {
            IsChecked = !IsChecked;
            e.Handled = true;
        }

        private void UpdateContent()
        {
            // Removes all children first, so only one state's content is ever shown.
            this.ClearChildren();

            // Order within each state is view, then image, then non-blank text; the first one
            // present is used.
            if (IsChecked)
            {
                if (CheckedContent != null)
                {
                    this.AddChild(CheckedContent);
                }
                else if (CheckedImageSource != null)
                {
                    var imageView = new UIImageView();
                    imageView.SetImageSource(CheckedImageSource);
                    this.AddChild(imageView);
                }
                else if (!string.IsNullOrWhiteSpace(CheckedText))
                {
                    var label = new UILabel();
                    label.SetText(CheckedText);
                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    label.SetForegroundColor(Color);
                    label.SetLineBreakMode(LineBreakModeEx.NoWrap);
                    this.AddChild(label);
                }
            }
            else
            {
                if (UncheckedContent != null)
                {
                    this.AddChild(UncheckedContent);
                }
                else if (UncheckedImageSource != null)
                {
                    var imageView = new UIImageView();
                    imageView.SetImageSource(UncheckedImageSource);
                    this.AddChild(imageView);
                }
                else if (!string.IsNullOrWhiteSpace(UncheckedText))
                {
                    var label = new UILabel();
                    label.SetText(UncheckedText);
                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    label.SetForegroundColor(Color);
                    label.SetLineBreakMode(LineBreakModeEx.NoWrap);
                    this.AddChild(label);
                }
            }

            // Asks for a new measure because the new child may need a different size.
            this.InvalidateMeasure();
        }
    }
}
