/*
 * Builds a clickable horizontal stack of child elements from content given as elements, images or
 * any objects shown as text, and raises Click from mouse and keyboard input. A click comes from a
 * left mouse release while pressed, from Return on key down, or from a Space release after a Space
 * press set the pressed state. Text and Image use the first child of the matching kind and create
 * one on demand. The static helpers return new themed bitmaps that the caller owns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Framework
{
	public class ButtonElement : StackPanel, IToolTipElement
	{
		[System.CLSCompliant(false)]
		protected string _toolTipText;

		#region 'public' events

		/// <summary>
		/// Raised when the button is clicked.
		/// </summary>
		public event EventHandler Click;

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		protected virtual void OnClick()
		{
			if ( Click != null )
			{
				Click(this, EventArgs.Empty);
			}
		}

		#endregion


        /// <summary>
        /// Each content item becomes one child, in order. An Element is added as is, an Image is
        /// wrapped in an ImageElement, any other non-null object becomes a TextElement from
        /// ToString(), and null items are skipped.
        /// </summary>
        public ButtonElement(Style style, params object[] content)
			: base()
		{

			HitTestable = true;
            Style = style;
			Orientation = Orientation.Horizontal;
			if ( content != null )
			{
				foreach ( object o in content )
				{
					Element elem = o as Element;
					if ( elem == null && o is Image )
					{
						elem = new ImageElement((Image)o);
					}
					if ( elem == null && o != null )
					{
						elem = new TextElement(o.ToString());
					}
					if ( elem != null )
					{
						Children.Add(elem);
					}
				}
			}
		}

        public ButtonElement(Style style)
            : this(style, null)
        {
        }

		public ButtonElement(params object[] content)
			: this(null, content)
		{
		}

		public ButtonElement()
			: this(null, null)
		{
		}

		/// <summary>
		/// Reading gives null when there is no TextElement child; writing appends one if none
		/// exists.
		/// </summary>
		public string Text
		{
			get
			{
				TextElement elem = GetTextElement(false);
				if ( elem == null )
				{
					return null;
				}
				return elem.Text;
			}
			set
			{
				GetTextElement(true).Text = value;
			}
		}

		/// <summary>
		/// Writing creates the ImageElement at index 0 when missing, so the image comes before any
		/// text.
		/// </summary>
		public Image Image
		{
			get
			{
				ImageElement elem = GetImageElement(false);
				if ( elem == null )
				{
					return null;
				}
				return elem.Image;
			}
			set
			{
				GetImageElement(true).Image = value;
			}
		}

		public TextElement GetTextElement()
		{
			return GetTextElement(false);
		}

		public TextElement GetTextElement(bool force)
		{
			foreach ( Element child in Children )
			{
				TextElement elem = child as TextElement;
				if ( elem != null )
				{
					return elem;
				}
			}
			if ( force )
			{
				TextElement elem = new TextElement();
				Children.Add(elem);
				return elem;
			}
			return null;
		}

		public ImageElement GetImageElement()
		{
			return GetImageElement(false);
		}

		/// <summary>
		/// With force, a missing ImageElement is inserted first rather than appended.
		/// </summary>
		public ImageElement GetImageElement(bool force)
		{
			foreach ( Element child in Children )
			{
				ImageElement elem = child as ImageElement;
				if ( elem != null )
				{
					return elem;
				}
			}
			if ( force )
			{
				ImageElement elem = new ImageElement();
				Children.Insert(0, elem);
				return elem;
			}
			return null;
		}

		#region IToolTip

		public virtual string ToolTipText
		{
			get
			{
				return _toolTipText;
			}
			set
			{
				_toolTipText = value;
			}
		}

		#endregion

		public void PerformClick()
		{
			OnClick();
		}

        #region GetButtonImage

        public static Image GetPushImage(Size sz, string text, Font font, bool focused = false, PushButtonState state = PushButtonState.Default)
        {
            using (var dummy = Graphics.FromHwnd(IntPtr.Zero))
            {
                var bmp = new Bitmap(sz.Width, sz.Height);
                var rc = new Rectangle(0, 0, sz.Width, sz.Height);

                using (var g = Graphics.FromImage(bmp))
                {
                    ButtonRenderer.DrawButton(g, rc, text, font, focused, state);
                }
                return bmp;
            }
        }

        /// <summary>
        /// The button face holds img, and the bitmap takes img's width and height.
        /// </summary>
        public static Image GetPushImage(Image img, bool focused = false, PushButtonState state = PushButtonState.Default)
        {
            using (var dummy = Graphics.FromHwnd(IntPtr.Zero))
            {
                var bmp = new Bitmap(img.Width, img.Height);
                var rc = new Rectangle(0, 0, img.Width, img.Height);

                using (var g = Graphics.FromImage(bmp))
                {
                    ButtonRenderer.DrawButton(g, rc, img, rc, focused, state);
                }
                return bmp;
            }
        }
        
        #endregion

        #region dropdown button

        public static Image GetDropDownButton(Size sz, ComboBoxState state = ComboBoxState.Normal)
        {
            using (var dummy = Graphics.FromHwnd(IntPtr.Zero))
            {
                var bmp = new Bitmap(sz.Width, sz.Height);
                var rc = new Rectangle(0, 0, sz.Width, sz.Height);

                using (var g = Graphics.FromImage(bmp))
                {
				    ComboBoxRenderer.DrawDropDownButton(g, rc, state);
                }
                return bmp;
            }
        }
        #endregion

		/// <summary>
		/// Return clicks at once, while Space only marks the button pressed so the click waits for
		/// key up. Either key marks the event handled.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Return && !e.Handled )
			{
				OnClick();
				e.Handled = true;
			}
			if ( e.KeyCode == Keys.Space && !e.Handled )
			{
				IsPressed = true;
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Space clicks only if the pressed state is still set, and Escape clears it without a
		/// click. So Space down, then Escape, then Space up gives no click.
		/// </summary>
		public override void OnKeyUp(KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Space && !e.Handled && IsPressed )
			{
				OnClick();
				IsPressed = false;
				e.Handled = true;
			}
			if ( e.KeyCode == Keys.Escape && !e.Handled )
			{
				IsPressed = false;
				e.Handled = true;
			}
			base.OnKeyUp(e);
		}

		/// <summary>
		/// A left release clicks only while the element is pressed, then clears that state.
		/// </summary>
		public override void OnMouseUp(MouseEventArgs e)
		{
			if ( IsPressed && e.Button == MouseButtons.Left )
			{
				OnClick();
				IsPressed = false;
			}
		}
	}
}
