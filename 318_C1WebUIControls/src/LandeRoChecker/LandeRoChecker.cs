/*
 * Renders a div that hosts a popup window holding the spell-check dialog and answers client
 * callbacks by spell-checking text. OnInit registers page script that defines three functions
 * named after ClientID: one starts a callback, and two hand the result or the error to the client
 * object found with $find. ASP.NET then calls RaiseCallbackEvent, which stores the request in
 * _fParams, and after it GetCallbackResult, which reads _fParams. That method decodes the text,
 * and DoSpellCheck resolves the dictionary path, runs the lazily created checker component and
 * returns a JSON array string. Rendering registers this control with the script manager as a
 * script control with its own descriptor and client script.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using C1.Web.UI;
using C1.Web.UI.Controls;
using C1.Web.UI.Localization;
using C1.Web.UI.Controls.C1Window;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Utils;
using C1.Win.LandeRoChecker;
using LandeRoCheckerComponent = C1.Win.LandeRoChecker.LandeRoChecker;

namespace C1.Web.UI.Controls.LandeRoChecker
{
	/// <summary>
	/// LandeRoChecker server control
	/// </summary>
	internal class LandeRoChecker : C1ThemeableControl, INamingContainer, ICallbackEventHandler
	{
		#region Fileds

		/// <summary>
		/// Created with this control as both arguments; Render uses it to write the JSON data field
		/// outside design mode.
		/// </summary>
		private JsonSerializableHelper _JsonSerializableImpl;

		// The Dialog
		private C1Window.C1Window _C1WebDialog;
		// The SpellChecker Component
		private LandeRoCheckerComponent _LandeRoChecker;
		// The SpellChecker Theme
		private LandeRoCheckerTheme _Theme;

		/// <summary>
		/// Let the callback function know whether to render visualstyle for dialog or not
		/// </summary>
		private bool _dialogUseEmbeddedVisualStyles = true;

		#endregion

		#region Constructors

		public LandeRoChecker()
			:base()
		{
			_JsonSerializableImpl = new JsonSerializableHelper(this, this);
		}

		/// <summary>
		/// The flag is copied to the dialog's UseEmbeddedVisualStyles in CreateChildControls; the
		/// default constructor leaves it true.
		/// </summary>
		internal LandeRoChecker(bool dialogUseEmbeddedVisualStyles)
			: this()
		{
			_dialogUseEmbeddedVisualStyles = dialogUseEmbeddedVisualStyles;
		}

		#endregion

		#region Base override properties


		/// <summary>
		/// Gets or sets the width of the Web server control.
		/// </summary>
		/// <value><see cref="Unit"/> that represents the width of the control.</value>
		[DefaultValue(typeof(Unit), "515px")]
        public Unit Width
		{
			get
			{
				// Check whether width attribute has been specified. If not, return the default width
				Unit width = base.Width;
				// An unset width reads as 515px, matching DefaultValue, while the stored base
				// value stays empty until a width is assigned.
				if (width.IsEmpty)
					return Unit.Parse("515px");
				else
					return width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the Web server control.
		/// </summary>
		/// <value><see cref="Unit"/> that represents the height of the control.</value>
		[DefaultValue(typeof(Unit), "280px")]
        public Unit Height
		{
			get
			{
				// Check whether height attribute has been specified. If not, return the default height
				Unit height = base.Height;
				// An unset height reads as 280px, matching DefaultValue.
				if (height.IsEmpty)
					return Unit.Parse("280px");
				else
					return height;
			}
			set
			{
				base.Height = value;
			}
        }
        #endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the dictionary path.
		/// </summary>
		/// <value>A <see cref="String"/> that determines the dictionary paths.</value>
		
		[DefaultValue("")]
		[Description("SpellChecker dictionary path.")]
		[Category("Data")]
		public virtual string DictionaryPath
		{
			get
			{
				// Unset reads as an empty string. A value starting with "~/" is later mapped to
				// the site root by ResolvePhisicalPathToFile.
				object o = ViewState["DictionaryPath"];

				if (o != null)
				{
					return (string)ViewState["DictionaryPath"];
				}
				return string.Empty;
			}
			set
			{
				ViewState["DictionaryPath"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the client id of the text control used by the LandeRoChecker control on the client.
		/// </summary>
		/// <value>A <see cref="String"/> that determines the client id of the text control used by the LandeRoChecker control on the client.</value>
		[DefaultValue("")]
		[Description("Id of the Text control for spell check.")]
		[Category("Data")]
		public virtual string TextControlClientId
		{
			get
			{
				object o = ViewState["TextControlClientId"];

				if (o != null)
				{
					return (string)ViewState["TextControlClientId"];
				}
				return "";
			}
			set
			{
				ViewState["TextControlClientId"] = value;
			}
		}



		[Description("C1WebSpellChecker Theme.")]
		[Themeable(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		internal LandeRoCheckerTheme Theme
		{
			get
			{
				// Created on first read; if view state is already being tracked, the new theme
				// starts tracking too so later changes are saved.
				if (_Theme == null)
				{
					_Theme = new LandeRoCheckerTheme();

					if (IsTrackingViewState)
						((IStateManager)_Theme).TrackViewState();
				}
				return _Theme;
			}
		}

		#endregion

		#region Public overridable properties

		/// <summary>
		/// Gets or sets the name of the visual style to apply to the control.
		/// </summary>
		[DefaultValue("ArcticFox")]
		[Bindable(true)]
		[Category("Appearance")]
		[Description("The visual style name used by the control.")]
		[Layout(LayoutType.Appearance)]
		[Json(true)]
		public override string VisualStyle
		{
			get
			{
				return base.VisualStyle;
			}
			set
			{
				base.VisualStyle = value;
			}
		}

		public override string[] EmbeddedVisualStyles
		{
			get
			{
                // Only ArcticFox is embedded, the same as the VisualStyle default.
                return new string[] { "ArcticFox" };
		    }
		}

		#endregion
		
		#region Base override methods

		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}

        protected override void CreateChildControls()
		{
			// Clearing first means a rebuild never leaves two dialogs in Controls.
			Controls.Clear();

			// Create 'Window' widget to serve as 'SpellChecker Dialog'
			_C1WebDialog = new C1.Web.UI.Controls.C1Window.C1Window("ttZzKzJ5mwNr/IihpBl2pA==");
			_C1WebDialog.ID = "SpellCheckerDialog";
			// The dialog takes its visual style and style path from this control.
			_C1WebDialog.VisualStyle = VisualStyle;
			_C1WebDialog.VisualStylePath = VisualStylePath;
			_C1WebDialog.UseEmbeddedVisualStyles = _dialogUseEmbeddedVisualStyles;
			_C1WebDialog.StatusVisible = false;
			_C1WebDialog.StartPosition = C1WindowPosition.Page;
			_C1WebDialog.VerticalAlign = VerticalPosition.Middle;
			_C1WebDialog.HorizontalAlign = HorizontalPosition.Center;
			_C1WebDialog.Text = C1Localizer.GetString("LandeRoChecker.Text");
			_C1WebDialog.CaptionButtons.MinimizeButton.Visible = false;
			_C1WebDialog.CaptionButtons.MaximizeButton.Visible = false;
			// The canvas gives its fields and buttons ids prefixed with this control's ClientID.
			_C1WebDialog.ContentTemplate = new LandeRoCheckerCanvas(this);
			Controls.Add(_C1WebDialog);

			// Child view state is discarded; the dialog's settings are set again by this method on
			// each build.
			ClearChildViewState();
		}
		
		#endregion

		#region Private/Internal methods

		internal string DoSpellCheck(string sTextToCheck)
		{
            // Returns one of three JSON shapes: a single "error" entry with the exception message,
            // a single "no_spell_errors" entry, or one "word_error" entry per misspelling.
            string dict = ResolvePhisicalPathToFile(DictionaryPath);

			CharRangeList myErrorList = null;

			try
			{
                // A dictionary file that does not exist is replaced by an empty file name before
                // it reaches the component.
                if (!System.IO.File.Exists(dict))
                {
                    dict = string.Empty; 
                }
                SpellChecker.MainDictionary.FileName = dict;
				myErrorList = SpellChecker.CheckText(sTextToCheck);
			}
			catch (Exception ex)
			{
				return "[{\"type_name\":\"error\",\"message\":\"" + ex.Message + "\"}]";
			}

			if (myErrorList.Count == 0)
			{
				return "[{\"type_name\":\"no_spell_errors\"}]";
			}

			string dataStr = "[";

			for (int i = 0; i < myErrorList.Count; i++)
			{
				// bool.ToString gives "True" or "False", so it is lower-cased below to emit the
				// JSON literals true and false.
				bool bDuplicate = myErrorList[i].Duplicate;
				int start = myErrorList[i].Start;
				int end = myErrorList[i].End;
				int length = myErrorList[i].Length;
				string text = myErrorList[i].Text;

				// Suggestions are fetched separately for each error, including repeated words.
				string[] suggestions = SpellChecker.GetSuggestions(text);

				string suggestionsStr = "[";

				for (int j = 0; j < suggestions.Length; j++)
				{
					// A comma goes before every item except the first, e.g. suggestions "the" and
					// "ten" give ["the","ten"].
					if (j > 0)
						suggestionsStr += ",";

					// Suggestions and the error text pass through UTFSupport.EncodeString before
					// being quoted.
					suggestionsStr += "\"" + C1.Web.UI.Utils.UTFSupport.EncodeString(suggestions[j]) + "\"";
				}

				suggestionsStr += "]";

				string errorInfoStr = "{\"type_name\":\"word_error\","
					+ "\"duplicate\":" + bDuplicate.ToString().ToLower() + ","
					+ "\"start\":" + start.ToString() + ","
					+ "\"end\":" + end.ToString() + ","
					+ "\"length\":" + length.ToString() + ","
					+ "\"text\":\"" + C1.Web.UI.Utils.UTFSupport.EncodeString(text) + "\","
					+ "\"suggestions\":" + suggestionsStr + "}";

				if (i > 0)
					dataStr += ",";
				dataStr += errorInfoStr;
			}

			dataStr += "]";

			return dataStr;
		}
	

		#endregion

		#region Properties

		/// <summary>
		/// Backs LandeRoChecker
		/// </summary>
		private LandeRoCheckerComponent SpellChecker
		{
			get
			{
				// One checker component is created per control instance and reused by later
				// checks.
				if (_LandeRoChecker == null)
					_LandeRoChecker = new LandeRoCheckerComponent();

				return _LandeRoChecker;
			}
		}

		#endregion

		#region Rendering

		protected override void OnPreRender(EventArgs e)
		{
            base.OnPreRender(e);
			// The runtime visual style is skipped in design mode, but the script control is
			// registered in both modes.
			if (!IsDesignMode)
			{
				ThemeHelper.RegisterRunTimeVisualStyle();
			}

            CurrentScriptManager.RegisterScriptControl(this);
		}

		protected string FindScriptObject
		{
			get
			{
				// For a ClientID of "Chk" this yields "$find('Chk')", the client object that
				// receives callback results.
				return "$find('" + this.ClientID + "')";
			}		
		}

		private string GetCallbackFunction(string Params, string ClientID)
		{
			// Params is the client-side expression sent as the callback argument, with null
			// treated as "". The result goes to <ClientID>_ClientCallBack, errors go to
			// <ClientID>_ClientErrorCallBack, and the final true makes the call asynchronous.
			string sCallbackFunction = Page.ClientScript.GetCallbackEventReference(this, Params == null ? "" : Params, this.ClientID + "_ClientCallBack", null, this.ClientID + "_ClientErrorCallBack", true);

			return sCallbackFunction;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Create script to define callback functions
			StringBuilder sb = new StringBuilder();

			// For ClientID "Chk" this defines Chk_DoCallback(paramStr), Chk_ClientCallBack and
			// Chk_ClientErrorCallBack. The last two forward to onCallbackComplete and
			// onCallbackError on the client object.
			sb.AppendLine("");
			sb.AppendLine("function " + this.ClientID + "_DoCallback(paramStr)");
			sb.AppendLine("{");
			sb.AppendLine(" " + GetCallbackFunction("paramStr", this.ClientID));
			sb.AppendLine("};");
			sb.AppendLine("function " + this.ClientID + "_ClientCallBack(returnValue, context)");
			sb.AppendLine("{");
			sb.AppendLine("  " + this.FindScriptObject + ".onCallbackComplete(returnValue, context);");
			sb.AppendLine("};");
			sb.AppendLine("function " + this.ClientID + "_ClientErrorCallBack(arg)");
			sb.AppendLine("{");
			sb.AppendLine("  " + this.FindScriptObject + ".onCallbackError(arg);");
			sb.AppendLine("};");

			// The key includes ClientID, so each instance on a page registers its own set of
			// functions.
			Page.ClientScript.RegisterStartupScript(this.GetType(), this.ClientID + "CallBack", sb.ToString(), true);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// The dialog must exist before base.Render writes the children.
			EnsureChildControls();
			
			base.Render(writer);
			
			if (!IsDesignMode)
			{
				_JsonSerializableImpl.RenderJsonDataField(writer);
				CurrentScriptManager.RegisterScriptDescriptors(this);
            }
        }

		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);
			ThemeHelper.RenderDesignTimeVisualStyle(writer);
		}

		#endregion

		#region Script

		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();
			// Binds the client type to the element whose id is this control's ClientID.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.LandeRoChecker.LandeRoChecker", this.ClientID);

			descriptors.Add(descriptor);

			return descriptors;
		}

		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> references = base.GetScriptReferences();
			// The client script comes from an embedded resource; NotifyScriptLoaded is set to
			// true.
			ScriptReference c1widgetpluginreference = new ScriptReference("C1.Web.UI.Controls.LandeRoChecker.Resources.LandeRoCheckerClient.js", "C1.Web.UI.Controls.3");
			c1widgetpluginreference.NotifyScriptLoaded = true;
			references.Add(c1widgetpluginreference);

            return references;
		}

		#endregion

		#region Private Methods

		internal string GetPhisicalRootPathOfSite()
		{
			string path = "";
			// At design time the path comes from the active document through Site; at run time it
			// comes from mapping "~/".
			if (this.DesignMode)
			{
				path = Common.GetActiveDocumentPath(this.Site);
			}
			else
			{
				path = this.Context.Server.MapPath("~/");
			}
			return path;
		}

		internal string ResolvePhisicalPathToFile(string aFile)
		{
			String destFile = aFile;
			// Only paths starting with "~/" change. Substring(1) keeps the slash, so
			// "~/dict/en.dct" becomes the root path followed by "/dict/en.dct". Any other path is
			// returned unchanged.
			if (destFile.IndexOf("~/") == 0)
			{
				destFile = GetPhisicalRootPathOfSite() + destFile.Substring(1);
			}
			return destFile;
		}

		#endregion Private Methods

		#region Callback

		internal static string DEFAULT_DICTIONARY_RESOURCE_PATH = "C1.Web.UI.Controls.LandeRoChecker.Resources.LandeRo_en-US.dct";
		internal static string ASSEMBLY_NAME = "C1.Web.UI.Controls.2";
		internal static string ASSEMBLY_RESOURCES = "C1.Web.UI.Controls.LandeRoChecker.Resources.";

        /// <summary>
        /// Holds the latest callback argument between RaiseCallbackEvent and GetCallbackResult.
        /// </summary>
        private string _fParams = "";

		/// <summary>
		/// Exposes the spell checker funnality on the client side
		/// </summary>
		/// <returns></returns>
		public string GetCallbackResult()
		{
			// "CheckText|" is 10 characters, so "CheckText|abc" leaves "abc" to decode.
			if (_fParams.StartsWith("CheckText|"))
			{
				string br = _fParams.Substring(10, _fParams.Length - 10);
				string sTextToCheck = C1.Web.UI.Utils.UTFSupport.DecodeString(br);
				//add more spaces for replacing &nbsp;
				sTextToCheck = sTextToCheck.Replace("&nbsp;", "      ");
				string checkresult = DoSpellCheck(sTextToCheck);
				return checkresult;
			}
			// Any request without the CheckText prefix gets a single "wrong request" error entry.
			return "[{\"type_name\":\"error\",\"message\":\"wrong request\"}]";
		}

		public void RaiseCallbackEvent(string eventArgument)
		{
			// ASP.NET calls this before GetCallbackResult in the same request.
			_fParams = eventArgument;
		}

		#endregion
	}
}
