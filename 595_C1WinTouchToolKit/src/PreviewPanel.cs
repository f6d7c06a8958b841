/*
 * A control that docks to fill its parent and starts hidden. It paints a supplied image in one of
 * two ways. Normally the image is drawn into ImageBounds, which Zoom scales and shifts around a
 * center point and a pan offset. In alternative-content mode, the image is stretched over the
 * client area with a centered, formatted text line whose size grows with the zoom factor. Changes
 * to ImageBounds outside alternative mode raise ImageBoundsLocationChanged, which PanWindow
 * listens to.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class PreviewPanel : Control
    {
        private Rectangle imageBounds;
        private float currentFactor;
        /// <summary>
        /// Upper limit for the text scaling factor. It starts at 4 and is replaced by the maxFactor
        /// passed to each Zoom call in alternative mode.
        /// </summary>
        private float maxFactorForAlternativeContent;
        private AlternativeContentSettings alternativeContentSettings;
        private Image image;
        private bool useAlternativeContent;
        private Point? zoomCenter;

        #region Life Cycle

        public PreviewPanel()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            this.Dock = DockStyle.Fill;
            this.Visible = false;

            this.maxFactorForAlternativeContent = 4;
        }

        #endregion

        #region Public Properties

        public Image PreviewImage
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
            }
        }

        public Rectangle ImageBounds
        {
            get
            {
                return this.imageBounds;
            }
            set
            {
                // Assigning an equal value raises no event and causes no repaint.
                if (this.imageBounds != value)
                {
                    this.imageBounds = value;

                    if (!this.UseAlternativeContent)
                    {
                        // In alternative mode the bounds still change, but listeners are not
                        // notified.
                        this.OnImageBoundsLocationChanged(new ScrollLocationChangedEventArgs(value.Location, value.Size));
                    }

                    this.Invalidate();
                }
            }
        }

        public float CurrentFactor
        {
            get
            {
                return this.currentFactor;
            }
            set
            {
                this.currentFactor = value;
            }
        }

        public AlternativeContentSettings AlternativeContentSettings
        {
            get
            {
                // Created on first read, so this property never returns null.
                if (this.alternativeContentSettings == null)
                {
                    this.alternativeContentSettings = new AlternativeContentSettings();
                }

                return this.alternativeContentSettings;
            }
        }

        public bool UseAlternativeContent
        {
            get
            {
                return this.useAlternativeContent;
            }
            set
            {
                this.useAlternativeContent = value;
            }
        }

        public Point? ZoomCenter
        {
            get
            {
                return this.zoomCenter;
            }
            set
            {
                this.zoomCenter = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Applies a new zoom factor. Outside alternative mode it rescales ImageBounds, keeps the
        /// center point in place, adds the pan offset and can optionally close gaps at the edges.
        /// In alternative mode it only records maxFactor and repaints. CurrentFactor is updated
        /// first in both modes.
        /// </summary>
        public void Zoom(float zoomFactor, Point? center, Point offset, float maxFactor, bool forseAdjustToVisual = false)
        {
            float newfactor = zoomFactor;
            float oldfactor = this.CurrentFactor;
            this.CurrentFactor = zoomFactor;

            if (!this.UseAlternativeContent)
            {
                // Factors are compared after rounding to three decimals. For example, 1.0004 and
                // 1.0 count as equal, so only the offset is applied.
                newfactor = (float)Math.Round(newfactor, 3);
                oldfactor = (float)Math.Round(oldfactor, 3);

                Size newsize = this.ImageBounds.Size;
                Point newlocation = this.ImageBounds.Location;

                if (newfactor != oldfactor)
                {
                    // zoom the size
                    newsize = new Size(
                        ZoomSizeHelper.Zoom(newsize.Width, oldfactor, newfactor),
                        ZoomSizeHelper.Zoom(newsize.Height, oldfactor, newfactor)
                        );

                    if (center != null)
                    {
                        Point realcenter = center.Value;
                        // The center is converted to image-relative coordinates. The location is
                        // then shifted by that offset minus its zoomed value from
                        // ZoomSizeHelper.Zoom, so the zoom pivots around the center.
                        realcenter = new Point(realcenter.X - this.ImageBounds.X, realcenter.Y - this.ImageBounds.Y);
                        newlocation.Offset(realcenter.X - ZoomSizeHelper.Zoom(realcenter.X, oldfactor, newfactor),
                                            realcenter.Y - ZoomSizeHelper.Zoom(realcenter.Y, oldfactor, newfactor));
                    }
                }

                // The pan offset is applied even when the factor did not change.
                newlocation.Offset(offset);

                Rectangle newbounds = new Rectangle(newlocation, newsize);

                if (forseAdjustToVisual)
                {
                    // When the image lies above or left of the panel and stops short of its far
                    // edge, it is moved so the far edges align. When it starts inside and already
                    // reaches the far edge, it is moved back to 0.
                    if (newbounds.Bottom < this.Bottom && newbounds.Y <= 0)
                    {
                        newbounds.Y += this.Bottom - newbounds.Bottom;
                    }

                    if (newbounds.Right < this.Right && newbounds.X <= 0)
                    {
                        newbounds.X += this.Right - newbounds.Right;
                    }

                    if (newbounds.X > 0 && newbounds.Right >= this.Right)
                    {
                        newbounds.X = 0;
                    }

                    if (newbounds.Y > 0 && newbounds.Bottom >= this.Bottom)
                    {
                        newbounds.Y = 0;
                    }
                }

                if (newbounds != this.ImageBounds)
                {
                    this.ImageBounds = newbounds;
                    this.Invalidate();
                }
            }
            else
            {
                // save this value for the replacement text to suit its size
                this.maxFactorForAlternativeContent = maxFactor;

                // Only a repaint is needed here, because OnPaint recomputes the text size from
                // currentFactor and the recorded limit.
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.UseAlternativeContent)
            {
                e.Graphics.DrawImage(this.PreviewImage, this.ImageBounds);
            }
            else
            {
                // In alternative mode the image fills the client area regardless of ImageBounds.
                e.Graphics.DrawImage(this.PreviewImage, this.ClientRectangle);

                string formatstring = this.GetFormatString();

                StringFormat sf = new StringFormat(StringFormatFlags.NoWrap)
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };

                Color c = this.AlternativeContentSettings.ForeColor;

                // An empty settings color or a null settings font falls back to the control's own
                // ForeColor or Font.
                if (c == Color.Empty)
                {
                    c = this.ForeColor;
                }

                Font f = this.AlternativeContentSettings.Font;

                if (f == null)
                {
                    f = this.Font;
                }

                // The factor is clamped to the range from 1 to maxFactorForAlternativeContent.
                // Example: a current factor of 6 with a limit of 4 gives 4, so a 9-point font
                // draws at 36 points.
                float factor = Math.Max(1, this.currentFactor);
                factor = Math.Min(this.maxFactorForAlternativeContent, factor);

                using (SolidBrush brush = new SolidBrush(c))
                {
                    // The resized font is disposed right after drawing the string.
                    f = FontHelper.ChangeFontSize(f, factor * f.Size);
                    e.Graphics.DrawString(formatstring, f, brush, this.ClientRectangle, sf);
                    f.Dispose();
                }
            }
        }

        private string GetFormatString()
        {
            float factor = Math.Max(1, this.currentFactor);
            factor = Math.Min(this.maxFactorForAlternativeContent, factor);

            // The same clamped factor is passed to the format builder, so the text and its size
            // agree.
            return AlternativeContentFormatStringHelper.BuildFormatString(this.AlternativeContentSettings.Format, factor);
        }

        public void DetachParent()
        {
            // Removes the panel from its parent's controls, if it has a parent; nothing happens
            // otherwise.
            Control parent = this.Parent;

            if (parent != null)
            {
                parent.Controls.Remove(this);
            }
        }

        #endregion

        #region events

        public event EventHandler<ScrollLocationChangedEventArgs> ImageBoundsLocationChanged;

        protected virtual void OnImageBoundsLocationChanged(ScrollLocationChangedEventArgs e)
        {
            // Copying the delegate to a local means an unsubscribe on another thread between the
            // null check and the call cannot cause a null invocation.
            var scrollHandler = this.ImageBoundsLocationChanged;

            if (scrollHandler != null)
            {
                scrollHandler(this, e);
            }
        }

        #endregion
    }
}
