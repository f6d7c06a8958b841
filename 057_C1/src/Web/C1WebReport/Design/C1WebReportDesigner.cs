/*
 * Design-time support for the C1WebReport control. ReportDesigner adds "About" and "Load Report"
 * verbs, and while rendering design-time HTML it checks web.config for the HTTP handlers the
 * chosen render methods need, offering to add any that are missing. Its smart-tag panel is a
 * ReportDesignerActionList, whose boolean properties write to the control through property
 * descriptors and then report a component change. The remaining types plug into the property grid:
 * editors that pick a report source, a file name or a set of enum flags, a converter that lists
 * the report names in a definition file, and a converter that shows nested style objects with no
 * summary text.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms.Design;

using System.ComponentModel.Design;
using System.IO;
using System.Text;

using System.Configuration;
using System.Web;
using System.Reflection;

using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using C1.Win;
using C1.Win.TalleRen;
using C1.Win.TalleRen.Design;

using System.Web.Security;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Globalization;

using System.Web.Configuration;

namespace C1.Web.C1WebReport.Design
	{
	//-----------------------------------------------------------------------
	// ReportDesigner
	internal class ReportDesigner : System.Web.UI.Design.ControlDesigner
		{
		#region ** Fields
		/// <summary>
		/// Each flag starts true and is cleared the first time its handler is found missing, so
		/// GetDesignTimeHtml asks at most once per designer instance for each handler, whatever the
		/// user answers; while the handler is present the flag stays set and the check repeats on
		/// each render.
		/// </summary>
		private bool _addImgHandler = true;
		private bool _addExprtHandler = true;

		/// <summary>
		/// Built on the first ActionLists read and reused afterwards.
		/// </summary>
		private DesignerActionListCollection _actionLists;

		#endregion

		#region ** base members

		/// <summary>
		/// Adds two designer verbs whose captions come from the localization lookup; they call
		/// ShowAboutBox and the instance LoadReport handler.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			string loc = C1.Util.Localization.t.e("About C1WebReport...");
			string loc2 = C1.Util.Localization.t.e("Load Report...");
			Verbs.Add(new DesignerVerb(loc, new EventHandler(ShowAboutBox)));
			Verbs.Add(new DesignerVerb(loc2, new EventHandler(LoadReport)));
		}

		private void ShowAboutBox(object sender, EventArgs e)
		{
			C1.Win.AboutBox.Show(this.Component);
		}

		/// <summary>
		/// Raises ComponentChanged only when the picker was accepted, passing null for member and
		/// values, so the host learns that the component changed without being told which property.
		/// </summary>
		private void LoadReport(object sender, EventArgs e)
		{
			C1WebReport webRpt = (C1WebReport)Component;
			if (LoadReport(webRpt))
			OnComponentChanged(this, new ComponentChangedEventArgs(Component, null, null, null));
		}

		/// <summary>
		/// Shared by the verb handler and the action list. Returns false without opening a dialog
		/// when the control or its Report is null, and false when the dialog is cancelled; on OK it
		/// copies the chosen file and report name into ReportSource and returns true.
		/// </summary>
		internal static bool LoadReport(C1WebReport webRpt)
		{
			if (webRpt != null && webRpt.Report != null)
			{
				TalleRen rpt = webRpt.Report;
				string file = webRpt.ReportSource.FileName;
				string report = webRpt.ReportSource.ReportName;
				ReportPickerForm dlg = new ReportPickerForm(rpt, file, report);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					webRpt.ReportSource.FileName = dlg.FileName;
					webRpt.ReportSource.ReportName = dlg.ReportName;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The web.config checks run as a side effect of rendering, and the base HTML is returned
		/// unchanged. Each check applies only while its render method is HttpHandler and its flag
		/// is still set.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			C1WebReport webRpt = Component as C1WebReport;
			if (webRpt != null)
			{
				// Used as a format string, with the name of the property that needs the handler as
				// its argument.
				string prompt = C1.Util.Localization.t.e("MSG_ADDHANDLER");

				// check reports image renderer
				if (_addImgHandler && webRpt.ImageRenderMethod == ImageRenderMethodEnum.HttpHandler)
				{
					string path = "c1wrImg.aspx";
					if (!HasHttpHandlerInWebConfig(path))
					{
						// Cleared before the message box appears, so a No answer is not asked
						// again.
						_addImgHandler = false;
						if (MessageBox.Show(String.Format(prompt, "ImageRenderMethod"),
							"C1WebReport", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							AddHttpHandlerToWebConfig(path);
						}
					}
				}

				// check export renderer
				if (_addExprtHandler && webRpt.ExportRenderMethod == ExportRenderMethodEnum.HttpHandler)
				{
					string path = "C1WebReportExport.aspx";
					if (!HasHttpHandlerInWebConfig(path))
					{
						_addExprtHandler = false;
						if (MessageBox.Show(String.Format(prompt, "ExportRenderMethod"),
							"C1WebReport", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							AddHttpHandlerToWebConfig(path);
						}
					}
				}
			}

			return base.GetDesignTimeHtml();
		}

		// check whether web.config already holds the handler for the path
		private bool HasHttpHandlerInWebConfig(string path)
		{
			// Returns false when the IWebApplication service, the configuration or the
			// httpHandlers section is unavailable, and true only when the section already holds
			// the entry that C1WebReport.CreateHandler builds for path. The configuration is
			// opened read-only here.
			IWebApplication wa = (IWebApplication)GetService(typeof(IWebApplication));
			if (wa != null)
			{
				System.Configuration.Configuration c = wa.OpenWebConfiguration(true);
				if (c != null)
				{
					HttpHandlersSection hs = (HttpHandlersSection)c.GetSection("system.web/httpHandlers");
					if (hs != null)
					{
						if (hs.Handlers.IndexOf(C1WebReport.CreateHandler(path)) >= 0)
							return true;
					}
				}
			}
			return false;
		}

		// append <add verb="*" path="..." type="..." /> to web.config
		private void AddHttpHandlerToWebConfig(string path)
		{
			IWebApplication wa = (IWebApplication)GetService(typeof(IWebApplication));
			if (wa != null)
			{
				// Opened writable this time, because Save writes the change back.
				System.Configuration.Configuration c = wa.OpenWebConfiguration(false);
				if (c != null)
				{
					HttpHandlersSection hs = (HttpHandlersSection)c.GetSection("system.web/httpHandlers");
					// When web.config has no httpHandlers section, a new one is created and
					// attached under system.web, and that group is created first if it is missing
					// too.
					if (hs == null)
					{
						hs = new HttpHandlersSection();
						ConfigurationSectionGroup csg = c.GetSectionGroup("system.web");
						if (csg == null)
						{
							csg = new ConfigurationSectionGroup();
							c.SectionGroups.Add("system.web", csg);
						}
						// csg is the group read above, or the group just added when none existed.
						csg.Sections.Add("httpHandlers", hs);
					}
					// Minimal save mode writes only the settings that differ from inherited
					// values.
					hs.Handlers.Add(C1WebReport.CreateHandler(path));
					c.Save(ConfigurationSaveMode.Minimal);
				}
			}
		}
		#endregion

		#region ** designer action list

		/// <summary>
		/// Holds a single ReportDesignerActionList, which is built with the selection service.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new ReportDesignerActionList(this,  
						(ISelectionService) GetService(typeof(ISelectionService))));
				}
				return _actionLists;
			}
		}

		#endregion
		}

	//-----------------------------------------------------------------------
	// ReportDesignerActionList
	internal class ReportDesignerActionList : DesignerActionList
		{
		internal ReportDesigner designer;
		/// <summary>
		/// Null when the component is not a C1WebReport; every member below reads through this
		/// field.
		/// </summary>
		private C1WebReport _c1wr;
		private DesignerActionItemCollection _items;

		/// <summary>
		/// Both constructors do the same work; this one accepts an ISelectionService but does not
		/// store it.
		/// </summary>
		public ReportDesignerActionList(ReportDesigner owner,  ISelectionService selectionService):base(owner.Component)
		{
			designer = owner;
			_c1wr = Component as C1WebReport;
		}
		public ReportDesignerActionList(ReportDesigner owner):base(owner.Component)
		{
			designer = owner;
			_c1wr = Component as C1WebReport;
		}

		/// <summary>
		/// Built on the first call and cached. Method items refer to LoadReport and ShowAboutBox by
		/// name, and property items refer to the boolean properties below; the designer framework
		/// resolves these strings by reflection, so renaming a member breaks its item. The items
		/// are grouped under Data, Behavior and Information.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_items == null)
			{
				_items = new DesignerActionItemCollection();

				_items.Add(new DesignerActionMethodItem(this, "LoadReport", C1.Util.Localization.t.e("Load Report..."), "Data"));

				_items.Add(new DesignerActionPropertyItem("NavBar", C1.Util.Localization.t.e("Show Navigation Bar"), "Behavior"));
				_items.Add(new DesignerActionPropertyItem("ExportBtn", C1.Util.Localization.t.e("Show Export Button"), "Behavior"));
				_items.Add(new DesignerActionPropertyItem("GotoPageBtn", C1.Util.Localization.t.e("Show GotoPage Button"), "Behavior"));
				_items.Add(new DesignerActionPropertyItem("Paged", C1.Util.Localization.t.e("Paged Report"), "Behavior"));
				_items.Add(new DesignerActionPropertyItem("Scrollable", C1.Util.Localization.t.e("Scrollable Report"), "Behavior"));
				_items.Add(new DesignerActionPropertyItem("Cache", C1.Util.Localization.t.e("Cache Reports"), "Behavior"));
				_items.Add(new DesignerActionPropertyItem("CallBacks", C1.Util.Localization.t.e("Enable Callbacks"), "Behavior"));

				_items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1.Util.Localization.t.e("About C1WebReport..."), "Information"));
			}
			return _items;
		}

		/// <summary>
		/// Raises the change notification even when the dialog was cancelled, whereas the verb
		/// handler in ReportDesigner checks the result first.
		/// </summary>
		public void LoadReport()
		{
			ReportDesigner.LoadReport(_c1wr);
			OnComponentChanged();
		}

		public void ShowAboutBox()
		{
			C1.Win.AboutBox.Show(this._c1wr);
		}

		#region ** public properties

		/// <summary>
		/// Each property below reads straight from the control, but writes through a
		/// PropertyDescriptor looked up by name, the same path a property-grid edit takes, and then
		/// reports a generic component change.
		/// </summary>
		public bool NavBar
			{
			get
				{
				return _c1wr.NavigationBar.Visible;
				}
			set
				{
				// The string must match the NavigationBar property name exactly; an unknown name
				// yields a null descriptor.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_c1wr.NavigationBar)["Visible"];
				pd.SetValue(_c1wr.NavigationBar, value);
				OnComponentChanged();
				}
			}

		public bool ExportBtn
			{
			get
				{
				return _c1wr.NavigationBar.HasExportButton;
				}
			set
				{
				// Same pattern as NavBar, targeting HasExportButton on the navigation bar.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_c1wr.NavigationBar)["HasExportButton"];
				pd.SetValue(_c1wr.NavigationBar, value);
				OnComponentChanged();
				}
			}

		public bool GotoPageBtn
			{
			get
				{
				return _c1wr.NavigationBar.HasGotoPageButton;
				}
			set
				{
				// Same pattern, targeting HasGotoPageButton.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_c1wr.NavigationBar)["HasGotoPageButton"];
				pd.SetValue(_c1wr.NavigationBar, value);
				OnComponentChanged();
				}
			}

		public bool Paged
			{
			get
				{
				return _c1wr.Paged;
				}
			set
				{
				// Paged and Scrollable are set on the control itself rather than on a nested
				// object.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_c1wr)["Paged"];
				pd.SetValue(_c1wr, value);
				OnComponentChanged();
				}
			}

		public bool Scrollable
			{
			get
				{
				return _c1wr.Scrollable;
				}
			set
				{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_c1wr)["Scrollable"];
				pd.SetValue(_c1wr, value);
				OnComponentChanged();
				}
			}

		public bool Cache
			{
			get
				{
				return _c1wr.Cache.Enabled;
				}
			set
				{
				// Writes to the Enabled property of the control's Cache object, not to the
				// control.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_c1wr.Cache)["Enabled"];
				pd.SetValue(_c1wr.Cache, value);
				OnComponentChanged();
				}
			}

		/// <summary>
		/// The action item is named CallBacks, but the property it sets on the control is
		/// EnableCallback.
		/// </summary>
		public bool CallBacks
			{
			get
				{
				return _c1wr.EnableCallback;
				}
			set
				{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_c1wr)["EnableCallback"];
				pd.SetValue(_c1wr, value);
				OnComponentChanged();
				}
			}

		#endregion

		#region ** helpers
		/// <summary>
		/// Gets IComponentChangeService from the control's Site and reports a change with null
		/// member and values; the control must be sited for this lookup.
		/// </summary>
		private void OnComponentChanged()
		{
			IComponentChangeService serv = (IComponentChangeService)_c1wr.Site.GetService(typeof(IComponentChangeService));
			serv.OnComponentChanged(_c1wr, null, null, null);
		}
		#endregion
		}

	// style converter
	internal class StyleConverter : System.ComponentModel.ExpandableObjectConverter
		{
		public StyleConverter(){}
		/// <summary>
		/// Converts only to string, and always to the empty string, so the grid shows no summary
		/// text beside the expandable object; any other destination type throws through
		/// GetConvertToException.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
			if (destinationType != typeof(string))
				{
				throw GetConvertToException(value, destinationType);
				}
			return string.Empty;
			}
		}

	// report source editor
	internal class ReportSourceEditor : System.Drawing.Design.UITypeEditor
		{
		/// <summary>
		/// Offers a modal editor only when there is a context with an instance; otherwise it uses
		/// the base style.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
			{
			if (ctx == null || ctx.Instance == null) return base.GetEditStyle(ctx);
			return UITypeEditorEditStyle.Modal;
			}

		/// <summary>
		/// Every path returns value unchanged: the edit is applied as a side effect on
		/// target.ReportSource. It exits early when the context, instance, provider, C1WebReport
		/// cast or editor service is missing.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
			{
			if (ctx == null || ctx.Instance == null || provider == null)
				{
				return value;
				}

			C1WebReport target = ctx.Instance as C1WebReport;
			if (target == null)
				{
				return value;
				}

			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				{
				return value;
				}

			// OnComponentChanging is raised before the dialog opens; OnComponentChanged follows
			// only when the user accepts.
			ctx.OnComponentChanging();

			string file = target.ReportSource.FileName;
			string report = target.ReportSource.ReportName;

			// The using block disposes the picker after the dialog closes.
			using (ReportPickerForm dlg = new ReportPickerForm(target.Report, file, report))
				{
				DialogResult dr = edSvc.ShowDialog(dlg);
				if (dr == DialogResult.OK)
				{
				target.ReportSource.FileName = dlg.FileName;
				target.ReportSource.ReportName = dlg.ReportName;
				ctx.OnComponentChanged();
				}
				}

			return value;
			}
		}

	// file name editors
	internal class FileNameEditor : System.Drawing.Design.UITypeEditor
		{
		public FileNameEditor()
			{
			}

		/// <summary>
		/// Overridable hook that sets the title, filter and default extension before EditValue
		/// reads DefaultExt.
		/// </summary>
		protected virtual void SetupDialog(OpenFileDialog dlg)
			{
			dlg.Title = C1.Util.Localization.t.e("Select a file");
			dlg.Filter = C1.Util.Localization.t.e("All files (*.*)|*.*");
			dlg.DefaultExt = string.Empty;
			}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
			{
			if (ctx == null || ctx.Instance == null)
				{
				return base.GetEditStyle(ctx);
				}

			return UITypeEditorEditStyle.Modal;
			}

		/// <summary>
		/// An empty name is replaced by a wildcard built from DefaultExt: "xml" gives "*.xml", and
		/// an empty extension gives "*.*". A cancelled dialog returns the old value; on OK the
		/// change notifications are raised and the chosen path is returned for the grid to apply.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
			{
			// show dialog
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.FileName = (string)value;
			SetupDialog(dlg);

			// if no file name, set default filter
			if (dlg.FileName.Length == 0)
				dlg.FileName = "*." + (dlg.DefaultExt.Length > 0 ? dlg.DefaultExt : "*");

			// show
			if (dlg.ShowDialog() != DialogResult.OK)
				return value;

			// update value
			ctx.OnComponentChanging();
			ctx.OnComponentChanged();
			return dlg.FileName;
			}
		}

	// report file name editor
	internal class ReportFileNameEditor : FileNameEditor
		{
		/// <summary>
		/// Limits the dialog to XML report definitions, with an all-files option; DefaultExt "xml"
		/// makes an empty value start as "*.xml".
		/// </summary>
		protected override void SetupDialog(OpenFileDialog dlg)
			{
			dlg.Title = C1.Util.Localization.t.e("Select the report definition file");
			dlg.Filter = C1.Util.Localization.t.e("VelteNor Report Definition Files (*.xml)|*.xml|All files (*.*)|*.*");
			dlg.DefaultExt = "xml";
			}
		}

	// report name converter
	internal class ReportNameConverter : System.ComponentModel.StringConverter
	{
		/// <summary>
		/// Supported and exclusive together make the grid show a drop-down that accepts only the
		/// listed names.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
			{
			return true;
			}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
			{
			return true;
			}

		/// <summary>
		/// Lists the report names in the instance's FileName. If the name is empty, the file is
		/// missing or reading it throws, reports stays null and the collection is built from null,
		/// which gives an empty list; a context whose instance is not a ReportSource falls back to
		/// the base result.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
			{
			ReportSource target = ctx.Instance as ReportSource;
			if (target != null)
				{
				string[] reports = null;
				if (target.FileName != null && target.FileName.Length > 0 && File.Exists(target.FileName))
					{
					try
						{
						// Reads through the shared DefaultReport instance, and any exception it
						// throws is swallowed.
						reports = DefaultReport.GetReportInfo(target.FileName);
						}
					catch 
						{
						}
					}
				// avoid exceptions, etc...
				return new StandardValuesCollection(reports);
				}
			return base.GetStandardValues(ctx);
			}

		/// <summary>
		/// Static report object used here to read report names; it is created once, when the
		/// converter type is initialized.
		/// </summary>
		static internal TalleRen DefaultReport = new PlaceholderReport();
		class PlaceholderReport : TalleRen
			{
			public PlaceholderReport():base("RAEfAQsBHwDrAA4AgwAtAQEB"){}
			}
	}

	// flags converter
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class FlagsUITypeEditor : System.Drawing.Design.UITypeEditor
		{
		/// <summary>
		/// _edSvc is kept so the key handler can close the drop-down; _cancel is set by Escape and
		/// makes EditValue keep the old value; _checking blocks re-entry while ItemCheck calls
		/// SetItemChecked.
		/// </summary>
		IWindowsFormsEditorService _edSvc;
		CheckedListBox _listBox;
		bool _cancel;
		bool _checking;

		// ctor
		public FlagsUITypeEditor()
			{
			// One list box per editor instance, reused for every edit; CheckOnClick toggles an
			// item with a single click.
			_listBox = new CheckedListBox();
			_listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_listBox.CheckOnClick = true;
			_listBox.ThreeDCheckBoxes = false;
			_listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
			_listBox.ItemCheck += new ItemCheckEventHandler(_listBox_ItemCheck);
			}

		// add checkboxes to the property grid
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
			{
			return UITypeEditorEditStyle.DropDown;
			}

		// handle selection checkbox changes
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
			{
			// get edit svc using DI
			_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Without an editor service the value is returned untouched.
			if (_edSvc == null)
				return value;

			// fill up checked list box
			_listBox.Items.Clear();
			// Lists every nonzero member of the property's enum type and checks it when all its
			// bits are in the current value, casting each to int. With ExportFormatsEnum and value
			// 5 (PDF and XLS): PDF 5&1=1 is checked, HTML 5&2=0 is not, XLS is checked, RTF is
			// not, and All gives 5&15=5, not 15, so it stays unchecked.
			foreach (object val in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
				{
				if ((int)val != 0) // avoid the 0 value (None is a pain)
				{
				CheckState check = (((int)value & (int)val) == (int)val) ? CheckState.Checked : CheckState.Unchecked;
				_listBox.Items.Add(val, check);
				}
				}

			// show listbox, let the user do his thing
			_cancel = false;
			// DropDownControl blocks until the drop-down closes.
			_edSvc.DropDownControl(_listBox);

			// update property value
			if (!_cancel)
			{
				// Joins the checked names with commas, for example "PDF, XLS", or uses "0" when
				// nothing is checked, and lets the property's converter parse that text back into
				// the enum.
				StringBuilder sb = new StringBuilder();
				foreach (object o in _listBox.CheckedItems)
				{
				if (sb.Length > 0) sb.Append(", ");
				sb.Append(o.ToString());
				}
				string s = sb.Length > 0 ? sb.ToString() : "0";
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(s);
			}

			// return modified value
			return value;
			}

		/// <summary>
		/// Escape marks the edit as cancelled before closing; Enter closes and keeps the checks.
		/// </summary>
		void _listBox_KeyPress(object sender, KeyPressEventArgs e)
			{
			switch (e.KeyChar)
				{
				case (char)Keys.Escape:
				_cancel = true;
				if (_edSvc != null) _edSvc.CloseDropDown();
				break;
				case (char)Keys.Enter:
				if (_edSvc != null) _edSvc.CloseDropDown();
				break;
				}
			}
		/// <summary>
		/// ItemCheck fires before the clicked item changes state, which is why e.NewValue is used
		/// instead of reading the item.
		/// </summary>
		void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
			{
			// avoid recursion
			if (!_checking)
				{
				_checking = true;

				// keep the checks consistent with the combined flags value
				int value = 0;
				// Combines the other checked items with the clicked item's new state, then
				// re-checks each item whose bits are all present. Unchecking HTML while All is
				// checked: the others give 15, and 15&~2=13, so PDF, XLS and RTF stay checked
				// while All (13&15≠15) becomes unchecked.
				for (int i = 0; i < _listBox.Items.Count; i++)
					{
					if (i != e.Index && _listBox.GetItemChecked(i))
						{
						value |= (int)_listBox.Items[i];
						}
					}
				if (e.NewValue == CheckState.Checked)
					{
					value |= (int)_listBox.Items[e.Index];
					}
				else
					{
					value &= ~(int)_listBox.Items[e.Index];
					}
				// SetItemChecked on the clicked index raises ItemCheck again, which _checking
				// ignores; the list box then applies e.NewValue to that item, which agrees with
				// the computed value.
				for (int i = 0; i < _listBox.Items.Count; i++)
					{
					bool check = (value & (int)_listBox.Items[i]) == (int)_listBox.Items[i];
					_listBox.SetItemChecked(i, check);
					}

				// done
				_checking = false;
				}
			}
		}
}
