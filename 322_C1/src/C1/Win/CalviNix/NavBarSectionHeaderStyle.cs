/*
 * Configures section headers, adding an indent before the caption to the inherited header font,
 * height and colors. Both base fonts are the same Tahoma 8 regular, so the reset font does not
 * depend on the visual style, and the base height is 17. A height change lays out every panel
 * again before refreshing the owner.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents style of a section header in a <see cref="C1NavBar"/> control.
	/// </summary>
	public class NavBarSectionHeaderStyle : NavBarHeaderStyle
	{
		#region Fields

		private const int sectionIndentDefault = 5;

		private static Font commonFont =
			new Font("Tahoma", 8, FontStyle.Regular);
		private int indent = sectionIndentDefault;

		#endregion Fields

		#region Constructors

		internal NavBarSectionHeaderStyle(C1NavBar owner)
			: base(
				owner, 
				NavBarBaseStyle.ButtonState.SectionHeader, 
				commonFont, 
				commonFont, 
				17)
		{
		}

		#endregion Constructors

		#region Properties

		public override int Height
		{
			get { return base.Height; }
			set
			{
				// Accepts values above 5 and below half the owner's height, using integer
				// division. For example, with an owner 300 high, 6 to 149 are accepted.
				if (base.Height != value && value > sectionIndentDefault &&
					value < Owner.Height / 2)
				{
					base.Height = value;
					// Each panel is laid out again before the owner's own layout refresh.
					for (int i = 0; i < Owner.Panels.Count; i++)
						Owner.Panels[i].PerformLayout();
					Owner.RefreshLayout(false);
					RaiseStyleChanged();
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarHeaderStyle.SectionHeaderIndent", "Gets or sets the space before text caption in a section header."),
		DefaultValue(sectionIndentDefault),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Indent
		{
			get { return this.indent; }
			set
			{
				// Accepts 1 to Owner.Width - 1; any other value is silently ignored.
				if (this.indent != value && value > 0 &&
					value < Owner.Width)
				{
					this.indent = value;
					Owner.RefreshLayout(false);
					RaiseStyleChanged();
				}
			}
		}

		#endregion Properties

		#region Override methods

		internal override bool HasCustomValues()
		{
			// Indent has no ShouldSerialize method, so its designer default comes from
			// DefaultValue.
			return this.indent != sectionIndentDefault ||
				base.HasCustomValues();
		}

		internal override void ResetStyle()
		{
			if (HasCustomValues())
			{
				bool raiseStyleEvents = RaiseStyleEvents;
				RaiseStyleEvents = false;
				Indent = sectionIndentDefault;
				base.ResetStyle();
				RaiseStyleEvents = raiseStyleEvents;
				RaiseStyleChanged();
			}
		}
		#endregion Override methods
	}
}
