/*
 * Holds optional font, fore color, font padding and alignment overrides for a themed item and
 * layers them onto theme styles. Each property setter acts only on a real change, then asks the
 * owning component's element to reapply its theme and mark itself dirty. Both style methods work
 * on clones, so the theme's own styles stay as they were. Unset values (null font, empty color,
 * false padding, zero alignment) leave the theme's value in place.
 */
namespace C1.Win.GaldaZo
{
	using System.Drawing;
	using System.Windows.Forms;

	using C1.Framework;
	using C1.Win.GaldaZo.Enums;

	internal class CustomStyle
	{
		/// <summary>
		/// May be null, since Clone clears it; setters on such an instance change values without
		/// notifying anything.
		/// </summary>
		IThemedItem _component;

		internal CustomStyle(IThemedItem component)
		{
			_component = component;
		}

		Font _font;
		InputContentAlignment _alignHorz;
		InputContentAlignment _alignVert;
		bool _fontPadding;
		Color _foreColor = Color.Empty;

		internal Font Font
		{
			get { return _font; }
			set
			{
				if (value != this.Font)
				{
					_font = value;
					OnCustomStyleChanged();
				}
			}
		}

		internal bool FontPadding
		{
			get { return _fontPadding; }
			set
			{
				if (value != this.FontPadding)
				{
					_fontPadding = value;
					OnCustomStyleChanged();
				}
			}
		}
		internal Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (value != this.ForeColor)
				{
					_foreColor = value;
					OnCustomStyleChanged();
				}
			}
		}
		internal InputContentAlignment HorizontalAlign
		{
			get { return _alignHorz; }
			set
			{
				if (value != this.HorizontalAlign)
				{
					_alignHorz = value;
					OnCustomStyleChanged();
				}
			}
		}
		internal InputContentAlignment VerticalAlign
		{
			get { return _alignVert; }
			set
			{
				if (value != this.VerticalAlign)
				{
					_alignVert = value;
					OnCustomStyleChanged();
				}
			}
		}

		internal CustomStyle Clone()
		{
			// MemberwiseClone is shallow, so the copy shares the same Font instance; clearing the
			// component keeps edits to the copy from reapplying the original owner's theme.
			CustomStyle cs = (CustomStyle)this.MemberwiseClone();
			cs._component = null;
			return cs;
		}

		internal Style CustomizeStyle(Style s)
		{
			s = s.Clone();

			this.CustomizeElements(s);

			// Hot, pressed, hot-pressed and disabled variants get the same overrides as the base
			// style; CustomizeElements skips any variant that is null.
			this.CustomizeElements(s.Hot);
			this.CustomizeElements(s.Pressed);
			this.CustomizeElements(s.HotPressed);
			this.CustomizeElements(s.Disabled);
			return s;
		}

		internal Style CustomizeTextStyle(InputTheme theme, XInputElement element, bool outer)
		{
			Style res = (outer) ? theme[CoreStyles.OuterText] : theme[CoreStyles.InnerText];
			res = res.Clone();
			// Alignments are not applied to text styles; Font and FontPadding are also copied to
			// the Disabled variant, but ForeColor is not.
			if (this.Font != null)
			{
				res.Font = this.Font;
				if (res.Disabled != null)
					res.Disabled.Font = this.Font;
			}
			if (this.FontPadding)
			{
				res.FontPadding = true;
				if (res.Disabled != null)
					res.Disabled.FontPadding = true;
			}
			if (!this.ForeColor.IsEmpty)
				res.ForeColor = this.ForeColor;
			else
			{
				// treat owner control ForeColor
				Control ctl = element.OwnerControl.Control;
				if (ctl != null)
				{
					if (!ctl.ForeColor.IsEmpty)
						res.ForeColor = ctl.ForeColor;
				}
			}
			return res;
		}

		private void OnCustomStyleChanged()
		{
			if (_component != null)
			{
				_component.XInputElement.ReapplyTheme();
				_component.XInputElement.SetDirty();
			}
		}

		private void CustomizeElements(Style s)
		{
			if (s != null)
			{
				if (this.Font != null)
					s.Font = this.Font;
				if (!this.ForeColor.IsEmpty)
					s.ForeColor = this.ForeColor;
				if (this.FontPadding)
					s.FontPadding = true;
				// A zero alignment counts as unset and leaves the theme's alignment unchanged.
				if (this.HorizontalAlign != 0)
					s.HorizontalAlignment = (Alignment)this.HorizontalAlign;
				if (this.VerticalAlign != 0)
					s.VerticalAlignment = (Alignment)this.VerticalAlign;
			}
		}
	}
}
