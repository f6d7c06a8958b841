using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1SuperTooltip.Design;
using C1.Win.C1SuperTooltip.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1SuperTooltip
{		
	/// <summary>
	/// Represents a tooltip control with different visual options and rich HTML content.
	/// </summary>
	[System.ComponentModel.LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
	[System.ComponentModel.Designer(typeof(C1SuperTooltipDesigner))]
	[System.ComponentModel.ToolboxItem(true)]
	[System.ComponentModel.ProvideProperty("ToolTip", typeof(System.Windows.Forms.Control))]
	[System.Drawing.ToolboxBitmap(typeof(C1SuperTooltip), "C1SuperTooltip.png")]
	[C1Description("ST.C1SuperTooltip", "Represents a tooltip control with different visual options and rich HTML content.")]
	public class C1SuperTooltip : C1SuperTooltipBase, IExtenderProvider, IC1ThemeControl
	{
		#region Fields

		RightToLeft _rightToLeft = RightToLeft.Inherit;

		#endregion

		#region Ctor

		/// <summary>
		/// Creates an instance of C1SuperTooltip.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public C1SuperTooltip()
		{
			// Same calling-assembly check as C1SuperLabel. NoInlining keeps the caller frame
			// intact.
			if (!Utils.SameSignature(Assembly.GetCallingAssembly()))
			{
				C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SuperTooltip), this);
			}
		}

		/// <summary>
		/// Creates an instance of C1SuperTooltip.
		/// </summary>
		/// <param name="container">The IContainer object to which this C1SuperTooltip will add itself.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public C1SuperTooltip(System.ComponentModel.IContainer container) 
		{
			if (!Utils.SameSignature(Assembly.GetCallingAssembly()))
			{
				C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SuperTooltip), this);
			}

			// Registering with the container lets the form's designer-generated Dispose release
			// this component.
			container.Add(this);
		}

		/// <summary>
		/// Shows the standard About box.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Retrieves the current text of the tooltip component.
		/// </summary>
		/// <param name="control">The System.Windows.Forms.Control for which to show the tooltip text.</param>
		/// <returns>
		/// You can set the initial item text at the design-time, through the Object Model, or by using the 
		/// SetToolTip method of the C1SuperTooltip control.
		/// </returns>
		[System.ComponentModel.Localizable(true)]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Editor(typeof(C1SuperTooltipEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string GetToolTip(Control control)
		{
			return GetToolTipInt(control);
		}

		/// <summary>
		/// Retrieves the current text of the tooltip component.
		/// </summary>
		/// <param name="item">The System.Windows.Forms.ToolStripItem for which to show the tooltip text.</param>
		/// <returns>
		/// You can set the initial item text at the design-time, through the Object Model, or by using the 
		/// SetToolTip method of the C1SuperTooltip control.
		/// </returns>
		public string GetToolTip(ToolStripItem item)
		{
			return GetToolTipInt(item);
		}

		/// <summary>
		/// Sets the tooltip text that will be shown for the specified control when the ative property of the 
		/// tooltip window is set to true.
		/// </summary>
		/// <param name="control">The System.Windows.Forms.Control for which to show the tooltip text.</param>
		/// <param name="text">The text to assign to the tooltip.</param>
		public void SetToolTip(Control control, string text)
		{
			SetToolTipInt(control, text);
		}

		/// <summary>
		/// Sets the tooltip text that will be shown for the specified control when the ative property of the 
		/// tooltip window is set to true.
		/// </summary>
		/// <param name="item">The System.Windows.Forms.ToolStripItem for which to show the tooltip text.</param>
		/// <param name="text">The text to assign to the tooltip.</param>
		public void SetToolTip(ToolStripItem item, string text)
		{
			SetToolTipInt(item, text);
		}

		/// <summary>
		/// Gets or sets a value indicating whether control's elements are aligned to support 
		/// locales using right-to-left fonts.
		/// </summary>
		[System.ComponentModel.AmbientValue(RightToLeft.Inherit)]
		[C1Category("Appearance")]
		[C1Description("ST.RightToLeft", "Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.")]
		public RightToLeft RightToLeft
		{
			get
			{
				return _rightToLeft;
			}

			set
			{
				// Inherit only records the value and leaves Rtl as it was. Yes and No update Rtl
				// right away.
				if (_rightToLeft != value)
				{
					_rightToLeft = value;
					if (value != RightToLeft.Inherit)
						Rtl = (value == RightToLeft.Yes);
				}
			}
		}

		#endregion

		#region Overridden methods

		/// <summary>
		/// This method return the right-to-left value by returning the value of 
		/// RightToLeft property, which is public.
		/// </summary>
		/// <returns></returns>
		protected override RightToLeft GetPublicRtl() 
		{
			// This returns the stored value, including Inherit, not the resolved Rtl flag.
			return _rightToLeft;
		}

		#endregion

		#region IExtenderProvider

		bool IExtenderProvider.CanExtend(object extendee)
		{
			// Only Controls get the ToolTip extender property. ToolStripItems are reached through
			// the SetToolTip overload instead.
			return extendee is Control;
		}

		#endregion

		#region Theme support

		/// <summary>
		/// This method, when called, applies the colors from the new theme to the
		/// properties of this control that represent colors.
		/// </summary>
		/// <param name="newTheme">An instance of C1ThemeController class.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			if (newTheme == null)
				return;

			ThemeReader theme = new ThemeReader(newTheme);

			// The defaults used here apply when the theme has no value: no gradient, no balloon, shadow
			// on, square corners, InfoText border, border on.
			BackgroundGradient gradient = theme.GetEnum("C1SuperTooltip\\C1SuperTooltip\\BackgroundGradient", BackgroundGradient.None);
			bool balloon = theme.GetBool("C1SuperTooltip\\C1SuperTooltip\\IsBalloon", false);
			bool shadow = theme.GetBool("C1SuperTooltip\\C1SuperTooltip\\Shadow", true);
			bool rounded = theme.GetBool("C1SuperTooltip\\C1SuperTooltip\\RoundedCorners", false);
			Color borderColor = theme.GetColor("C1SuperTooltip\\C1SuperTooltip\\TooltipStyle\\Border\\Color", SystemColors.InfoText);
			bool border = theme.GetBool("C1SuperTooltip\\C1SuperTooltip\\Border", true);

			BackgroundGradient = gradient;
			// Setting the opposite balloon value first means the final IsBalloon assignment below
			// always differs from the current one.
			IsBalloon = !balloon;

			// style
			Style style = GetOrCreateStyle();

			ThemeStyleLoader.ApplyStyle(theme, style, "C1SuperTooltip\\C1SuperTooltip\\TooltipStyle\\");

			// apply control font
			string key = "C1SuperTooltip\\C1SuperTooltip\\TooltipStyle\\Font";
			// When the theme has no tooltip font, the component's Font is kept.
			if (!theme.HasValue(key))
				style.Font = this.Font;

			// apply style
			ApplyStyle(style);

			// force background refresh
			if (gradient != BackgroundGradient.None)
			{
				// Switching to None and back makes the gradient assignment a real change, so the
				// background is redrawn with the new colours.
				BackgroundGradient = BackgroundGradient.None;
				BackgroundGradient = gradient;
			}

			// apply settings back
			IsBalloon = balloon;
			Shadow = shadow;
			RoundedCorners = rounded;
			Border = border;
			BorderColor = borderColor;
		}
		#endregion
	}

}
