using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls;
using C1.Web.Wijmo.Controls.Design;
using C1.Web.Wijmo.Controls.Design.UITypeEditors;
using C1.Web.Wijmo.Controls.Design.C1GridView.UITypeEditors;
using C1.Web.Wijmo.Controls.Design.WijmoControlDesigners;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Web.UI.Controls.C1FormDecorator;
using Xunit;

namespace NetFx.Tests
{
	public class WijmoControlsDesignTests
	{
		// the web site's part: its web.config, opened as the designer host opens it
		class Site : IWebApplication
		{
			public string ConfigPath;
			public Configuration OpenWebConfiguration(bool isReadOnly)
			{
				return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = ConfigPath }, ConfigurationUserLevel.None);
			}
			public IProjectItem GetProjectItemFromUrl(string appRelativeUrl) { return null; }
			public IProjectItem RootProjectItem { get { return null; } }
			public object GetService(Type serviceType) { return null; }
		}

		[Fact]
		public void DesignerRegistersTheResourceHandlerInWebConfigOnce()
		{
			string dir = Path.Combine(Path.GetTempPath(), "wijdesign" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				var site = new Site { ConfigPath = Path.Combine(dir, "web.config") };
				File.WriteAllText(site.ConfigPath, "<?xml version=\"1.0\"?>\n<configuration>\n  <system.webServer>\n    <handlers>\n    </handlers>\n  </system.webServer>\n</configuration>\n");
				// what C1ControlDesinger.Initialize does after the base designer's Initialize (Mono's web ControlDesigner is
				// not implemented, so the designer itself cannot be constructed here): twice, as two controls would
				for (int i = 0; i < 2; i++)
					new C1ControlDesignerHelper(site).RegisterHandlesForResources();
				var doc = System.Xml.Linq.XDocument.Load(site.ConfigPath);
				string type = typeof(WijmoHttpHandler).AssemblyQualifiedName;
				// one IIS 7 handler and one IIS 6 handler, though the designer ran twice
				var iis7 = doc.Root.Element("system.webServer").Element("handlers").Elements("add").ToList();
				var iis6 = doc.Root.Element("system.web").Element("httpHandlers").Elements("add").ToList();
				Assert.Single(iis7);
				Assert.Single(iis6);
				Assert.Equal("WijmoControlsHttpHandler", (string)iis7[0].Attribute("name"));
				Assert.Equal("WijmoControlsResource.axd", (string)iis7[0].Attribute("path"));
				Assert.Equal(type, (string)iis7[0].Attribute("type"));
				Assert.Equal("WijmoControlsResource.axd", (string)iis6[0].Attribute("path"));
				Assert.Equal(type, (string)iis6[0].Attribute("type"));
				Assert.Equal("false", (string)doc.Root.Element("system.webServer").Element("validation").Attribute("validateIntegratedModeConfiguration"));
			}
			finally { Directory.Delete(dir, true); }
		}

		[Fact]
		public void DesignerReplacesTheHandlerOfAnOlderVersionInWebConfig()
		{
			string dir = Path.Combine(Path.GetTempPath(), "wijdesign" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				var site = new Site { ConfigPath = Path.Combine(dir, "web.config") };
				// the site's web.config still names the handler of an older version of the controls
				string old = typeof(WijmoHttpHandler).FullName + ", " + typeof(WijmoHttpHandler).Assembly.GetName().Name + ", Version=0.9.0.0, Culture=neutral, PublicKeyToken=null";
				File.WriteAllText(site.ConfigPath, "<?xml version=\"1.0\"?>\n<configuration>\n  <system.web>\n    <httpHandlers>\n      <add path=\"WijmoControlsResource.axd\" verb=\"*\" type=\"" + old + "\" validate=\"false\" />\n    </httpHandlers>\n  </system.web>\n</configuration>\n");
				new C1ControlDesignerHelper(site).RegisterHandlesForResources();
				var doc = System.Xml.Linq.XDocument.Load(site.ConfigPath);
				var iis6 = doc.Root.Element("system.web").Element("httpHandlers").Elements("add").ToList();
				Assert.Equal(typeof(WijmoHttpHandler).AssemblyQualifiedName, (string)Assert.Single(iis6).Attribute("type"));
			}
			finally { Directory.Delete(dir, true); }
		}

		// the property grid's drop-down: hands the editor's list to the "user", who changes the ticks
		class DropDown : IWindowsFormsEditorService, IServiceProvider
		{
			public Action<CheckedListBox> User;
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
			public void DropDownControl(System.Windows.Forms.Control control) { User((CheckedListBox)control); }
			public void CloseDropDown() { }
			public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
		}

		[Fact]
		public void FlagEnumEditorTicksTheSetFlagsAndCombinesTheTickedOnes()
		{
			var editor = (System.Drawing.Design.UITypeEditor)new C1FlagEnumEditor();
			string[] shown = null;
			bool[] ticked = null;
			var dropDown = new DropDown { User = list =>
			{
				shown = list.Items.Cast<string>().ToArray();
				ticked = Enumerable.Range(0, list.Items.Count).Select(list.GetItemChecked).ToArray();
				list.SetItemChecked(Array.IndexOf(shown, "Button"), false);
				list.SetItemChecked(Array.IndexOf(shown, "TextArea"), true);
			} };
			object value = editor.EditValue(null, dropDown, FormDecoratorDecoratedControls.Button | FormDecoratorDecoratedControls.CheckBox);
			// the combined "All" is no item of its own
			Assert.Equal(new[] { "None", "Button", "TextBox", "TextArea", "CheckBox", "RadioButton", "DropDownList" }, shown);
			Assert.Equal(new[] { false, true, false, false, true, false, false }, ticked);
			Assert.Equal(FormDecoratorDecoratedControls.CheckBox | FormDecoratorDecoratedControls.TextArea, value);
			// without the drop-down service the value stays
			Assert.Equal(FormDecoratorDecoratedControls.Button, editor.EditValue(null, new ServiceContainer(), FormDecoratorDecoratedControls.Button));
		}
			static T Find<T>(Form form, string name) where T : System.Windows.Forms.Control
		{
			return (T)form.Controls.Find(name, true).Single();
		}

		[Fact]
		public void FieldNamesFormMovesAndOrdersTheGridsFields()
		{
			using (var form = new C1GridViewFieldNamesForm(new[] { "ID" }, new[] { "Name", "Price", "Stock" }))
			{
				form.Show();
				var available = Find<ListBox>(form, "lbAvailableFields");
				var selected = Find<ListBox>(form, "lbSelectedFields");
				var up = Find<Button>(form, "btnUp");
				// the last available field goes over; the selection stays on the new last one
				available.SelectedIndex = 2;
				Find<Button>(form, "btnRight").PerformClick();
				Assert.Equal(new[] { "Name", "Price" }, available.Items.Cast<string>().ToArray());
				Assert.Equal(1, available.SelectedIndex);
				// one side holds a selection at a time; the first field can't go up
				selected.SelectedIndex = 0;
				Assert.Equal(-1, available.SelectedIndex);
				Assert.False(up.Enabled);
				selected.SelectedIndex = 1;
				up.PerformClick();
				Find<Button>(form, "_btnOK").PerformClick();
				Assert.Equal(new[] { "Stock", "ID" }, form.EditValues);
			}
		}

		[Fact]
		public void StringListFormKeepsTheTrimmedNonEmptyLines()
		{
			using (var form = new C1GridViewStringListForm(new[] { "a", "b" }))
			{
				form.Show();
				var lines = Find<TextBox>(form, "tbLines");
				Assert.Equal("a\r\nb", lines.Text);
				lines.Text = " x \r\n\r\ny\r\n";
				Find<Button>(form, "_btnOK").PerformClick();
				Assert.Equal(new[] { "x", "y" }, form.EditValues);
			}
		}

		class FormatEditor : System.Windows.Forms.Control, IFormatEditor
		{
			public bool Loaded;
			public void PostFormLoad() { Loaded = true; }
		}

		[Fact]
		public void SetFormatDialogFinishesItsEditorOnLoadAndClosesWithOK()
		{
			using (var dialog = new SetFormatDialog<FormatEditor>())
			{
				Assert.False(dialog.FormatEditor.Loaded);
				dialog.Show();
				Assert.True(dialog.FormatEditor.Loaded);
				dialog.AcceptButton.PerformClick();
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				Assert.False(dialog.Visible);
			}
		}
	}
}
