/*
 * Holds the light and normal colours of the separator drawn between two sections. Each colour
 * falls back to the owner's renderer colour while its own field is not counted as set. Setters
 * raise a style-change notification. The reset, serialization and descriptor-filtering overrides
 * treat the two colours as one unit.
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
	/// Represents appearance of separator which divides two sections.
	/// </summary>
	public class NavBarSeparatorStyle : NavBarBaseStyle
	{
		private Color _separatorLightColor = Color.Empty;

		private Color _separatorNormalColor = Color.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="NavBarSeparatorStyle"/> class.
		/// </summary>
		public NavBarSeparatorStyle(C1NavBar owner) 
			: base(owner)
		{
		}

		/// <summary>
		/// Gets or sets a light color of separator.
		/// </summary>
		[C1.Win.CalviNix.Localization.C1Category("Appearance")]
		[C1.Win.CalviNix.Localization.C1Description("NavBarSeparatorStyle.LightColor", "Represents light color of separator.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color LightColor
		{
			get
			{
				// The fallback is read from the renderer on each get, so an unset colour follows
				// whatever the renderer currently returns.
				if(!ShouldSerializeLightColor())
					return Renderer.GetSeparatorLightColor(this.Owner);

				return _separatorLightColor;
			}
			set
			{
				_separatorLightColor = value;
				RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Gets or sets a normal color of separator.
		/// </summary>
		[C1.Win.CalviNix.Localization.C1Category("Appearance")]
		[C1.Win.CalviNix.Localization.C1Description("NavBarSeparatorStyle.NormalColor", "Represents normal color of separator.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color NormalColor
		{
			get
			{
				if(!ShouldSerializeNormalColor())
					return Renderer.GetSeparatorNormalColor(this.Owner);

				return _separatorNormalColor;
			}
			set
			{
				_separatorNormalColor = value;
				RaiseStyleChanged();
			}
		}

		#region internal
		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate()]
		internal bool ShouldSerializeLightColor()
		{
			return base.ShouldSerialize(_separatorLightColor);
		}

		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate()]
		internal void ResetLightColor()
		{
			LightColor = Color.Empty;
		}

		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate()]
		internal bool ShouldSerializeNormalColor()
		{
			return base.ShouldSerialize(_separatorNormalColor);
		}

		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate()]
		internal void ResetNormalColor()
		{
			NormalColor = Color.Empty;
		}

		/// <summary>
		/// Resets both colours as one batch. FireEvents is saved and cleared while each Reset
		/// method writes Color.Empty through its setter, then restored before a single
		/// RaiseStyleChanged call. For example, with only LightColor set, ShouldSerialize is true,
		/// both fields become empty, and one notification follows. When neither colour is set,
		/// nothing happens.
		/// </summary>
		internal override void ResetStyle()
		{
			if (ShouldSerialize())
			{
				bool fe = this.FireEvents;
				this.FireEvents = false;
				ResetLightColor();
				ResetNormalColor();
				this.FireEvents = fe;
				RaiseStyleChanged();
			}
		}

		internal override bool ShouldSerialize()
		{
			// True if either colour is set, so a style with only one custom colour still counts as
			// changed.
			return ShouldSerializeNormalColor() || ShouldSerializeLightColor();
		}

		internal override PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
		{
			// Each entry is removed independently, so a renderer that supplies only one separator
			// colour leaves just that property in the collection.
			if(Renderer.GetSeparatorLightColor(this.Owner).IsEmpty)
				pdc.Remove(pdc["LightColor"]);
			
			if(Renderer.GetSeparatorNormalColor(this.Owner).IsEmpty)
				pdc.Remove(pdc["NormalColor"]);
			
			return pdc;
		}

		#endregion
	}
}
