/*
 * Holds the navigation bar's border colour, keeping an explicitly set colour in a field and
 * otherwise reading the colour the owner's renderer supplies. Setting or resetting the colour
 * raises a style-change notification. The reset and serialization hooks let designer code restore
 * the renderer default or persist the value.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents appearance of border.
	/// </summary>
	public class NavBarBorderStyle : NavBarBaseStyle
	{
		private Color _borderColor = Color.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="NavBarBorderStyle"/> class.
		/// </summary>
		public NavBarBorderStyle(C1NavBar owner) 
			: base(owner)
		{
		}

		#region public

		/// <summary>
		/// Gets or sets a color of border.
		/// </summary>
		[C1.Win.CalviNix.Localization.C1Category("Appearance")]
		[C1.Win.CalviNix.Localization.C1Description("NavBarBorderStyle.Color", "Represents color of border.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color Color
		{
			// ShouldSerializeColor decides whether the field counts as set, so an unset field
			// reads as the renderer's current colour rather than Color.Empty.
			get
			{
				if(!ShouldSerializeColor())
					return Renderer.GetBorderColor(this.Owner);

				return _borderColor;
			}
			set
			{
				_borderColor = value;
				RaiseStyleChanged();
			}
		}
		#endregion

		#region internal

		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate()]
		internal bool ShouldSerializeColor()
		{
			return base.ShouldSerialize(_borderColor);
		}

		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate()]
		internal void ResetColor()
		{
			// Going through the property rather than the field means a reset also raises the
			// style-change notification.
			Color = Color.Empty;
		}

		internal override void ResetStyle()
		{
			ResetColor();
		}

		internal override bool ShouldSerialize()
		{
			return ShouldSerializeColor();
		}

		internal override PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
		{
			// When the renderer supplies no border colour, the Color entry is removed from the
			// descriptor collection so it is not offered for editing.
			if(Renderer.GetBorderColor(this.Owner).IsEmpty)
				pdc.Remove(pdc["Color"]);
			return pdc;
		}

		#endregion
	}
}
