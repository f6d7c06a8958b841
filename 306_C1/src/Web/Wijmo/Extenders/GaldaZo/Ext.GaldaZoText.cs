using System;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI.WebControls;
using C1.Web.Wijmo.Extenders.Converters;
using C1.Web.Wijmo.Extenders.Localization;
using C1.Web.Wijmo.Controls.Base.Collections.Interface;

namespace C1.Web.Wijmo.Extenders.GaldaZo
{
	/// <summary>
	/// Extender to supply server side functions for GaldaZoTextExtender.
	/// </summary>
	[TargetControlType(typeof(TextBox))]
	[WidgetDependencies(
		typeof(WijToolTip)
		)]
	[LicenseProviderAttribute()]
	[ToolboxBitmap(typeof(GaldaZoTextExtender), "InputText.png")]
	[ToolboxItem(true)]
	public class GaldaZoTextExtender : GaldaZoExtenderBase
	{
		private bool _productLicensed;

		#region ** fields
		private Pickers _pickers;
		#endregion ** fields

		#region ** constructor
		public GaldaZoTextExtender()
			: base()
		{
			VerifyLicense();
		}
		#endregion ** end of constructor

		#region ** license compliance
		/// <summary>
		/// Verifies the license.
		/// </summary>
		private void VerifyLicense()
		{
			var licinfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(GaldaZoMaskExtender), this, false);

			// Running on localhost counts as licensed. The flag is set once per instance here and
			// read in OnPreRender.
			_productLicensed = licinfo.IsValid || licinfo.IsLocalHost;
		}

