/*
 * Shows an image in an input panel through a nested image element that passes clicks on to the
 * owning component. Changing Image, ImageAlign or ImageScaling raises the matching change event;
 * alignment and scaling also re-apply the theme. Style and theme passes size the image to its
 * zoomed natural size when no explicit size applies, and copy the alignment and scaling into a
 * cloned style. Images that can animate start animating when first rendered. Each frame change
 * invalidates the panel, so Render runs again and advances the frames; animation stops when the
 * element is disabled, hidden or disposed, or the panel is gone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace C1.Win.GaldaZoPanel
{
    internal class XInputImage : XInputElement
    {
        #region internal API

        internal XInputImage(InputImage inputImage)
            : base(inputImage)
        {
        }

        #endregion internal API

        #region Initializer

        // creates and initializes the children
        protected override void Initialize()
        {
            base.Initialize(); // inits automatic visuals

            // override default overrides of XListInputElement
            this.Focusable = false;

            // The nested element is hit-testable, so clicks on the picture reach the component's
            // Click.
            _imageElement = new InputImageElement(this);
            this.Children.Add(_imageElement);
        }

        #endregion Initializer

        #region API

        internal override void Dispose()
        {
            // Disposal only unhooks the frame-change callback from ImageAnimator, when the image
            // could animate.
            if (_canAnimate)
                StopAnimating();
        }

        internal Image Image
        {
            get { return _imageElement.Image; }
            set
            {
                // StopAnimating is called while the old image is still assigned, because it
                // unhooks the animator using the current Image; calling it after the assignment
                // would address the new image.
                if (Image != value)
                {
                    StopAnimating();

                    // A null image never animates; otherwise ImageAnimator.CanAnimate decides.
                    _canAnimate = value != null ? ImageAnimator.CanAnimate(value) : false;

                    _imageElement.Image = value;
                    this.InputImage.RaiseImageChanged();
                }
            }
        }

        internal InputImageAlignment ImageAlign
        {
            get { return _imageAlign; }
            set
            {
                if (_imageAlign != value)
                {
                    _imageAlign = value;
                    // ReapplyTheme is needed because alignment and scaling only reach the
                    // element's style inside ApplyStyleSet and ApplyTheme.
                    ReapplyTheme();
                    this.InputImage.RaiseImageAlignChanged();
                }
            }
        }

        internal InputImageScaling ImageScaling
        {
            get { return _imageScaling; }
            set
            {
                if (_imageScaling != value)
                {
                    _imageScaling = value;
                    ReapplyTheme();
                    this.InputImage.RaiseImageScalingChanged();
                }
            }
        }

        internal override int ElementHeight
        {
            // -1 stands for automatic size, mirroring the AutoHeight and AutoWidth flags of the
            // image element.
            get { return _imageElement.AutoHeight ? -1 : _imageElement.Height; }
            set { _imageElement.Height = value; }
        }

        internal override int ElementWidth
        {
            get { return _imageElement.AutoWidth ? -1 : _imageElement.Width; }
            set { _imageElement.Width = value; }
        }

        internal override C1.Framework.Element ContentElement
        {
            get { return _imageElement; }
        }

        #endregion API

        #region Base overrides

        // apply framework style
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            // always update dimensions in case these were turned into automatic values
            UpdateHW();

            // sync widths and styles
            XStyle contents = (XStyle)xss.InputStyle;
            CustomStyle cs = this.InputComponent.Style;
            this.Style = cs.GetElementStyle(this, xss[XElementStyles.InputImage]);

            Image img = _imageElement.Image;
            InputComponent ic = this.InputComponent;
            // Auto-sizes the element only if there is an image, the component sets no element
            // width or height, and neither axis combines a fixed size with Spread alignment.
            // Example: a 32×16 image with Height 40 and vertical Spread is skipped, leaving the
            // layout to size it.
            if (img != null && ic.ElementHeight < 0 && ic.ElementWidth < 0 &&
                ((ic.Height < 0 || ic.EffectiveVerticalAlign != InputContentAlignment.Spread) &&
                (ic.Width < 0 || ic.EffectiveHorizontalAlign != InputContentAlignment.Spread)))
            {
                // The zoom of the style set is applied to the natural size, so the element follows
                // the panel's zoom.
                Size size = xss.ZoomSize(img.Size);
                _imageElement.Width = size.Width;
                _imageElement.Height = size.Height;
            }
            // The shared style is cloned, so that writing this element's alignment and scaling
            // does not change other elements that use the same style.
            C1.Framework.Style style = xss[XElementStyles.ImageElement].Clone();
            style.ImageAlignment = (C1.Framework.ImageAlignment)_imageAlign;
            style.ImageScaling = (C1.Framework.ImageScaling)_imageScaling;
            _imageElement.Style = style;
        }

        // apply theme
        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            // always update dimensions in case these were turned into automatic values
            UpdateHW();

            // sync widths and styles
            CustomStyle cs = this.InputComponent.Style;
            this.Style = cs.CustomizeStyle(tss[CoreStyles.InputImage]);
            UpdatePadding();

            Image img = _imageElement.Image;
            InputComponent ic = this.InputComponent;
            if (img != null && ic.ElementHeight < 0 && ic.ElementWidth < 0 &&
                ((ic.Height < 0 || ic.EffectiveVerticalAlign != InputContentAlignment.Spread) &&
                (ic.Width < 0 || ic.EffectiveHorizontalAlign != InputContentAlignment.Spread)))
            {
                // Same zoomed sizing as in ApplyStyleSet, using the theme's zoom.
                Size size = tss.ZoomSize(img.Size);
                _imageElement.Width = size.Width;
                _imageElement.Height = size.Height;
            }
            C1.Framework.Style style = tss[CoreStyles.ImageElement].Clone();
            style.ImageAlignment = (C1.Framework.ImageAlignment)_imageAlign;
            style.ImageScaling = (C1.Framework.ImageScaling)_imageScaling;
            _imageElement.Style = style;
        }

        // for InputImages align Both size and position to the content
        public override void Layout(Graphics g)
        {
            // per C1.Framework.ImageElement timing, need to adjust size to content,
            // even when dealing with automatic widths and heights
            if (_imageElement.AutoWidth) _imageElement.Width = -1;
            // Automatic dimensions are set back to -1 before base layout, so the image element
            // measures its content again on every pass.
            if (_imageElement.AutoHeight) _imageElement.Height = -1;
            base.Layout(g);
            SetDirty(false);
        }

        // renders the element on surface
        // provides support for animation, and design-time feedback
        public override void Render(Graphics g, Rectangle r)
        {
            bool designmode = InDesignMode;
            // Animation is skipped in design mode. Otherwise the first render registers the
            // callback, later renders advance frames with UpdateFrames, and a disabled element
            // stops animating.
            if (_canAnimate && !designmode)
            {
                if (!IsEnabled)
                {
                    StopAnimating();
                }
                else if (!_animating)
                {
                    ImageAnimator.Animate(Image, OnFrameChanged);
                    _animating = true;
                }
                else
                {
                    ImageAnimator.UpdateFrames();
                }
            }
            base.Render(g, r);
            // In design mode, a dashed border marks the image element's physical bounds, drawn
            // after the base content.
            if (designmode) DrawDesignTimeBounds(g);
        }

        /// <summary>
        /// The component passed to the constructor is an InputImage, so this cast is used to raise
        /// the image-specific events.
        /// </summary>
        private InputImage InputImage { get { return (InputImage)this.InputComponent; } }

        // design-time feedback on physical size and position
        private void DrawDesignTimeBounds(Graphics g)
        {
            Rectangle itemrect = _imageElement.GetBounds(null);
            ControlPaint.DrawBorder(g, itemrect, Color.DarkCyan, ButtonBorderStyle.Dashed);
        }

        private void StopAnimating()
        {
            if (_animating)
            {
                // The _animating flag keeps StopAnimate paired with exactly one earlier Animate
                // call.
                ImageAnimator.StopAnimate(Image, OnFrameChanged);
                _animating = false;
            }
        }

        private void OnFrameChanged(object sender, EventArgs e)
        {
            // In order to animate any of the gif images, the image
            // must be continuing to force redraws.
            // we will attempt to FORCE the continous redraw of the gif images.
            InputComponent ic = this.InputComponent;
            // Frame changes stop the animation if the panel is missing or disposed, has no owner,
            // or the element is hidden. Otherwise the whole panel is invalidated, which makes
            // Render call UpdateFrames.
            if (ic.InputPanel == null ||
                ic.IsDisposed ||
                ic.Owner == null ||
                !IsVisible)
            {
                StopAnimating();
                return;
            }

            // Force the control to redraw at this point.
            ic.InputPanel.Invalidate();
        }
        #endregion Base overrides

        #region Private Members

        // nested classes ------------------------------------------------------

        private class InputImageElement : C1.Framework.ImageElement
        {
            private XInputImage _owner;

            internal InputImageElement(XInputImage owner)
            {
                _owner = owner;
                // Without HitTestable, clicks would not reach this element's OnClick.
                this.HitTestable = true;
            }

            // Click event is forwarded to owning InputComponent.
            public override void OnClick(EventArgs e)
            {
                _owner.InputComponent.RaiseClick(true);
            }
        }

        // private members -----------------------------------------------------

        private C1.Framework.ImageElement _imageElement;
        private InputImageAlignment _imageAlign;
        /// <summary>
        /// Scaling defaults to Scale, while the alignment field starts at its enum default.
        /// </summary>
        private InputImageScaling _imageScaling = InputImageScaling.Scale;
        private bool _canAnimate;
        /// <summary>
        /// True between Animate and StopAnimate, so Render and StopAnimating know whether the
        /// callback is registered.
        /// </summary>
        private bool _animating;
        #endregion Private Members
    }
}
