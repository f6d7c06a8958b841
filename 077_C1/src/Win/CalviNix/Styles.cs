namespace C1.Win.CalviNix
{
    using System.Drawing;
    using System.ComponentModel;
    using System.Drawing.Design;
    using C1.Win.Localization;

    /// <summary>
    /// Represents appearance settings of the border of NavBar control.
    /// </summary>
    public class NavBarBorderStyle : NavBarBaseStyle
	{
		#region Privates
		private Color _color = Color.Empty;
		#endregion
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the NavBarBorderStyle class.
		/// </summary>
		/// <param name="owner">The C1NavBar which created this instance.</param>
		public NavBarBorderStyle(C1NavBar owner) : base (owner)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets custom color of border. The Empty value means that theme colors are used.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "NavBarBorderStyle.Color", "Represents color of border.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color Color
		{
			get
			{
				// While the stored color is not customized, the getter reports the theme's color,
				// so reading Color never exposes the stored Empty value.
				if (!ShouldSerializeColor())
				{
					return Renderer.BorderColor(Owner);
				}
				else
				{
					return _color;
				}
			}
			// Every assignment raises the change notification, even when the value is unchanged;
			// assigning Empty reverts the getter to the theme color.
			set { _color = value; RaiseStyleChanged(); }
		}
		internal bool ShouldSerializeColor()
		{
			return ShouldSerialize(_color);
		}
		#endregion

		#region Overrides

		internal override void ResetStyle() 
		{
			// Restores the theme fallback; unlike the setter, this does not raise a style change.
			_color = Color.Empty;
		}
		internal override bool ShouldSerialize()
		{
			// The style is persisted only when the border color is customized.
			return ShouldSerializeColor();
		}

		internal override PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
		{
			// When the current theme defines no border color, the Color property is hidden from
			// the property grid.
			if (Renderer.BorderColor(Owner).IsEmpty)
			{
				// Removes the property only when the theme defines no such color, so a customized
				// value can be hidden while still being saved.
				pdc.Remove(pdc["Color"]);
			}
			return pdc;
		}

		#endregion
	}

	/// <summary>
	/// Represents appearance settings of the separator of NavBar control.
	/// </summary>
    public class NavBarSeparatorStyle : NavBarBaseStyle
	{
		#region Privates
		private Color _lightColor = Color.Empty;
		private Color _normalColor = Color.Empty;
		#endregion
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the NavBarSeparatorStyle class.
		/// </summary>
		/// <param name="owner">The C1NavBar which created this instance.</param>
		public NavBarSeparatorStyle(C1NavBar owner) : base (owner)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets custom light color of separator. The Empty value means that theme colors are used.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "NavBarSeparatorStyle.LightColor", "Represents light color of separator.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color LightColor
		{
			get
			{
				if (!ShouldSerializeLightColor())
				{
					return Renderer.SeparatorLightColor(Owner);
				}
				else
				{
					return _lightColor;
				}
			}
			set { _lightColor = value; RaiseStyleChanged(); }
		}
		internal bool ShouldSerializeLightColor()
		{
			return ShouldSerialize(_lightColor);
		}

		/// <summary>
		/// Gets or sets custom normal color of separator. The Empty value means that theme colors are used.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "NavBarSeparatorStyle.NormalColor", "Represents normal color of separator.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color NormalColor
		{
			get
			{
				if (!ShouldSerializeNormalColor())
				{
					return Renderer.SeparatorNormalColor(Owner);
				}
				else
				{
					return _normalColor;
				}
			}
			set { _normalColor = value; RaiseStyleChanged(); }
		}
		internal bool ShouldSerializeNormalColor()
		{
			return ShouldSerialize(_normalColor);
		}
		#endregion
		#region Overrides

		internal override void ResetStyle() 
		{
			// Both colors revert to the theme fallback together, without raising a change
			// notification.
			_lightColor = Color.Empty;
			_normalColor = Color.Empty;
		}
		internal override bool ShouldSerialize()
		{
			// The style is persisted when either separator color is customized, so a single custom
			// color is enough to save it.
			return ShouldSerializeNormalColor() || ShouldSerializeLightColor();
		}

		internal override PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
		{
			// Each separator color is filtered on its own, so one color can stay visible while the
			// other is hidden.
			if (Renderer.SeparatorLightColor(Owner).IsEmpty)
			{
				pdc.Remove(pdc["LightColor"]);
			}
			if (Renderer.SeparatorNormalColor(Owner).IsEmpty)
			{
				pdc.Remove(pdc["NormalColor"]);
			}
			return pdc;
		}
		#endregion
	}
}
