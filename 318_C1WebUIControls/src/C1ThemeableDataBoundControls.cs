// The themed data-bound control bases of the controls stand in no part; written here from their callers, as
// C1ThemeableControl (570_C1WebUI) is for the plain controls: the same visual style settings, theme helper and
// script control, over ASP.NET's DataBoundControl (accordion, combo box, tab strip), CompositeDataBoundControl
// (the grid view) and HierarchicalDataBoundControl (the toolbar); the first is a state manager, as the tab strip
// takes it.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Utils;

namespace C1.Web.UI.Controls
{
	/// <summary>
	/// A data-bound control that carries a visual style and runs as a script control.
	/// </summary>
	public abstract class C1ThemeableDataBoundControl : DataBoundControl, IC1ThemeSupport, IScriptControl, IStateManager
	{
		// the tab strip starts tracking its view state through this interface before it binds
		bool IStateManager.IsTrackingViewState { get { return IsTrackingViewState; } }
		void IStateManager.LoadViewState(object state) { LoadViewState(state); }
		object IStateManager.SaveViewState() { return SaveViewState(); }
		void IStateManager.TrackViewState() { TrackViewState(); }

		private C1ThemeHelper _themeHelper;

		/// <summary>Name of the visual style.</summary>
		public virtual string VisualStyle
		{
			get { return (string)ViewState["VisualStyle"] ?? ""; }
			set { ViewState["VisualStyle"] = value; OnVisualStyleChanged(); }
		}

		/// <summary>Whether the visual style is taken from the styles embedded in the assembly.</summary>
		public virtual bool UseEmbeddedVisualStyles
		{
			get { object o = ViewState["UseEmbeddedVisualStyles"]; return o == null || (bool)o; }
			set { ViewState["UseEmbeddedVisualStyles"] = value; }
		}

		/// <summary>Path of the visual styles that are not embedded.</summary>
		public virtual string VisualStylePath
		{
			get { return (string)ViewState["VisualStylePath"] ?? ""; }
			set { ViewState["VisualStylePath"] = value; }
		}

		/// <summary>The visual styles embedded in the assembly for this control.</summary>
		public virtual string[] EmbeddedVisualStyles { get { return new string[0]; } }

		/// <summary>The name of a visual style's style sheet.</summary>
		public virtual string StyleSheetFileName { get { return "styles.css"; } }

		/// <summary>The control's name in the visual style folders and resource names.</summary>
		public virtual string ControlName { get { return C1ThemeHelper.GetControlName(this); } }

		/// <summary>Format of an embedded style's resource name: {0} control name, {1} style, {2} file.</summary>
		public virtual string ResourceNameFormatInternal { get { return "C1.Web.UI.Controls.{0}.VisualStyles.{1}.{2}"; } }

		/// <summary>Registers the control's own style sheets at run time, before or after the visual style.</summary>
		public virtual void RegisterRunTimeStyleSheets(bool beforeVisualStyle) { }

		/// <summary>Renders the control's own style sheets on the design surface, before or after the visual style.</summary>
		public virtual void RenderDesignTimeStyleSheets(HtmlTextWriter writer, bool beforeVisualStyle) { }

		/// <summary>Called when the visual style changes.</summary>
		public virtual void OnVisualStyleChanged() { }

		/// <summary>The helper that registers and renders the visual style.</summary>
		protected internal C1ThemeHelper ThemeHelper
		{
			get { return _themeHelper ?? (_themeHelper = new C1ThemeHelper(this)); }
		}

		/// <summary>True when the control is rendered without a request (the design surface).</summary>
		public bool IsDesignMode { get { return Common.IsDesignMode; } }

		/// <summary>The page's ScriptManager.</summary>
		protected ScriptManager CurrentScriptManager { get { return ScriptManager.GetCurrent(Page); } }

		/// <summary>The client component and properties of the control; derived controls add theirs.</summary>
		protected virtual List<ScriptDescriptor> GetScriptDescriptors() { return new List<ScriptDescriptor>(); }

		/// <summary>The client scripts of the control; derived controls add theirs.</summary>
		protected virtual List<ScriptReference> GetScriptReferences() { return new List<ScriptReference>(); }

		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors() { return GetScriptDescriptors(); }

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences() { return GetScriptReferences(); }
	}

	/// <summary>
	/// A composite data-bound control that carries a visual style and runs as a script control.
	/// </summary>
	public abstract class C1ThemeableCompositeDataBoundControl : CompositeDataBoundControl, IC1ThemeSupport, IScriptControl
	{
		private C1ThemeHelper _themeHelper;

		/// <summary>Name of the visual style.</summary>
		public virtual string VisualStyle
		{
			get { return (string)ViewState["VisualStyle"] ?? ""; }
			set { ViewState["VisualStyle"] = value; OnVisualStyleChanged(); }
		}

		/// <summary>Whether the visual style is taken from the styles embedded in the assembly.</summary>
		public virtual bool UseEmbeddedVisualStyles
		{
			get { object o = ViewState["UseEmbeddedVisualStyles"]; return o == null || (bool)o; }
			set { ViewState["UseEmbeddedVisualStyles"] = value; }
		}

		/// <summary>Path of the visual styles that are not embedded.</summary>
		public virtual string VisualStylePath
		{
			get { return (string)ViewState["VisualStylePath"] ?? ""; }
			set { ViewState["VisualStylePath"] = value; }
		}

		/// <summary>The visual styles embedded in the assembly for this control.</summary>
		public virtual string[] EmbeddedVisualStyles { get { return new string[0]; } }

