using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using System.Security;

using C1.Util;
using C1.Util.Localization;
using C1.Web.C1WebReport.Design;

namespace C1.Web.C1WebReport
{
    /// <summary>
    /// Represents a navigation bar for <see cref="C1WebReport"/> control.
    /// </summary>
	public class NavigationBar : IStateManager, IC1ImagesPreloader
	{
		#region Fields

		/// <summary>
		/// Specifies text of the 'First' page button.
		/// </summary>
		internal const string FastPreviousText = "<<"; 
		/// <summary>
		/// Specifies text of the 'Previous' page button.
		/// </summary>
		internal const string PreviousText = " < "; 
		/// <summary>
		/// Specifies text of the 'Next' page button.
		/// </summary>
		internal const string NextText = " > ";
		/// <summary>
		/// Specifies text of the 'Last' page button.
		/// </summary>
		internal const string FastNextText = ">>"; 
		/// <summary>
		/// Specifies text of the 'GoTo' page button.
		/// </summary>
		internal const string GotoCommand = "GOTO"; 
		/// <summary>
		/// Specifies text of the Export button.
		/// </summary>
		internal const string ExportCommand = "EXPORT";
		/// <summary>
		/// Specifies the default page information format.
		/// </summary>
		internal const string PageInfoFormat = "Page {0} of {1}";

		/// <summary>
		/// Specifies text of the NavigationBar.
		/// </summary>
		internal static string DefaultText;

		private C1WebReport _owner;
		/// <summary>
		/// Style of the panel.
		/// </summary>
		private Style _panelStyle; 
		/// <summary>
		/// Panel images in normal state.
		/// </summary>
		private NavigationBarImages  _images; 
		/// <summary>
		/// Panel images in the mouse over state.
		/// </summary>
		private NavigationBarImages _imagesMouseOver; 
		/// <summary>
		/// Panel images in the disabled state.
		/// </summary>
		private NavigationBarImages _imagesDisabled; 
		/// <summary>
		/// Panel ToolTips.
		/// </summary>
		private NavigationBarToolTips  _toolTips;
		/// <summary>
		/// Indicates whether view state is tracking.
		/// </summary>
		private bool _marked;

		private StateBag _viewState;
		private IEnumerator _enumerator;
		#endregion

		#region ** ctor

		internal NavigationBar(C1WebReport owner)
		{
			_owner = owner;
			_panelStyle = new Style ();
			_panelStyle.BackColor = SystemColors.Control;

			// DefaultText is static, so the localized page format is looked up once and then
			// shared by every instance.
			if (DefaultText == null)
			{
				DefaultText = C1Localizer.GetString(PageInfoFormat);
			}
		}
		#endregion

		#region ** public properties

		/// <summary>
		/// Gets or sets a value indicating whether the built-in navigation bar is visible.
		/// </summary>
		[
		DefaultValue(true),
		NotifyParentProperty(true),
		C1Description("NB.Visible", "Specifies whether the built-in navigation bar should be displayed."),
		C1Category("Appearance"),
		RefreshProperties(RefreshProperties.All)
		]
		public bool Visible
		{
			get
			{
				return (bool)_owner.GetPropertyValue("NBVisible", true);
			}
			set
			{ 
				_owner.SetPropertyValue("NBVisible", value, true);
			}
		}

		/// <summary>
		/// Gets or sets the text for the built-in navigation bar.
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue("Page {0} of {1}"),
		NotifyParentProperty(true),
		C1Description("NB.Text", "Gets or sets the text for the built-in navigation bar.")
		]
		public string Text
		{
			get
			{
				return (string)_owner.GetPropertyValue("NBText", DefaultText);
			}
			set
			{
				// Setting null or empty restores the localized default instead of storing an empty
				// format.
				if (value == null || value.Length == 0)
				{
					value = DefaultText;
				}
				_owner.SetPropertyValue("NBText", value, DefaultText);
			}
		}

