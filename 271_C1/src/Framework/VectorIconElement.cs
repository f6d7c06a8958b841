/*
 * Base for icons drawn from a vector path that a subclass builds in CreatePath. The path is
 * cached, rebuilt in InitializeUI only while IsPathDirty is set, and disposed in FinalizeUI.
 * Stroke, smoothing and view box changes mark the icon dirty instead. GetImage renders a
 * transformed copy of the path into a new bitmap, fitting the view box into the requested size. It
 * either fills the shape in the fore color, with an optional outline, or only strokes it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Framework
{
	public abstract class VectorIconElement : IconElement
    {
        private GraphicsPath _path;
        private float _strokeThickness;
        private Color _stroke;
	    private bool _allowSmoothing = true;
		/// <summary>
		/// Rectangle.Empty means no fixed view box: the path's own bounds are used, and
		/// ShouldResize is true.
		/// </summary>
		private Rectangle _viewBox = Rectangle.Empty;

		public VectorIconElement()
            : base()
        {
        }

		public VectorIconElement(string key)
			: base(key)
		{
		}

		public VectorIconElement(C1VectorIcon icon)
			: base(icon)
		{
		}

		public VectorIconElement(C1VectorIcon icon, Style style)
			: base(icon, style)
		{
		}

		#region methods

		protected abstract GraphicsPath CreatePath();

		protected override void InitializeUI()
		{
			base.FinalizeUI();
			// The old path is disposed before it is replaced. The flag is cleared here as well,
			// covering a CreatePath that returns without clearing it.
			if ( IsPathDirty )
			{
				if ( _path != null )
				{
					_path.Dispose();
				}
				_path = CreatePath();
			}
			IsPathDirty = false;
		}

		protected override void FinalizeUI()
		{
			if ( _path != null )
			{
				_path.Dispose();
				_path = null;
			}
			base.FinalizeUI();
		}

		#endregion

        #region object model

        public float StrokeThickness
        {
            get
            {
                return _strokeThickness;
            }
            set
            {
                if ( _strokeThickness != value )
                {
                    _strokeThickness = value;
                    SetIconDirty(true);
                }
            }
        }

        public Color Stroke
        {
            get
            {
                return _stroke;
            }
            set
            {
                if ( _stroke != value )
                {
                    _stroke = value;
                    SetIconDirty(true);
                }
            }
        }

	    public bool AllowSmoothing
	    {
		    get
		    {
				return _allowSmoothing;
		    }
		    set
		    {
			    if ( _allowSmoothing != value )
			    {
					_allowSmoothing = value;
					SetIconDirty(true);
			    }
		    }
	    }

		/// <summary>
		/// Copies the icon's settings into the fields, skipping their setters' change checks, and
		/// always marks the path dirty so the next InitializeUI rebuilds it.
		/// </summary>
		protected override void OnIconChanged(C1Icon icon, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnIconChanged(icon, e);
            C1VectorIcon vIcon = icon as C1VectorIcon;
            ViewBox = vIcon.ViewBox;
            _strokeThickness = vIcon.StrokeThickness;
            _allowSmoothing = vIcon.AllowSmoothing;
            _stroke = vIcon.Stroke;
			SetPathDirty(true);
		}

		public Rectangle ViewBox
		{
			get { return _viewBox; }
			set
			{
				if ( _viewBox != value )
				{
					_viewBox = value;
					SetIconDirty();
				}
			}
		}

		/// <summary>
		/// An empty ViewBox falls back to the cached path's bounds, and stays empty when there is
		/// no path yet.
		/// </summary>
		protected RectangleF ActualViewBox
		{
			get
			{
				RectangleF bounds = ViewBox;
				if ( bounds.IsEmpty && _path != null )
					bounds = _path.GetBounds();
				return bounds;
			}
		}

		protected override bool ShouldResize
		{
			get { return ViewBox.IsEmpty; }
		}

		protected bool IsPathDirty
		{
			get;
			private set;
		}

		protected void SetPathDirty(bool dirty = true)
		{
			IsPathDirty = dirty;
		}

		internal virtual bool IsFilled
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// An outline over the fill needs both a positive thickness and a non-empty color.
		/// </summary>
		internal bool HasStroke
		{
			get
			{
				return this.StrokeThickness > 0f && this.Stroke != Color.Empty;
			}
		}

		protected override bool GetImage(ref Image image, int width, int height)
		{
			// No image is made for a zero or negative size, or while no path has been built.
			if ( height <= 0 || width <= 0 || _path == null )
				return false;

			image = new Bitmap(width, height);
			using ( Graphics g = Graphics.FromImage(image) )
			{
				// The clone is transformed so the cached path keeps its original coordinates.
				using ( GraphicsPath path = (GraphicsPath)_path.Clone() )
				{
					RectangleF rc = ActualViewBox;
					// A view box not at the origin is moved there as it is scaled (as 266_C1's copy does).
					if ( rc.Width != width || rc.Height != height || StrokeThickness > 0f || rc.X != 0f || rc.Y != 0f )
					{
						// Half the stroke width is kept as a margin on each side, and the stroke
						// width is taken off the space the shape is scaled into.
						float offsetX = StrokeThickness * 0.5f;
						float offsetY = offsetX;
						float scaleX = (width - StrokeThickness) / rc.Width;
						float scaleY = (height - StrokeThickness) / rc.Height;
						// Using the smaller scale keeps the aspect ratio and centers the other
						// axis. For example, a 24x24 target with no stroke and view box 0,0,12,8
						// gives scaleX 2, scaleY 3, scale 2 and offsetY (24 - 16) / 2 = 4, so the
						// shape spans x 0-24 and y 4-20.
						float scale = Math.Min(scaleX, scaleY);
						if ( scaleX != scale )
							offsetX += (width - rc.Width * scale) * 0.5f;
						if ( scaleY != scale )
							offsetY += (height - rc.Height * scale) * 0.5f;
						// Offsets are truncated to whole pixels after the view box origin is
						// shifted to zero.
						offsetX = (int)(offsetX - rc.X * scale);
						offsetY = (int)(offsetY - rc.Y * scale);
						// Translate followed by Scale, both in the default prepend order, scales
						// the points first and then shifts them.
						using ( Matrix matrix = new Matrix() )
						{
							if ( offsetX != 0f || offsetY != 0f )
								matrix.Translate(offsetX, offsetY);
							if ( scale != 1f )
								matrix.Scale(scale, scale);
							if ( scale != 1f || offsetX != 0f || offsetY != 0f )
								path.Transform(matrix);
						}
					}

					Color foreColor = Element.GetForeColor(this, true);
					// A filled shape uses the fore color for the fill and Stroke for the outline.
					// An unfilled one is outlined in the fore color at StrokeThickness.
					if ( IsFilled )
					{
						using ( SolidBrush brush = new SolidBrush(foreColor) )
						{
							g.SmoothingMode = _allowSmoothing ? SmoothingMode.AntiAlias : SmoothingMode.None;
							g.InterpolationMode = InterpolationMode.High;
							g.FillPath(brush, path);
						}
						if ( HasStroke )
						{
							using ( Pen pen = new Pen(this.Stroke, this.StrokeThickness) )
							{
								g.SmoothingMode = _allowSmoothing ? SmoothingMode.HighQuality : SmoothingMode.None;
								g.InterpolationMode = InterpolationMode.HighQualityBilinear;
								g.DrawPath(pen, path);
							}
						}
					}
					else
					{
						using ( Pen pen = new Pen(foreColor, StrokeThickness) )
						{
							g.SmoothingMode = _allowSmoothing ? SmoothingMode.HighQuality : SmoothingMode.None;
							g.InterpolationMode = InterpolationMode.HighQualityBilinear;
							g.DrawPath(pen, path);
						}
					}
				}
			}

			return true;
		}

		#endregion
	}
}
