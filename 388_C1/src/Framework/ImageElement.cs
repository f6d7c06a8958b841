/*
 * Shows an Image as element content; every constructor funnels into the style-and-image one, and
 * replacing the image asks for new layout when AutoSize is on, or only a repaint otherwise.
 */
using System.Drawing;

namespace C1.Framework
{
	// Displays an Image
	internal class ImageElement : ContentElement
	{
		// members
		private Image _image;

		#region Constructor/destructor

		public ImageElement(Style style, Image image)
		{
			// init
			Style = style;

			// set content
			Image = image;
		}
		public ImageElement(Image image)
			: this(null, image)
		{
		}
		public ImageElement(Style style)
			: this(style, null)
		{
		}
		public ImageElement()
			: this(null, null)
		{
		}

		#endregion

		#region Object Model

		// image to display
		public Image Image
		{
			get { return _image; }
			set
			{
				if (_image != value)
				{
					_image = value;
					if (AutoSize)
					{
						SetDirty();
					}
					else
					{
						Invalidate();
					}
				}
			}
		}

		// override GetValue to return string
		public override object GetValue()
		{
			return Image;
		}

		// suppress descenders
		public override int LineDescent
		{
			// Zero, so no descender space is kept under the image on a text line.
			get { return 0; }
		}

		#endregion
	}
}
