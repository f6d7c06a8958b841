using CoreGraphics;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// The base class for all shape objects in the Annotation Layer.
	/// </summary>
	public abstract class Shape : AnnotationBase, IShape
	{
		/// <summary>
	    /// Identifies the <see cref="Content"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty ContentProperty =
			DependencyPropertyEx.Register<Shape, string>(p => p.Content, string.Empty, onChanged: (s, o, n) => s.OnPropertyChanged());

	    /// <summary>
	    /// Identifies the <see cref="ContentStyle"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty ContentStyleProperty =
			DependencyPropertyEx.Register<Shape, ChartStyle>(p => p.ContentStyle);


		/// <summary>
		/// Every shape gets its own ContentStyle, filled with the theme background, unless one is
		/// assigned later.
		/// </summary>
		public Shape() : base()
		{
			ContentStyle = new ChartStyle
			{
				Fill = ColorEx.ThemeBackgroundColor
			};
		}

		/// <summary>
		/// Chains to this() so the default ContentStyle exists before Content is set.
		/// </summary>
		public Shape(string value) : this()
		{
			Content = value;
		}

	    /// <summary>
		/// Gets or sets the text displayed with the <see cref="Shape"/> annotation object.
		/// </summary>
		public string Content
		{
			get { return (string)GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

	    /// <summary>
		/// Gets or sets a <see cref="ChartStyle"/> that enables setting the style declaratively.
		/// </summary>
		public ChartStyle ContentStyle
		{
			get { return (ChartStyle)GetValue(ContentStyleProperty); }
			set { SetValue(ContentStyleProperty, value); }
		}

		_Style IStyleProvider.GetStyle(string name)
		{
			// The stroke thickness of 1 applies only when AnnotationStyle is null.
			var s = new _Style
			{
				StrokeThickness = 1
			};

			if (AnnotationStyle != null)
			{
				s = AnnotationStyle.ToStyle();
			}

			s = Chart == null ? s : s.Combine(((IStyleProvider)Chart).GetStyle());

			// For "Content", ContentStyle is layered over the shape style already built.
			if (name == "Content")
			{
				var cs = new _Style();
				if (ContentStyle != null)
				{
					cs = ContentStyle.ToStyle();
				}
				return cs.Combine(s);
			}


			return s;
		}

		void IStyleProvider.SetStyle(_Style style, string name)
		{
			// A null style clears the target property. Any name other than "Content" writes
			// AnnotationStyle.
			var cStyle = style != null ? new ChartStyle(style) : null;
			if (name == "Content")
			{
				ContentStyle = cStyle;
			}
			else
			{
				AnnotationStyle = cStyle;
			}
			
		}
	} 
}