		/// <summary>
		/// Called during the pre-render phase to verify the javascript file will be used only with valid license key.
		/// </summary>
		/// <param name="e">The event args.</param>
		protected override void OnPreRender(EventArgs e)
		{
			// The license check uses the flag set in the constructor and runs before the base
			// class pre-renders.
			Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, this.Page, this);
			base.OnPreRender(e);
		}
		#endregion ** end license compliance

		#region ** render
		/// <summary>
		/// Renders the control to the specified HTML writer.
		/// </summary>
		/// <param name="writer">The Html text writer.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// The license comment is written ahead of the base output.
			Licensing.LicCheck.RenderLicenseWebComment(writer);
			base.Render(writer);
		}
		#endregion ** end render

		#region client side options/client events.
		#region client side options
		#region behavior
		/// <summary>
		/// If set to false, the conversion between half-width/full-width character and kana is not performed automatically, even if the settings of the characters to be handled by KanaMode and WidthMode, and ImeMode are satisfied.
		/// When the value is true, iPhone style text edit function 2.0: Appends part of text which does not satisfy settings of characters, instead of multiple addition of whole typed text.
		/// E.g., input "s" in setting of four characters "123a", then "a" is appended to the input area.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZo.AutoConvert")]
		[DefaultValue(true)]
		[WidgetOption()]
		public bool AutoConvert
		{
			get
			{
				// Each getter's fallback must equal its DefaultValue attribute. The designer
				// writes a property to markup only when its value differs from DefaultValue, so a
				// mismatch would drop a set value or persist an unset one.
				return GetPropertyValue("AutoConvert", true);
			}
			set
			{
				SetPropertyValue("AutoConvert", value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether count wrapped line in MultiLine mode.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZo.CountWrappedLine")]
		[DefaultValue(false)]
		[WidgetOption()]
		public bool CountWrappedLine
		{
			get { return GetPropertyValue("CountWrappedLine", false); }
			set { SetPropertyValue("CountWrappedLine", value); }
		}

		/// <summary>
		/// Gets or sets the format of input.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZo.InputFormat")]
		[DefaultValue("")]
		[WidgetOption()]
		public string Format
		{
			get { return GetPropertyValue("Format", ""); }
			set { SetPropertyValue("Format", value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether regard half width character as 1 length and full width character as 2 length.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZo.LengthAsByte")]
		[DefaultValue(false)]
		[WidgetOption()]
		public bool LengthAsByte
		{
			get { return GetPropertyValue("LengthAsByte", false); }
			set { SetPropertyValue("LengthAsByte", value); }
		}

		/// <summary>
		/// Gets or sets the maximum characters that is allowed in the text box.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZo.MaxLength")]
		[DefaultValue(0)]
		[WidgetOption()]
		public int MaxLength
		{
			get { return GetPropertyValue("MaxLength", 0); }
			set { SetPropertyValue("MaxLength", value); }
		}

		/// <summary>
		/// Gets or sets the maximum number of lines that count to the control.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZo.MaxLineCount")]
		[DefaultValue(0)]
		[WidgetOption()]
		public int MaxLineCount
		{
			get { return GetPropertyValue("MaxLineCount", 0); }
			set { SetPropertyValue("MaxLineCount", value); }

		}

		/// <summary>
		/// Gets or sets the PasswordChar.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZo.PasswordChar")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.All)]
		[WidgetOption()]
		public string PasswordChar
		{
			// Because of RefreshProperties.All, the property grid re-reads every property after
			// this one changes.
			get { return GetPropertyValue("PasswordChar", ""); }
			set { SetPropertyValue("PasswordChar", value); }
		}
		#endregion
		#region data
		/// <summary>
		/// Gets or sets the content of input.
		/// </summary>
		[C1Category("Category.Data")]
		[C1Description("GaldaZo.Text")]
		[DefaultValue("")]
		[WidgetOption()]
		public string Text
		{
			get { return GetPropertyValue("Text", ""); }
			set { SetPropertyValue("Text", value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether display as multi-line not one-line.
		/// </summary>
		[C1Category("Category.Data")]
		[C1Description("GaldaZo.MultiLine")]
		[DefaultValue(false)]
		public bool MultiLine
		{
			get { return GetPropertyValue("MultiLine", false); }
			set { SetPropertyValue("MultiLine", value); }
		}

		#endregion

		#region miscellaneous

        /// <summary>
        /// Gets or sets the ellipsis mode.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue(EllipsisMode.None)]
		[C1Description("GaldaZo.Ellipsis")]
        [WidgetOption()]
		public EllipsisMode Ellipsis
		{
			get
			{
				return this.GetPropertyValue("Ellipsis", EllipsisMode.None);
			}
			set
			{
				this.SetPropertyValue("Ellipsis", value);
			}
		}

        /// <summary>
        /// Gets or sets the boolean value determines whether the tooltip would be shown when the mouse hovers over the input.
        /// @remarks. the tooltip is to show the overflow text in the input.
        /// </summary>
		[C1Category("Category.Behavior")]
		[DefaultValue(false)]
		[C1Description("GaldaZo.ShowOverflowTip")]
		[WidgetOption()]
		public bool ShowOverflowTip
		{
			get
			{
				return this.GetPropertyValue("ShowOverflowTip", false);
			}
			set
			{
				this.SetPropertyValue("ShowOverflowTip", value);
			}
		}

        /// <summary>
        /// Gets or sets the ellipsis string.
        /// </summary>
		[C1Category("Category.Behavior")]
		[DefaultValue("...")]
		[C1Description("GaldaZo.EllipsisString")]
		[WidgetOption()]
		public string EllipsisString
		{
			get
			{
				// The fallback "..." matches DefaultValue, so only a different ellipsis string is
				// persisted.
				return this.GetPropertyValue("EllipsisString", "...");
			}
			set
			{
				this.SetPropertyValue("EllipsisString", value);
			}
		}

		/// <summary>
		/// Specify a value indicating whether all text in the GaldaZoText control is selected when the control receives focus.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("GaldaZo.HighlightText")]
		[DefaultValue(false)]
		[WidgetOption()]
		public bool HighlightText
		{
			get
			{
				return this.GetPropertyValue("HighlightText", false);
			}
			set
			{
				this.SetPropertyValue("HighlightText", value);
			}
		}
		#endregion
		#endregion
		#region client site events
		/// <summary>
		/// Occurs when a GaldaZoText  is reading the output after  during the conversion by imeMode.
		/// </summary>
		[C1Category("Category.ClientSideEvents")]
		[C1Description("GaldaZo.OnClientReadingImeStringOutput")]
		[DefaultValue("")]
		[WidgetOption()]
		[WidgetOptionName("readingImeStringOutput")]
		[WidgetEvent()]
		public string OnClientReadingImeStringOutput
		{
			// The client receives this option under the name readingImeStringOutput, set by
			// WidgetOptionName, so renaming the property does not change the client-side name.
			get { return GetPropertyValue("OnClientReadingImeStringOutput", ""); }
			set { SetPropertyValue("OnClientReadingImeStringOutput", value); }
		}
		#endregion
		#endregion
		
		#region ** child object serialization

		#region ** pickers

		/// <summary>
		/// Gets the collection of <see cref="Picker"/> objects.
		/// </summary>
		[C1Category("Category.Data")]
		[C1Description("GaldaZo.Pickers")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[WidgetOption()]
		public virtual Pickers Pickers
		{
			get
			{
				// The collection is created on first access and is backed by the extender's
				// ViewState. There is no setter, and the designer serializes the collection's
				// contents as inner markup rather than replacing the object.
				if (this._pickers == null)
				{
					this._pickers = new Pickers(ViewState);
				}

				return this._pickers;
			}
		}

		#endregion ** end pickers

		#endregion ** end of child object serialization

		#region 代理父类的为公共属性


		#region bug wijinput
		/// <summary>
		/// Determine whether the spin will loop.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowSpinLoop
		{
			// These overrides keep the base behaviour. They only hide the member from the property
			// grid, from designer serialization and from IntelliSense.
			get { return base.AllowSpinLoop; }
			set { base.AllowSpinLoop = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the spinners are shown.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShowSpinner
		{
			get { return base.ShowSpinner; }
			set { base.ShowSpinner = value; }
		}

		/// <summary>
		/// Gets or sets the nullText of this widget.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete]
		public override string NullText
		{
			get { return base.NullText; }
			set { base.NullText = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show null text.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete]
		public override bool ShowNullText
		{
			get { return base.ShowNullText; }
			set { base.ShowNullText = value; }
		}

		/// <summary>
		/// Gets or sets the client side event handler for the input's spin down event.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string OnClientSpinDown
		{
			// This is not an override, so the hiding applies only when the member is reached
			// through GaldaZoTextExtender. A base-class reference reaches the base member
			// directly, and this getter and setter only forward to it anyway.
			get { return base.OnClientSpinDown; }
			set { base.OnClientSpinDown = value; }
		}

		/// <summary>
		/// Gets or sets the client side event handler for the input's spin up event.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string OnClientSpinUp
		{
			get { return base.OnClientSpinUp; }
			set { base.OnClientSpinUp = value; }
		}

		/// <summary>
		/// Gets or sets the spinner's align.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override SpinnerAlign SpinnerAlign
		{
			get { return base.SpinnerAlign; }
			set { base.SpinnerAlign = value; }
		}

		/// <summary>
		/// Gets or sets the culture for the widget.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Globalization.CultureInfo Culture
		{
			// This is not an override either: code holding a base-class reference uses the base
			// Culture, which this property forwards to.
			get { return base.Culture; }
			set { base.Culture = value; }
		}
		#endregion
		#endregion
	}
}
