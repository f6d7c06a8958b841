using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.Localization;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip.Design;
using C1.Win.C1Themes.Shared;
using System.Reflection;
using System.Resources;
using SmartAssembly.Attributes;
using System.Globalization;

namespace C1.Win.C1SuperTooltip
{
	public static class Strings
	{
		private static ResourceManager _resourceManager;

		public static ResourceManager ResourceManager
		{
			get { return _resourceManager; }
			set { _resourceManager = value; }
		}

		public static CultureInfo UICulture
		{
			get { return CultureInfo.CurrentUICulture; }
		}

		/// <summary>
		/// Contains strings that are being used in control. The strings in this class
		/// can be overriden with custom values by application provided satellite resources.
		/// </summary>
		public static class Errors
		{
			///<summary>
			/// BlinkCount must be positive. Negative and zero values are not permitted.
			///</summary>
			public static string BadBlinkCount { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BlinkCount must be positive. Negative and zero values are not permitted."); } }
			///<summary>
			/// BlinkRate must be zero or greater. Negative values are not permitted.
			///</summary>
			public static string BadBlinkRate { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BlinkRate must be zero or greater. Negative values are not permitted."); } }
		}
	}
	#region C1SuperLabel
	/// <summary>
	/// Displays HTML text on a Windows Forms form without the need to manually create an HTML control.
	/// </summary>
	[ToolboxItem(true)]
	[C1Description(typeof(Strings), "SL.C1SuperLabel", "Displays HTML text on a form.")]
	[LicenseProvider(typeof(LicenseProvider))]
	[Designer(typeof(C1SuperLabelDesigner))]
	[ToolboxBitmap(typeof(C1SuperLabel), "C1SuperLabel.png")]
	public class C1SuperLabel : C1SuperLabelBase
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public C1SuperLabel()
			: base()
		{
			// The calling assembly is read in this constructor, so inlining is disabled to keep
			// the caller's frame intact.
			if (!LicenseHelper.IsTrustedAssembly(Assembly.GetCallingAssembly()))
				C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SuperLabel), this);
		}

		/// <summary>
		/// This method allow to call the standard "about box" from the IDE.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// This method allow to initialize control from the standard Theme Designer using IThemeManager protocol
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			if (newTheme == null) return;
			ThemeReader data = new ThemeReader(newTheme);
			// The theme is merged into the existing style, so properties the theme does not set
			// keep their current values.
			Style style = GetOrCreateStyle();

			// load style from data source
			ThemeStyleLoader.ApplyStyle(data, style, "C1SuperTooltip\\C1SuperLabel\\Style\\");

