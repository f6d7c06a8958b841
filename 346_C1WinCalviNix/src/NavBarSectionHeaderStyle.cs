/*
 * Style for the section headers inside panels. It is a header style with the same Tahoma 8 regular
 * font for every visual style, a default height of 17, and a caption indent that defaults to 5.
 * Height changes are limited by the owner's height and make every panel lay itself out again.
 * Indent changes are limited by the owner's width.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides all appearance properties along with a button used to control active panel in a C1NavBar control.
	/// </summary>
	public class NavBarSectionHeaderStyle : NavBarHeaderStyle
	{
		private static Font s_defaultSectionHeaderFont = new Font("Tahoma", 8, FontStyle.Regular);

		private const int c_defaultIndent = 5;

		#region Private Vars

		/// <summary>
		/// Already 5 when the base constructor calls the virtual ResetStyle, so the indent reset
		/// made there changes nothing.
		/// </summary>
		private int _sectionHeaderIndent = c_defaultIndent;

		#endregion

		#region ctor

		internal NavBarSectionHeaderStyle(C1NavBar owner) :
			base(owner, NavBarButtonStyle.ButtonState.SectionHeader, s_defaultSectionHeaderFont, s_defaultSectionHeaderFont, 17)
		{
		}

		#endregion

		#region Properties

		#region Height Property

		/// <summary>
		/// Gets or sets the height of a stack button.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override int Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				// Accepts values above the default indent and below half the owner's height, using
				// integer division. For an owner 100 high, 6 to 49 are stored and anything else is
				// ignored.
				if (base.Height != value && value > c_defaultIndent && value < this.Owner.Height / 2)
				{
					base.Height = value;
					// Every panel is laid out again before the control is redrawn.
					for (int i = 0; i < this.Owner.Panels.Count; i++)
					{
						this.Owner.Panels[i].PerformLayout();
					}
					this.Owner.RedrawControl(false);
					this.RaiseStyleChanged();
				}
			}
		}

		#endregion

		#region SectionHeaderIndent Property

		[C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1NavBar.SectionHeaderIndent", "Gets or sets the space before text caption in a section header.")]
		[DefaultValue(c_defaultIndent)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Indent
		{
			get
			{
				return _sectionHeaderIndent;
			}
			set
			{
				// Only values from 1 to Owner.Width - 1 are accepted; any others are ignored.
				if (_sectionHeaderIndent != value && value > 0 && value < this.Owner.Width)
				{
					_sectionHeaderIndent = value;
					this.Owner.RedrawControl(false);
					this.RaiseStyleChanged();
				}
			}
		}

		#endregion

		#endregion

		#region Overrides

		#region ShouldSerialize, ResetProps

		internal override bool ShouldSerialize()
		{
			return _sectionHeaderIndent != c_defaultIndent
				|| base.ShouldSerialize();
		}

		/// <summary>
		/// Resets the style properties.
		/// </summary>
		internal override void ResetStyle()
		{
			if (this.ShouldSerialize())
			{
				bool oldFireEvents = this.FireEvents;
				this.FireEvents = false;

				// Goes through the setter, so the width check applies to the reset as well.
				this.Indent = c_defaultIndent;

				base.ResetStyle();

				this.FireEvents = oldFireEvents;
				this.RaiseStyleChanged();
			}
		}

		#endregion

		#endregion
	}
}
