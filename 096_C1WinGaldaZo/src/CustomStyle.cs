/*
 * Holds per-item style overrides (font, fore color, horizontal and vertical alignment, font
 * padding) and layers them onto styles taken from a theme. Each setter returns early when the
 * value is unchanged; otherwise it stores the value and makes the owner's element reapply its
 * theme and mark itself dirty. CustomizeStyle copies a style and applies every set override to it
 * and to its Hot, Pressed, HotPressed and Disabled substates. CustomizeTextStyle starts from the
 * theme's outer or inner text style and applies only font, padding and fore color, never
 * alignment.
 */
using System.Drawing;
using C1.Win.GaldaZo.Elements;
using C1.Framework;
using C1.Win.GaldaZo.Enums;
using C1.Win.GaldaZo.Core;

namespace C1.Win.GaldaZo
{
	internal class CustomStyle
	{
		/// <summary>
		/// Null means no override, so Customize and CustomizeTextStyle leave the theme's font as it
		/// is.
		/// </summary>
		private System.Drawing.Font font = null;
		/// <summary>
		/// Undefined means no override; any other value is copied into the style through a byte
		/// cast, so its numeric value must match the intended C1.Framework.Alignment member.
		/// </summary>
		private C1.Win.GaldaZo.Enums.InputContentAlignment horzAlignment = C1.Win.GaldaZo.Enums.InputContentAlignment.Undefined;
		private System.Drawing.Color foreColor = Color.Empty;
		private C1.Win.GaldaZo.Enums.InputContentAlignment vertAlignment = C1.Win.GaldaZo.Enums.InputContentAlignment.Undefined;
		/// <summary>
		/// Only true is ever copied into a style, so false cannot switch off padding that a theme
		/// style already has.
		/// </summary>
		private bool fontPadding = false;
		/// <summary>
		/// Null on clones and whenever no component was given; MarkOwnerDirty then does nothing.
		/// </summary>
		private IThemedItem Owner = null;

		internal CustomStyle( IThemedItem component )
		{
			this.Owner = component;
		}

		internal CustomStyle Clone()
		{
			// The copy keeps the same Font object; clearing Owner means edits to the copy never
			// re-theme the original owner.
			CustomStyle clone = ( CustomStyle ) this.MemberwiseClone();
			clone.Owner = null;
			return clone;
		}

		internal System.Drawing.Font Font
		{
			get
			{
				return font;
			}
			set
			{
				// Skipping equal values avoids a needless theme reapply and repaint.
				if ( value == this.Font )
					return;

				font = value;
				MarkOwnerDirty();
			}
		}

		internal C1.Win.GaldaZo.Enums.InputContentAlignment HorizontalAlign
		{
			get
			{
				return horzAlignment;
			}
			set
			{
				if ( this.HorizontalAlign == value )
					return;

				horzAlignment = value;
				MarkOwnerDirty();
			}
		}

		internal C1.Win.GaldaZo.Enums.InputContentAlignment VerticalAlign
		{
			get
			{
				return vertAlignment;
			}
			set
			{
				if ( this.VerticalAlign == value )
					return;

				vertAlignment = value;
				MarkOwnerDirty();
			}
		}

		internal System.Drawing.Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				if ( value == this.ForeColor )
					return;

				foreColor = value;
				MarkOwnerDirty();
			}
		}

		internal bool FontPadding
		{
			get
			{
				return fontPadding;
			}
			set
			{
				if ( value == this.FontPadding )
					return;

				fontPadding = value;
				MarkOwnerDirty();
			}
		}

		internal C1.Framework.Style CustomizeStyle( C1.Framework.Style s )
		{
			// Works on a copy so the style passed in is left unchanged.
			s = s.Clone();
			Customize( s );
			// Any substate may be null; Customize returns early for it.
			Customize( s.Hot );
			Customize( s.Pressed );
			Customize( s.HotPressed );
			Customize( s.Disabled );
			return s;
		}

		internal C1.Framework.Style CustomizeTextStyle( InputTheme theme, XInputElement element, bool outer )
		{
			C1.Framework.Style s = outer
				? theme[ CoreStyles.OuterText ]
				: theme[ CoreStyles.InnerText ];

			s = s.Clone();

			// State.Normal / Disabled:
			if ( this.Font != null )
			{
				s.Font = this.Font;
				// Font and padding also go to the Disabled substate, but fore color below is set
				// on the normal state only.
				if ( s.Disabled != null )
					s.Disabled.Font = this.Font;
			}

			if ( this.FontPadding )
			{
				s.FontPadding = true;
				if ( s.Disabled != null )
					s.Disabled.FontPadding = true;
			}

			// When no override is set, the owning control's color is used, e.g. an empty ForeColor
			// and a red control give red text; if both are empty the theme color stays.
			if ( !this.ForeColor.IsEmpty )
				s.ForeColor = this.ForeColor;
			else
			{
				System.Windows.Forms.Control control = element.OwnerControl.Control;
				if ( control != null )
				{
					if ( !control.ForeColor.IsEmpty )
						s.ForeColor = control.ForeColor;
				}
			}

			return s;
		}

		private void MarkOwnerDirty()
		{
			if ( this.Owner != null )
			{
				// The theme is reapplied first, and then the element is marked dirty so it is
				// redrawn with the new values.
				this.Owner.XInputElement.ReapplyTheme();
				( ( C1.Framework.Element ) this.Owner.XInputElement ).SetDirty();
			}
		}

		private void Customize( C1.Framework.Style s )
		{
			if ( s == null )
				return;

			if ( this.Font != null )
				s.Font = this.Font;

			if ( !this.ForeColor.IsEmpty )
				s.ForeColor = this.ForeColor;

			if ( this.FontPadding )
				s.FontPadding = true;

			if ( this.HorizontalAlign != InputContentAlignment.Undefined )
				s.HorizontalAlignment = ( C1.Framework.Alignment ) ( byte ) this.HorizontalAlign;

			if ( this.VerticalAlign != InputContentAlignment.Undefined )
				s.VerticalAlignment = ( C1.Framework.Alignment ) ( byte ) this.VerticalAlign;
		}
	}
}