		/// <summary>
		/// Gets the <see cref="Style"/> used to render the built-in navigation bar.
		/// </summary>
		[
		NotifyParentProperty (true),
		C1Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Description("NB.Style", "Gets the Style used to render the built-in navigation bar.")
		]
		public Style Style 
		{
			get 
			{
				return (Style)_owner.GetPropertyValue("NBStyle", _panelStyle);
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the built-in navigation bar.
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(HorizontalAlign.NotSet),
		NotifyParentProperty(true),
		C1Description("NB.Align", "Gets or sets the alignment of the built-in navigation bar.")
		]
		public HorizontalAlign Align
		{
			get
			{
				return (HorizontalAlign)_owner.GetPropertyValue("NBAlign", HorizontalAlign.NotSet); 
			}
			set
			{
				_owner.SetPropertyValue("NBAlign", value, HorizontalAlign.NotSet); 
			}
		}

		/// <summary>
		/// Specifies whether the Goto Page button is displayed.
		/// </summary>
		[
		NotifyParentProperty (true),
		C1Category("Appearance"),
		DefaultValue(false),
		C1Description("NB.HasGotoPageButton", "Specifies whether the Goto Page button should be displayed.")
		]
		public bool HasGotoPageButton
		{
			get
			{
				return (bool)_owner.GetPropertyValue("NBHasGotoPageButton", false); 
			}
			set
			{
				_owner.SetPropertyValue("NBHasGotoPageButton", value, false); 
			}
		}

		/// <summary>
		/// Specifies whether the Export button is displayed.
		/// </summary>
		[
		NotifyParentProperty (true),
		C1Category("Appearance"),
		DefaultValue(false),
		C1Description("NB.HasExportButton", "Specifies whether the Export button should be displayed.")
		]
		public bool HasExportButton
		{
			get
			{
				return (bool)_owner.GetPropertyValue("NBHasExportButton", false); 
			}
			set
			{
				_owner.SetPropertyValue("NBHasExportButton", value, false); 
			}
		}

		/// <summary>
		/// Gets or sets the export formats available on the Export ComboBox.
		/// </summary>
		[
		NotifyParentProperty(true),
		C1Category("Appearance"),
		DefaultValue(ExportFormatsEnum.All),
		Editor(typeof(FlagsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		C1Description("NB.ExportFormats", "Gets or sets the export formats available on the Export ComboBox.")
		]
		public ExportFormatsEnum ExportFormats 
		{
			get 
			{
				return (ExportFormatsEnum)_owner.GetPropertyValue("NBExportFormats", ExportFormatsEnum.All);
			} 
			set 
			{
				_owner.SetPropertyValue("NBExportFormats", value, ExportFormatsEnum.All);
			}
		}

		/// <summary>
		/// Gets or sets the default export format initially selected on the Export ComboBox.
		/// </summary>
		[
		NotifyParentProperty (true),
		C1Category("Appearance"),
		DefaultValue(ExportFormatsEnum.None),
		C1Description("NB.DefaultExportFormat", "Gets or sets the default export format initially selected on the Export ComboBox.")
		]
		public ExportFormatsEnum DefaultExportFormat 
		{
			get 
			{
				return (ExportFormatsEnum)_owner.GetPropertyValue("NBDefaultExportFormat", ExportFormatsEnum.None);
			}
			set 
			{
				_owner.SetPropertyValue("NBDefaultExportFormat", value, ExportFormatsEnum.None);
			}
		}

		/// <summary>
		/// Gets the collection of images used for buttons in the normal state.
		/// </summary>
		[
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		C1Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Description("NB.Images", "Gets the collection of images used for buttons in the normal state.")
		]
		public NavigationBarImages Images 
		{
			get 
			{
				if (_images == null)
				{
					_images = new NavigationBarImages();
					if (_marked) 
					{
						((IStateManager)_images).TrackViewState();
					}
				}
				return _images;
			}
		}

		/// <summary>
		/// Gets the collection of images used for buttons in the mouse over state.
		/// </summary>
		[
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		C1Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Description("NB.MouseOverImages", "Gets the collection of images used for buttons in the mouse over state.")
		]
		public NavigationBarImages MouseOverImages
		{
			get 
			{
				if (_imagesMouseOver == null)
				{
					_imagesMouseOver = new NavigationBarImages();
					if (_marked) 
					{
						((IStateManager)_imagesMouseOver).TrackViewState();
					}
				}
				return _imagesMouseOver;
			}
		}

		/// <summary>
		/// Gets the collection of images shown used for buttons in the disabled state.
		/// </summary>
		[
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		C1Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Description("NB.DisabledImages", "Gets the collection of images used for buttons in the disabled state.")
		]
		public NavigationBarImages DisabledImages
		{
			get 
			{
				if (_imagesDisabled == null)
				{
					_imagesDisabled = new NavigationBarImages ();
					if (_marked) 
					{
						((IStateManager)_imagesDisabled).TrackViewState();
					}
				}
				return  _imagesDisabled;
			}
		}

		/// <summary>
		/// Gets the collection of ToolTips associated with each navigation bar element.
		/// </summary>
		[
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		C1Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Description("NB.ToolTips", "Gets the collection of ToolTips associated with each navigation bar element.")
		]
		public NavigationBarToolTips ToolTips 
		{
			get 
			{
				if (_toolTips == null)
				{
					_toolTips = new NavigationBarToolTips();
					if (_marked) 
					{
						((IStateManager)_toolTips).TrackViewState();
					}
				}
				return _toolTips; 
			}
		}

		#endregion

		#region ** public methods

		/// <summary>
		/// Returns a string that represents this <see cref="NavigationBar"/>.
		/// </summary>
		/// <returns>The string to be displayed on the panel.</returns>
		public override string ToString()
		{
			// An empty string is returned when visible, and "(none)" when hidden.
			return Visible ? string.Empty : C1Localizer.GetString("(none)");
		}

		#endregion

		#region ** implementation

		/// <summary>
		/// Renders NavigationBar but doesn't render TOC.
		/// </summary>
		/// <param name="writer"></param>
		internal void RenderNavigationBar (HtmlTextWriter writer)
		{
			// Nothing is rendered when the report is not paged, even if Visible is true.
			if (!Visible || !_owner.Paged) return;

			string margin = string.Empty;
			switch (Align)
			{
				case HorizontalAlign.Right: 
					writer.AddStyleAttribute("text-align", "right");
					margin = "0 0 0 auto";
					break;
				case HorizontalAlign.Center: 
					writer.AddStyleAttribute("text-align", "center");
					margin = "0 auto";
					break;
				case HorizontalAlign.Justify: 
					writer.AddStyleAttribute("text-align", "justify");
					break;
			}
			writer.AddStyleAttribute("position", "relative");

			writer.AddAttribute(HtmlTextWriterAttribute.Id, _owner.ClientID + "_navbar");
			// The rendered div never carries a fixed width or height, whatever was set on Style,
			// so the bar is sized by its own content.
			Style.Width = Style.Height = Unit.Empty;
			Style.AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// The table is written as raw text rather than through RenderBeginTag, so the margin
			// is also put inline on the table. "0 auto" centres the table and "0 0 0 auto" pushes
			// it right.
			if (margin != string.Empty)
			{
				writer.AddStyleAttribute("margin", margin);
				margin = string.Format("style=\"margin: {0}\"", margin);
			}
			writer.Write("<table border=0 cellspacing=0 cellpadding=0 " + margin + "><tr valign=middle>");

			// In design mode there is no real report, so the bar shows page 1 of 10 as a preview.
			int pageCount = 10;
			if (!_owner.DesignMode) pageCount = _owner.PageCount;
			for (int i = 0; i < 4; i++)
			{
				int curPage = 1;
				if (!_owner.DesignMode) curPage = _owner.CurrentPage;
				// Buttons 0 and 1 (first, previous) are enabled only past page 1, and buttons 2
				// and 3 (next, last) only before the last page. For example, on page 1 of 10 first
				// and previous are disabled, and on page 10 of 10 next and last are disabled.
				bool flag = (i < 2) ? (curPage > 1) : (curPage < pageCount);
				if (!_owner.Enabled) 
					flag = false;
				
				string button = RenderNavigateButton(flag, GetImageUrls(i), GetToolTip(i), GetAltText(i), GetNavigationScript(i), null);
				writer.Write("<td>");
				writer.Write(button);
				writer.Write("</td>");
				// The page info cell sits between the previous and next buttons.
				if (i == 1)
				{
					// Text is used as a format string, with {0} as the current page and {1} as the
					// page count. For example, "Page {0} of {1}" with page 3 of 10 renders "Page 3
					// of 10". Literal braces in Text must be doubled or the format call throws.
					string text =  string.Format("<td nowrap>{0}</td>", Text);

					writer.WriteLine(text, curPage, pageCount);
				}
			}

			// The go-to and export controls are disabled both when the owner is disabled and when
			// the report has no pages.
			bool enabled = _owner.Enabled && (pageCount > 0);

			if (HasGotoPageButton)
			{
				string txt = RenderGotoPage(enabled);
				writer.Write(txt);
			}

			if (HasExportButton)
			{
				string txt = RenderExport(enabled);
				writer.Write(txt);
			}
			writer.Write("</table>");
			writer.RenderEndTag();
		}

		/// <summary>
		/// The images array is ordered normal, mouse over, disabled, as returned by GetImageUrls.
		/// The id is only written when one is given, because the Enter key handler of the go-to box
		/// finds its button by id.
		/// </summary>
		private string RenderNavigateButton(bool enabled, string[] images, string toolTip, string alt, string onClick, string id)
		{
			System.Text.StringBuilder img = new System.Text.StringBuilder();
			img.Append("<input type=\"image\" title=\"" + toolTip + "\" ");

			if (!string.IsNullOrEmpty(id))
			{
				img.Append("id=\"" + id + "\" ");
			}

			img.Append("alt=\"" + alt + "\" ");
			if (enabled) 
			{
				img.Append("src=\"" + images[0] + "\" ");
				img.Append("onmouseover=\"this.src='" + images[1] + "'\" ");
				img.Append("onmouseout=\"this.src='" + images[0] + "'\" ");
				// "return false" stops the image input from doing its default form submit, so only
				// the navigation script runs.
				img.Append("onclick=\"" + onClick + ";return false;\" ");
			}
			else 
			{
				// A disabled button shows only the disabled image and gets no mouse or click
				// handlers.
				img.Append("src=\"" + images[2] + "\" ");
				img.Append("disabled ");
			}
			// The 22px size applies only until the image loads. The onload handler then clears it
			// so the image shows at its natural size.
			img.Append("onload=\"this.style.width='';this.style.height='';\" ");
			img.Append("style=\"border-width:0px;height:22px;width:22px;\"");
			img.Append("/>");
			return img.ToString();
		}

		// returns images' urls: normal, mouse over, disabled
		private string[] GetImageUrls (int index) 
		{
			string button_url = String.Empty;
			string button_mo = String.Empty;
			string button_dis = String.Empty;
			switch (index)
			{
				case 0:
					button_url = Images.GotoFirstImageUrl;
					button_mo = MouseOverImages.GotoFirstImageUrl;
					button_dis = DisabledImages.GotoFirstImageUrl;
					break;
				case 1:
					button_url = Images.GotoPreviousImageUrl;
					button_mo = MouseOverImages.GotoPreviousImageUrl;
					button_dis = DisabledImages.GotoPreviousImageUrl;
					break;
				case 2:
					button_url = Images.GotoNextImageUrl;
					button_mo = MouseOverImages.GotoNextImageUrl;
					button_dis = DisabledImages.GotoNextImageUrl;
					break;
				case 3:
					button_url = Images.GotoLastImageUrl;
					button_mo = MouseOverImages.GotoLastImageUrl;
					button_dis = DisabledImages.GotoLastImageUrl;
					break;
				case 4:
					button_url = Images.GotoPageImageUrl;
					button_mo = MouseOverImages.GotoPageImageUrl;
					button_dis = DisabledImages.GotoPageImageUrl;
					break;
				case 5:
					button_url = Images.ExportImageUrl;
					button_mo = MouseOverImages.ExportImageUrl;
					button_dis = DisabledImages.ExportImageUrl;
					break;
			}

			// Index 0 to 5 selects the built-in resource name. For example, with no URLs set,
			// index 1 gives "C1.Web.C1WebReport.Client.prev.gif", "prev_over.gif" and "prevd.gif".
			// An index outside 0 to 5 throws here.
			string[] btns = new string[] {"first", "prev", "next", "last", "gotopage", "export"};
			string url = "C1.Web.C1WebReport.Client." + btns[index];

			// A URL set by the user is resolved relative to the owner control. An empty one falls
			// back to the embedded web resource.
			button_url = (button_url != string.Empty)
				? _owner.ResolveClientUrl(button_url)
				: _owner.Page.ClientScript.GetWebResourceUrl(_owner.GetType(), url + ".gif");

			button_mo = (button_mo != string.Empty)
				? _owner.ResolveClientUrl(button_mo)
				: _owner.Page.ClientScript.GetWebResourceUrl(_owner.GetType(), url + "_over.gif");

			button_dis = (button_dis != string.Empty)
				? _owner.ResolveClientUrl(button_dis)
				: _owner.Page.ClientScript.GetWebResourceUrl(_owner.GetType(), url + "d.gif");
			
			return new string[] {button_url, button_mo, button_dis};
		}

		// returns tool tip for navigation button
		private string GetToolTip(int index)
		{
			switch (index)
			{
				case 0: return ToolTips.GotoFirst;
				case 1: return ToolTips.GotoPrevious;
				case 2: return ToolTips.GotoNext;
				case 3: return ToolTips.GotoLast;
				case 4: return ToolTips.GotoPage;
				case 5: return ToolTips.Export;
				default: throw new Exception("Wrong index");
			}
		}

		// returns alt (alternative contents) for navigation button
		private string GetAltText (int nb_index)
		{
			switch (nb_index)
			{
				case 0: return "First";
				case 1: return "Previous";
				case 2: return "Next";
				case 3: return "Last";
				case 4: return "Go To";
				case 5: return "Export";
				default: throw new Exception("Wrong index");
			}
		}
		
		// builds script for local and remote postback
		private string GetNavigationScript(int index)
		{
			// The postback or callback argument for each of the four paging buttons is its button
			// text, so the server side must match these exact strings, spaces included.
			string[] text = new string[] {FastPreviousText, PreviousText, NextText, FastNextText};

			if (index < 4)
			{
				// With callbacks on, paging goes through the client callback with the paging
				// before and after hooks. Otherwise it does a full postback.
				return _owner.ActualEnableCallback
					? _owner.CallbackHelper.DoNotifyOptionsClientCallback("'" + text[index] + "'", "c1r_beforeCbPaging", "c1r_afterCbPaging")
					: _owner.Page.ClientScript.GetPostBackEventReference(_owner, text[index]);
			}
			if (index == 4) return GotoPageScript();
			if (index == 5) return GetExportScript();
			throw new Exception("Wrong index");
		}

		private string RenderGotoPage(bool enabled)
		{
			StringBuilder txt = new StringBuilder();
			txt.Append("<td><input type=\"text\" ");

			if (!string.IsNullOrEmpty(ToolTips.GotoPage))
			{
				txt.Append("title=\"" + ToolTips.GotoPage + "\" ");
			}

			txt.Append("id=\"" + GetGotoBoxId() + "\" ");

			if (!enabled) txt.Append("disabled ");

			txt.Append(@"style=""height:16px;width:40px;" + GetStyle() + "\" ");

			// Enter in the go-to box clicks the go-to button and cancels the key. Both event.which
			// and event.keyCode are checked because browsers differ in which one they set.
			txt.Append(@"onkeypress=""if ((event.which && event.which == 13) || (event.keyCode && event.keyCode == 13)) { document.getElementById('" + ButtonId() + "').click(); return false;}\"/></td>");

			txt.Append("<td>");

			txt.Append(RenderNavigateButton(enabled, GetImageUrls(4), GetToolTip(4), GetAltText(4), GetNavigationScript(4), ButtonId()));

			txt.Append("</td>");

			return txt.ToString();
		}

		private string GotoPageScript ()
		{
			// An empty go-to box aborts the script, so no request is made without a page number.
			string script = "if (!document.getElementById('" + GetGotoBoxId() + "').value) return false;";
			if (_owner.ActualEnableCallback)
			{
				script += _owner.CallbackHelper.DoNotifyOptionsClientCallback("'" + GotoCommand + "'+document.getElementById('" + GetGotoBoxId() + "').value", "c1r_beforeCbPaging", "c1r_afterCbPaging");
			}
			else 
			{
				script += _owner.Page.ClientScript.GetPostBackEventReference(_owner, GotoCommand);
				// GetPostBackEventReference quotes its argument, so the literal 'GOTO' is replaced
				// with an expression that appends the box value. For example, typing 5 sends
				// "GOTO5". This relies on the quoted command appearing exactly once in the
				// generated script.
				script = script.Replace("'" + GotoCommand + "'", "'" + GotoCommand + "'+document.getElementById('" + GetGotoBoxId() + "').value");
			}
			return script;
		}

		private string ButtonId()
		{
			return _owner.ClientID + "_gotoBtn";
		}
		
		internal string GetGotoBoxId()
		{
			return _owner.ClientID + "_gotoBox";
		}

		/// <summary>
		/// This builds only colour, font family, size and bold from Style, so the text box and
		/// select match the bar's text.
		/// </summary>
		private string GetStyle()
		{
			string style = string.Empty;
			if (!Style.ForeColor.IsEmpty) 
			{
				style += "color:" + ColorTranslator.ToHtml(Style.ForeColor) + ";";
			}
			if (Style.Font.Name != string.Empty) 
			{
				style += "font-family:" + Style.Font.Name + ";";
			}
			if (!Style.Font.Size.IsEmpty) 
			{
				style += "font-size:" + Style.Font.Size.ToString() + ";";
			}
			if (Style.Font.Bold) 
			{
				style += "font-weight: bold;";
			}
			return style;
		}

		private string RenderExport(bool enabled)
		{
			StringBuilder txt = new StringBuilder();
			txt.Append("<td><select title=\"Export\" ");
			txt.Append("id=\"" + GetExportBoxId() + "\" ");
			txt.Append(@"style=""height:22px;" + GetStyle() + "\" ");

			if (!enabled) txt.Append("disabled ");

			txt.Append(">");

			// The empty first option has the value "none", which GetExportScript treats as no
			// selection and returns without a request.
			txt.Append("<option value=\"none\"></option>");

			foreach (ExportFormatsEnum format in new ExportFormatsEnum[] { ExportFormatsEnum.PDF, ExportFormatsEnum.HTML, ExportFormatsEnum.XLS, ExportFormatsEnum.RTF})
			{
				// Only formats whose flag is set in ExportFormats are listed, always in the order
				// PDF, HTML, XLS, RTF. The option value is the lower-case name, so choosing PDF
				// sends "EXPORTpdf". DefaultExportFormat is preselected only if it equals a single
				// listed format.
				if ((ExportFormats & format) != ExportFormatsEnum.None)
					txt.AppendFormat("<option value=\"{0}\"{1}>{2}</option>", format.ToString().ToLower(), format == DefaultExportFormat ? " selected=\"selected\"" : string.Empty, format.ToString().ToUpper());
			}

			txt.Append("</select></td>");

			txt.Append("<td>");

			txt.Append(RenderNavigateButton(enabled, GetImageUrls(5), GetToolTip(5), GetAltText(5), GetNavigationScript(5), ExportButtonId()));

			txt.Append("</td>");
			return txt.ToString();
		}

		private string ExportButtonId()
		{
			return _owner.ClientID + "_exportBtn";
		}

		internal string GetExportBoxId()
		{
			return _owner.ClientID + "_exportBox";
		}

		internal string GetExportScript()
		{
			string script = "if (document.getElementById('" + GetExportBoxId() + "').value == 'none') return false;";
			if (_owner.ActualEnableCallback)
			{
				script += _owner.CallbackHelper.DoNotifyOptionsClientCallback("'" + ExportCommand + "'+document.getElementById('" + GetExportBoxId() + "').value", "c1r_beforeCbExport", "c1r_afterCbExport");
			}
			else 
			{
				script += _owner.Page.ClientScript.GetPostBackEventReference(_owner, ExportCommand);
				// The quoted 'EXPORT' argument is replaced with an expression that appends the
				// selected value, as in GotoPageScript.
				script = script.Replace("'" + ExportCommand + "'", "'" + ExportCommand + "'+document.getElementById('" + GetExportBoxId() + "').value");
			}
			return script;
		}

		#endregion

		#region ** IStateManager

		/// <summary>
		/// Gets data from <see cref="StateBag"/> that is stored in the viewstate.
		/// </summary>
		/// <returns>The <see cref="StateBag"/> that contains the control's view state.</returns>
		protected StateBag ViewState
		{
			get
			{
				// The bag tracks from creation, so every value set on it is saved in view state.
				if (_viewState == null)
				{
					_viewState = new StateBag();
					((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return IsTrackingViewState;
			}
		}

		void IStateManager.LoadViewState(object state)
		{
			LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			TrackViewState();
		}
		#endregion
		#region ** object model

		/// <summary>
		/// Gets a value indicating whether the control is tracking its view state changes.
		/// </summary>
		/// <returns>true if the server control is saving changes to its view state; otherwise, false.</returns>
		protected bool IsTrackingViewState
		{
			get
			{
				return _marked;
			}
		}

		/// <summary>
		/// Loads the previously saved data.
		/// </summary>
		/// <param name="state"></param>
		protected virtual void LoadViewState(object state)
		{
			if (state != null)
			{
				// Each slot is optional and the array may be shorter than five. The slot order
				// must match SaveViewState: own bag, images, mouse-over images, disabled images,
				// tooltips.
				object[] states = (object[])state;
				int count = states.Length;
				if (count > 0 && states[0] != null)
					((IStateManager)ViewState).LoadViewState(states[0]);
				if (count > 1 && states[1] != null)
					((IStateManager)Images).LoadViewState(states[1]);
				if (count > 2 && states[2] != null)
					((IStateManager)MouseOverImages).LoadViewState(states[2]);
				if (count > 3 && states[3] != null)
					((IStateManager)DisabledImages).LoadViewState(states[3]);
				if (count > 4 && states[4] != null)
					((IStateManager)ToolTips).LoadViewState(states[4]);
			}
		}

		/// <summary>
		/// Saves any state that was modified after the <see cref="LoadViewState"></see> method was called.
		/// </summary>
		/// <returns></returns>
		protected virtual object SaveViewState()
		{
			// Only slots 0 to 4 are filled. The remaining slots stay null, and LoadViewState
			// ignores them.
			Object[] states = new Object[10];

			// Child objects that were never created are left null instead of being built just to
			// save empty state.
			if (_viewState != null)
				states[0] = ((IStateManager)_viewState).SaveViewState();
			if (_images != null)
				states[1] = ((IStateManager)_images).SaveViewState();
			if (_imagesMouseOver != null)
				states[2] = ((IStateManager)_imagesMouseOver).SaveViewState();
			if (_imagesDisabled != null)
				states[3] = ((IStateManager)_imagesDisabled).SaveViewState();
			if (_toolTips != null)
				states[4] = ((IStateManager)_toolTips).SaveViewState();

			return states;
		}

		/// <summary>
		/// Causes the control to track changes to its view state so they can be stored in the object's <see cref="StateBag"/> object.
		/// </summary>
		protected virtual void TrackViewState()
		{
			// _marked is set first so that child collections created later through their getters
			// start tracking too.
			_marked = true;
			if (_viewState != null)
				((IStateManager)_viewState).TrackViewState();
			if (_images != null) 
				((IStateManager)_images).TrackViewState();
			if (_imagesMouseOver != null) 
				((IStateManager)_imagesMouseOver).TrackViewState();
			if (_imagesDisabled != null) 
				((IStateManager)_imagesDisabled).TrackViewState();
			if (_toolTips != null) 
				((IStateManager)_toolTips).TrackViewState();
		}

		#endregion

		#region ** public methods

		/// <summary>
		/// Returns the client event for built-in client callback pagination or export. It uses the 
		/// argument provided to GetPostBackEventReference inside of the AJAX callback.
		/// </summary>
		/// <param name="control">The client side control.</param>
		/// <param name="argument">A String parameter that represents an optional event argument 
		/// to be passed to the event handler.
		/// </param>
		/// <returns></returns>
		public string GetNavigationBarEventReference(Control control, string argument)
		{
			if (_owner.ActualEnableCallback)
			{
				// Any argument beginning with EXPORT uses the export callback hooks, and every
				// other argument uses the paging hooks.
				if (!argument.StartsWith(ExportCommand))
				{
					return _owner.CallbackHelper.DoNotifyOptionsClientCallback("'" + argument + "'", "c1r_beforeCbPaging", "c1r_afterCbPaging");
				}
				else
				{
					return _owner.CallbackHelper.DoNotifyOptionsClientCallback("'" + argument + "'", "c1r_beforeCbExport", "c1r_afterCbExport");
				}
			}
			else 
			{
				return _owner.Page.ClientScript.GetPostBackEventReference(_owner, argument);
			}
		}

		#endregion

		#region IC1Preloadable Members

		bool IC1ImagesPreloader.PreloadImages
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The enumerator is created once and reused, so the URLs are those at the first request.
		/// Reset recomputes them.
		/// </summary>
		IEnumerator IC1ImagesPreloader.GetImageEnumerator()
		{
			if (_enumerator == null)
			{
				_enumerator = new ItemEnumerator(this);
			}
			return _enumerator;
		}

		/// <summary>
		/// This yields the mouse-over image URL of each of the six buttons, in button order, for
		/// preloading. Those images are otherwise fetched only on hover.
		/// </summary>
		internal class ItemEnumerator : IEnumerator
		{
			private readonly NavigationBar _bar;

			private System.Collections.ArrayList _imagesUrl = new System.Collections.ArrayList();
			private int position = -1;

			internal ItemEnumerator(NavigationBar bar)
			{
				_bar = bar;
				Reset();
			}

			private void Reset()
			{
				_imagesUrl.Clear();
				position = -1;

				GetImages(_bar);
			}

			private void GetImages(NavigationBar bar)
			{
				for (int i = 0; i < 6; i++)
				{
					string[] imagesUrl = bar.GetImageUrls(i);
					_imagesUrl.Add(imagesUrl[1]);
				}
			}

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get
				{
					// Current is null before the first MoveNext and after the end, instead of
					// throwing.
					if (position < 0 || position >= _imagesUrl.Count)
					{
						return null;
					}
					return _imagesUrl[position];
				}
			}

			bool IEnumerator.MoveNext()
			{
				// This advances until the last of the six URLs and then keeps returning false.
				if (position < (_imagesUrl.Count - 1))
				{
					position++;
					return true;
				}
				else
				{
					return false;
				}
			}

			void IEnumerator.Reset()
			{
				Reset();
			}

			#endregion
		}
		#endregion
	}

	/// <summary>
	/// The NavigationBarImages used for built-in navigation bar.
	/// </summary>
	[
		TypeConverter(typeof(StyleConverter)), // use Style properties editor
		ToolboxItem(false),
		AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal),
		AspNetHostingPermission(SecurityAction.LinkDemand, Level=AspNetHostingPermissionLevel.Minimal)
	]
	public class NavigationBarImages: Component, IStateManager
	{
		#region ** fields

		private StateBag _viewState;
		private bool _ownerTracking;
		private bool _marked;

		#endregion

		#region ** ctor

		/// <summary>
		/// A collection created without an outside bag owns its state, so it loads, saves and
		/// tracks its own bag.
		/// </summary>
		internal NavigationBarImages() : this (null)
		{
			_ownerTracking = true;
		}

		/// <summary>
		/// When a bag is passed in, _ownerTracking stays false and load, save and track leave that
		/// bag to its owner.
		/// </summary>
		internal NavigationBarImages(StateBag viewState)
		{
			_viewState = viewState;
			_marked = false;
		}
		#endregion

		#region ** object model

		/// <summary>
		/// Gets or sets the URL of the image contained in the Goto First button.
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		NotifyParentProperty(true),
		C1Description("NB.GotoFirstImageUrl", "Gets or sets the URL of the image contained in the Goto First button.")
		]
		public string GotoFirstImageUrl
		{
			get
			{
				object image = ViewState["GotoFirstImageUrl"];
				if (image == null) return String.Empty;
				return (string)image;
			}

			set
			{
				ViewState["GotoFirstImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the URL of the image contained in the Goto Previous button.
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		NotifyParentProperty(true),
		C1Description("NB.GotoPreviousImageUrl", "Gets or sets the URL of the image contained in the Goto Previous button.")
		]
		public string GotoPreviousImageUrl
		{
			get
			{
				object image = ViewState["GotoPreviousImageUrl"];
				if (image == null) return String.Empty;
				return (string)image;
			}

			set
			{
				ViewState["GotoPreviousImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the URL of the image contained in the Goto Next button.
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		NotifyParentProperty(true),
		C1Description("NB.GotoNextImageUrl", "Gets or sets the URL of the image contained in the Goto Next button.")
		]
		public string GotoNextImageUrl
		{
			get
			{
				object image = ViewState["GotoNextImageUrl"];
				if (image == null) return String.Empty;
				return (string)image;
			}

			set
			{
				ViewState["GotoNextImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the URL of the image contained in the Goto Last button.
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		NotifyParentProperty(true),
		C1Description("NB.GotoLastImageUrl", "Gets or sets the URL of the image contained in the Goto Last button.")
		]
		public string GotoLastImageUrl
		{
			get
			{
				object image = ViewState["GotoLastImageUrl"];
				if (image == null) return String.Empty;
				return (string)image;
			}

			set
			{
				ViewState["GotoLastImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the URL of the image contained in the Goto Page button.
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		NotifyParentProperty(true),
		C1Description("NB.GotoPageImageUrl", "Gets or sets the URL of the image contained in the Goto Page button.")
		]
		public string GotoPageImageUrl
		{
			get
			{
				object image = ViewState["GotoPageImageUrl"];
				if (image == null) return String.Empty;
				return (string)image;
			}

			set
			{
				ViewState["GotoPageImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the URL of the image contained in the Export button.
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		NotifyParentProperty(true),
		C1Description("NB.ExportImageUrl", "Gets or sets the URL of the image contained in the Export button.")
		]
		public string ExportImageUrl
		{
			get
			{
				object image = ViewState["ExportImageUrl"];
				if (image == null) return String.Empty;
				return (string)image;
			}

			set
			{
				ViewState["ExportImageUrl"] = value;
			}
		}
		#endregion

		#region ** implementation

		/// <summary>
		/// Resets the state of the <see cref="NavigationBarImages"/> to the default state.
		/// </summary>
		public virtual void Reset()
		{
			// Nothing is reset when no bag exists yet, so calling Reset never creates an empty
			// bag.
			if (_viewState != null)
			{
				if (HasViewStateKey("GotoFirstImageUrl")) ViewState.Remove("GotoFirstImageUrl");
				if (HasViewStateKey("GotoPreviousImageUrl")) ViewState.Remove("GotoPreviousImageUrl");
				if (HasViewStateKey("GotoNextImageUrl")) ViewState.Remove("GotoNextImageUrl");
				if (HasViewStateKey("GotoLastImageUrl")) ViewState.Remove("GotoLastImageUrl");
				if (HasViewStateKey("GotoPageImageUrl")) ViewState.Remove("GotoPageImageUrl");
				if (HasViewStateKey("ExportImageUrl")) ViewState.Remove("ExportImageUrl");
			}
		}

		internal bool HasViewStateKey (string propName)
		{
			return ViewState[propName] != null;
		}

		internal void MarkViewStateDirty()
		{
			ViewState.SetDirty(true);
		}
		#endregion

		#region ** IStateManager

		void IStateManager.LoadViewState(object state)
		{
			LoadState(state);
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			TrackViewState();
		}
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return IsTrackingViewState;
			}
		}

		internal void LoadState(object state)
		{
			// State is loaded only into a bag this collection owns.
			if (state != null && _ownerTracking)
				((IStateManager)ViewState).LoadViewState(state);
		}

		internal virtual object SaveViewState()
		{
			// When the bag belongs to another owner, null is saved so its values are not stored
			// twice.
			return _ownerTracking ? ((IStateManager)ViewState).SaveViewState() : null;
		}

		internal virtual void TrackViewState()
		{
			if (_ownerTracking) 
				((IStateManager)ViewState).TrackViewState();
			_marked = true;
		}

		internal bool IsTrackingViewState
		{
			get
			{
				return _marked;
			}
		}
		#endregion

		#region  ** ViewState

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					// A bag created lazily starts tracking if tracking was already switched on, so
					// values set later are still saved.
					_viewState = new StateBag(false);
					if (IsTrackingViewState)
						((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}
		#endregion
	}
}