			// apply style at once
			ApplyStyle(style);
		}

		/// <summary>
		/// Gets or sets an HTML text that will be displayed by the control.
		/// </summary>
		[C1Description(typeof(Strings), "SL.Text", "Gets or sets the HTML text that is displayed in the control.")]
		[Editor(typeof(C1SuperLabelEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[C1Category(typeof(Strings), "Appearance")]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
	}
	#endregion C1SuperLabel

	#region C1SuperTooltip
	/// <summary>
	/// Provides the ability to assign the specified text to any control, which is shown when the mouse hovers over the control.
	/// </summary>
	[ProvideProperty("ToolTip", typeof(Control))]
	[ToolboxItem(true)]
	[C1Description(typeof(Strings), "ST.C1SuperTooltip", "Displays HTML text when the user moves the mouse over an associated control.")]
	[LicenseProvider(typeof(LicenseProvider))]
	[Designer(typeof(C1SuperTooltipDesigner))]
	[ToolboxBitmap(typeof(C1SuperTooltip), "C1SuperTooltip.png")]
	public class C1SuperTooltip : C1SuperTooltipBase, IExtenderProvider
	{
		#region Fields

		/// <summary>
		/// Inherit leaves the base Rtl setting unchanged. Only Yes and No push a value into Rtl.
		/// </summary>
		private RightToLeft _rightToLeft = RightToLeft.Inherit;
		#endregion

		#region Ctors

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public C1SuperTooltip()
			: base()
		{
			if (!LicenseHelper.IsTrustedAssembly(Assembly.GetCallingAssembly()))
				C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SuperTooltip), this);
		}

		/// <summary>
		/// The licensing check runs before the component is added to the container.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public C1SuperTooltip(IContainer container)
		{
			if (!LicenseHelper.IsTrustedAssembly(Assembly.GetCallingAssembly()))
				C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SuperTooltip), this);
			// The container must not be null.
			container.Add(this);
		}

		#endregion

		/// <summary>
		/// This method allow to call the standard "about box" from the IDE.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		#region GetTooltip/SetToolTip
		/// <summary>
		/// Gets the ToolTip text on the specified control.
		/// </summary>
		/// <param name="control">
		/// The Control to retrieve the ToolTip for.
		/// </param>
		/// <returns>
		/// Returns a string containing the ToolTip for the control.
		/// </returns>
		[Localizable(true)]
		[Editor(typeof(C1SuperTooltipEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		public string GetToolTip(Control control)
		{
			return GetToolTipInt(control);
		}

		/// <summary>
		/// Gets the ToolTip text on the specified ToolStrip item.
		/// </summary>
		/// <param name="item">
		/// The ToolStripItem to retrieve the ToolTip for.
		/// </param>
		/// <returns>
		/// Returns a string containing the ToolTip for the item.
		/// </returns>
		/// <remarks>
		/// There are two known limitations due to framework limitations:
		/// 1. No add/remove event is raised when ToolTip is assigned, thus the separate ToolStripItem collection - it is impossible to refer to an existing collection if ToolTip is not assigned for any item currently.
		/// 2. ToolStrip.Click is not raised when user clicks the part of the item margin - C1SuperTooltip operates the items rendered by ToolStrip; to resolve this, the user needs to assign ToolStrip.Click event himself.
		/// </remarks>
		public string GetToolTip(ToolStripItem item)
		{
			return GetToolTipInt(item);
		}

		/// <summary>
		/// Sets the ToolTip text on the specified control to the specified text.
		/// </summary>
		/// <param name="control">
		/// An item for the ToolTip. 
		/// </param>
		/// <param name="text">
		/// The ToolTip text to associate with the specified control. 
		/// </param>
		public void SetToolTip(Control control, string text)
		{
			SetToolTipInt(control, text);
		}

		/// <summary>
		/// Sets the ToolTip text on the specified ToolStrip item to the specified text.
		/// </summary>
		/// <param name="item">
		/// An item for the ToolTip. 
		/// </param>
		/// <param name="text">
		/// The ToolTip text to associate with the specified item. 
		/// </param>
		/// <remarks>
		/// There are two known limitations due to framework limitations:
		/// 1. No add/remove event is raised when ToolTip is assigned, thus the separate ToolStripItem collection - it is impossible to refer to an existing collection if ToolTip is not assigned for any item currently.
		/// 2. ToolStrip.Click is not raised when user clicks the part of the item margin - C1SuperTooltip operates the items rendered by ToolStrip; to resolve this, the user needs to assign ToolStrip.Click event himself.
		/// </remarks>
		public void SetToolTip(ToolStripItem item, string text)
		{
			SetToolTipInt(item, text);
		}
		#endregion

		[AmbientValue(RightToLeft.Inherit)]
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "ST.RightToLeft", "Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.")]
		public RightToLeft RightToLeft
		{
			get { return _rightToLeft; }
			set
			{
				if (_rightToLeft != value)
				{
					_rightToLeft = value;
					// Setting the property back to Inherit keeps the last explicit Rtl value.
					if (value != RightToLeft.Inherit)
						Rtl = (value == RightToLeft.Yes);
				}
			}
		}

		protected override RightToLeft GetPublicRtl()
		{
			return _rightToLeft;
		}

		#region IExtenderProvider Members
		bool IExtenderProvider.CanExtend(object extendee)
		{
			// Only controls get the designer's ToolTip property. ToolStrip items are set through
			// the ToolStripItem overloads.
			return extendee is Control;
		}
		#endregion

		/// <summary>
		/// This method allow to initialize control from the standard Theme Designer using IThemeManager protocol
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			if (newTheme == null)
				return;

			// wrap theme into ThemeReader
			ThemeReader data = new ThemeReader(newTheme);

			// read local properties
			BackgroundGradient backgroundGradient = data.GetEnum<BackgroundGradient>("C1SuperTooltip\\C1SuperTooltip\\BackgroundGradient", BackgroundGradient.None);
			bool isBalloon = data.GetBool("C1SuperTooltip\\C1SuperTooltip\\IsBalloon", false);
			bool shadow = data.GetBool("C1SuperTooltip\\C1SuperTooltip\\Shadow", true);
			bool roundedCorners = data.GetBool("C1SuperTooltip\\C1SuperTooltip\\RoundedCorners", false);
			Color border = data.GetColor("C1SuperTooltip\\C1SuperTooltip\\TooltipStyle\\Border\\Color", SystemColors.InfoText);
			bool hasBorder = data.GetBool("C1SuperTooltip\\C1SuperTooltip\\Border", true);

			// temp hack for BackgroundGradient only
			BackgroundGradient = backgroundGradient;
			// Setting IsBalloon to the opposite value first makes the final assignment below a
			// real change, so it takes effect even when the value is the same as before.
			IsBalloon = !isBalloon;

			Style style = GetOrCreateStyle();

			// load style from data source
			ThemeStyleLoader.ApplyStyle(data, style, "C1SuperTooltip\\C1SuperTooltip\\TooltipStyle\\");

			// apply style at once
			ApplyStyle(style);

			// temp hack for BackgroundGradient only
			if (backgroundGradient != BackgroundGradient.None)
			{
				// Resetting to None and then back makes the gradient change again after
				// ApplyStyle, so the themed gradient is applied on top of the style.
				BackgroundGradient = BackgroundGradient.None;
				BackgroundGradient = backgroundGradient;
			}

			// Shape, shadow and border are assigned after ApplyStyle so the style cannot override
			// the theme's values.
			IsBalloon = isBalloon;
			Shadow = shadow;
			RoundedCorners = roundedCorners;
			Border = hasBorder;
			BorderColor = border;
		}
	}
	#endregion C1SuperTooltip
}