		/// <summary>The name of a visual style's style sheet.</summary>
		public virtual string StyleSheetFileName { get { return "styles.css"; } }

		/// <summary>The control's name in the visual style folders and resource names.</summary>
		public virtual string ControlName { get { return C1ThemeHelper.GetControlName(this); } }

		/// <summary>Format of an embedded style's resource name: {0} control name, {1} style, {2} file.</summary>
		public virtual string ResourceNameFormatInternal { get { return "C1.Web.UI.Controls.{0}.VisualStyles.{1}.{2}"; } }

		/// <summary>Registers the control's own style sheets at run time, before or after the visual style.</summary>
		public virtual void RegisterRunTimeStyleSheets(bool beforeVisualStyle) { }

		/// <summary>Renders the control's own style sheets on the design surface, before or after the visual style.</summary>
		public virtual void RenderDesignTimeStyleSheets(HtmlTextWriter writer, bool beforeVisualStyle) { }

		/// <summary>Called when the visual style changes.</summary>
		public virtual void OnVisualStyleChanged() { }

		/// <summary>The helper that registers and renders the visual style.</summary>
		protected internal C1ThemeHelper ThemeHelper
		{
			get { return _themeHelper ?? (_themeHelper = new C1ThemeHelper(this)); }
		}

		/// <summary>True when the control is rendered without a request (the design surface).</summary>
		public bool IsDesignMode { get { return Common.IsDesignMode; } }

		/// <summary>The page's ScriptManager.</summary>
		protected ScriptManager CurrentScriptManager { get { return ScriptManager.GetCurrent(Page); } }

		/// <summary>The client component and properties of the control; derived controls add theirs.</summary>
		protected virtual List<ScriptDescriptor> GetScriptDescriptors() { return new List<ScriptDescriptor>(); }

		/// <summary>The client scripts of the control; derived controls add theirs.</summary>
		protected virtual List<ScriptReference> GetScriptReferences() { return new List<ScriptReference>(); }

		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors() { return GetScriptDescriptors(); }

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences() { return GetScriptReferences(); }
	}

	/// <summary>
	/// A hierarchical data-bound control that carries a visual style and runs as a script control.
	/// </summary>
	public abstract class C1ThemeableHierarchicalDataBoundControl : HierarchicalDataBoundControl, IC1ThemeSupport, IScriptControl
	{
		private C1ThemeHelper _themeHelper;

		/// <summary>Name of the visual style.</summary>
		public virtual string VisualStyle
		{
			get { return (string)ViewState["VisualStyle"] ?? ""; }
			set { ViewState["VisualStyle"] = value; OnVisualStyleChanged(); }
		}

		/// <summary>Whether the visual style is taken from the styles embedded in the assembly.</summary>
		public virtual bool UseEmbeddedVisualStyles
		{
			get { object o = ViewState["UseEmbeddedVisualStyles"]; return o == null || (bool)o; }
			set { ViewState["UseEmbeddedVisualStyles"] = value; }
		}

		/// <summary>Path of the visual styles that are not embedded.</summary>
		public virtual string VisualStylePath
		{
			get { return (string)ViewState["VisualStylePath"] ?? ""; }
			set { ViewState["VisualStylePath"] = value; }
		}

		/// <summary>The visual styles embedded in the assembly for this control.</summary>
		public virtual string[] EmbeddedVisualStyles { get { return new string[0]; } }

		/// <summary>The name of a visual style's style sheet.</summary>
		public virtual string StyleSheetFileName { get { return "styles.css"; } }

		/// <summary>The control's name in the visual style folders and resource names.</summary>
		public virtual string ControlName { get { return C1ThemeHelper.GetControlName(this); } }

		/// <summary>Format of an embedded style's resource name: {0} control name, {1} style, {2} file.</summary>
		public virtual string ResourceNameFormatInternal { get { return "C1.Web.UI.Controls.{0}.VisualStyles.{1}.{2}"; } }

		/// <summary>Registers the control's own style sheets at run time, before or after the visual style.</summary>
		public virtual void RegisterRunTimeStyleSheets(bool beforeVisualStyle) { }

		/// <summary>Renders the control's own style sheets on the design surface, before or after the visual style.</summary>
		public virtual void RenderDesignTimeStyleSheets(HtmlTextWriter writer, bool beforeVisualStyle) { }

		/// <summary>Called when the visual style changes.</summary>
		public virtual void OnVisualStyleChanged() { }

		/// <summary>The helper that registers and renders the visual style.</summary>
		protected internal C1ThemeHelper ThemeHelper
		{
			get { return _themeHelper ?? (_themeHelper = new C1ThemeHelper(this)); }
		}

		/// <summary>True when the control is rendered without a request (the design surface).</summary>
		public bool IsDesignMode { get { return Common.IsDesignMode; } }

		/// <summary>The page's ScriptManager.</summary>
		protected ScriptManager CurrentScriptManager { get { return ScriptManager.GetCurrent(Page); } }

		/// <summary>The client component and properties of the control; derived controls add theirs.</summary>
		protected virtual List<ScriptDescriptor> GetScriptDescriptors() { return new List<ScriptDescriptor>(); }

		/// <summary>The client scripts of the control; derived controls add theirs.</summary>
		protected virtual List<ScriptReference> GetScriptReferences() { return new List<ScriptReference>(); }

		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors() { return GetScriptDescriptors(); }

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences() { return GetScriptReferences(); }
	}
}
