using System.Reflection;
using C1.Framework;
using C1.Win.C1SuperTooltip.Design;
using C1.Win.C1SuperTooltip.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Represents a label that displays HTML text with rich formatting.
	/// </summary>
	[System.ComponentModel.LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
	[System.ComponentModel.Designer(typeof(C1SuperLabelDesigner))]
	[System.ComponentModel.ToolboxItem(true)]
	[System.Drawing.ToolboxBitmap(typeof(C1SuperLabel), "C1SuperLabel.png")]
	[C1Description("SL.C1SuperLabel", "Represents a label that displays HTML text with rich formatting.")]
	public class C1SuperLabel : C1SuperLabelBase, IC1ThemeControl
	{
		#region Ctor

		/// <summary>
		/// Creates an instance of C1SuperLabel.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public C1SuperLabel()
		{
			// The licence check runs only when the calling assembly fails SameSignature.
			// NoInlining keeps GetCallingAssembly pointing at the real caller.
			if (!Utils.SameSignature(Assembly.GetCallingAssembly()))
			{
				C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SuperLabel), this);
			}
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

		#region Theme support

		/// <summary>
		/// This method, when called, applies the colors from the new theme to the
		/// properties of this control that represent colors.
		/// </summary>
		/// <param name="newTheme">An instance of C1ThemeController class.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			// A null theme leaves the current style untouched.
			if (newTheme == null)
				return;

			// style
			Style style = GetOrCreateStyle();

			ThemeReader theme = new ThemeReader(newTheme);

			// Theme keys under this prefix overwrite the matching style properties.
			ThemeStyleLoader.ApplyStyle(theme, style, "C1SuperTooltip\\C1SuperLabel\\Style\\");

			// apply control font
			string key = "C1SuperTooltip\\C1SuperLabel\\Style\\Font";
			// When the theme supplies no font, the control's own Font is kept so the label does
			// not fall back to a default.
			if (!theme.HasValue(key))
				style.Font = this.Font;

			// The style is applied after every theme value and the font fallback are merged into
			// it.
			ApplyStyle(style);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the HTML text that is displayed in the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("SL.Text", "Gets or sets the HTML text that is displayed in the control.")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Editor(typeof(C1SuperLabelEditor), typeof(System.Drawing.Design.UITypeEditor))]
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

		#endregion
	}
}
