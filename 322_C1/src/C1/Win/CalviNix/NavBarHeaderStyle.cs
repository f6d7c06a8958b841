/*
 * Adds a font and height to the button style for header states, each with base values supplied by
 * the derived header type. Construction runs ResetStyle with ignoreAppearanceChanges set, so the
 * initial height is written to the field instead of going through a possibly overridden Height
 * setter. Which base font applies depends on whether the owner's visual style name begins with
 * Office2010.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Win;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	public abstract class NavBarHeaderStyle : NavBarButtonStyle
	{
		#region Fields

		/// <summary>
		/// True only during construction; ResetHeight checks it.
		/// </summary>
		private bool ignoreAppearanceChanges = false;
		private Font font;
		private Font baseFont;
		private int baseHeight;
		private Font baseFontOfice2010;
		private int heightValue;

		#endregion Fields

		#region Constructor

		internal NavBarHeaderStyle(
			C1NavBar owner,
			NavBarBaseStyle.ButtonState state,
			Font baseFont,
			Font baseFontOfice2010,
			int baseHeight) 
			: base(owner, state)
		{
			this.ignoreAppearanceChanges = true;

			RaiseStyleEvents = false;
			this.baseFont = baseFont;
			this.baseFontOfice2010 = baseFontOfice2010;
			this.baseHeight = baseHeight;
			// At this point font is null and heightValue is 0, so HasCustomValues is true.
			// ResetStyle therefore assigns the base font and height, e.g. 17 for a section header.
			ResetStyle();
			RaiseStyleEvents = true;

			this.ignoreAppearanceChanges = false;
		}

		#endregion Constructor

		#region Properties

		[
		C1Category("Appearance"),
		C1Description("NavBarHeaderStyle.ButtonFont", "Gets or sets the font used to render text on a stack button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return this.font; }
			set
			{
				if ((object)this.font != (object)value)
				{
					this.font = value;
					Owner.RefreshLayout(false);
					RaiseStyleChanged();
				}
			}
		}

		internal bool ShouldSerializeFont()
		{
			// Font has no == operator, so this compares references, and an equal but separately
			// created font counts as custom. After the visual style changes, the comparison
			// switches to the other base font.
			if (Owner.VisualStyleBase.ToString().StartsWith("Office2010"))
				return !(this.font == this.baseFontOfice2010);
			return !(this.font == this.baseFont);
		}
		internal void ResetFont()
		{
			if (Owner.VisualStyleBase.ToString().StartsWith("Office2010"))
				Font = this.baseFontOfice2010;
			else
				Font = this.baseFont;
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarHeaderStyle.ButtonHeight", "Gets or sets the height of a stack button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int Height
		{
			get { return this.heightValue; }
			// Stores the value without validation or notification; the derived header types
			// override it to add range checks and a layout refresh.
			set { this.heightValue = value; }
		}

		internal bool ShouldSerializeHeight()
		{
			return !(this.heightValue == this.baseHeight);
		}
		internal void ResetHeight()
		{
			// During construction this bypasses the virtual Height setter, so the derived range
			// checks against Owner.Height and the layout refresh are skipped.
			if (this.ignoreAppearanceChanges)
				this.heightValue = this.baseHeight;
			else 
				Height = this.baseHeight;
		}

		#endregion Properties

		#region Override methods

		internal override bool HasCustomValues()
		{
			return ShouldSerializeFont() ||
				ShouldSerializeHeight() ||
				base.HasCustomValues();
		}

		internal override void ResetStyle()
		{
			if (HasCustomValues())
			{
				bool raiseStyleEvents = RaiseStyleEvents;
				RaiseStyleEvents = false;
				ResetFont();
				ResetHeight();
				base.ResetStyle();
				RaiseStyleEvents = raiseStyleEvents;
				RaiseStyleChanged();
			}
		}
		#endregion Override methods
	}
}
