using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Data;
using C1.Data.Design;
using C1.Data.Designer;
using C1.Data.Designer.Common;
using C1.Data.Designer.Gui;
using C1.Data.SchemaObjects;
using C1.Util.Licensing;
using Xunit;
using LicenseException = System.ComponentModel.LicenseException;

namespace NetFx.Tests
{
    public class SchemaDesignerTests : IClassFixture<SchemaDesignerTests.UserSettingsKept>
    {
        // The designer keeps its settings under the user's key (MainForm_Load's RegistryPath, its dock panels' and
        // recent files' keys): these tests put them back as they were when they end.
        public class UserSettingsKept : IDisposable
        {
            const string Path = "Software\\VelteNor\\Data";
            readonly Settings _saved = Settings.Read(Microsoft.Win32.Registry.CurrentUser, Path);

            public void Dispose()
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(Path, false);
                if (_saved != null)
                    _saved.Write(Microsoft.Win32.Registry.CurrentUser, Path);
            }

            class Settings
            {
                readonly Dictionary<string, object> _values = new Dictionary<string, object>();
                readonly Dictionary<string, Settings> _keys = new Dictionary<string, Settings>();

                internal static Settings Read(Microsoft.Win32.RegistryKey parent, string name)
                {
                    using (var key = parent.OpenSubKey(name))
                    {
                        if (key == null)
                            return null;
                        var s = new Settings();
                        foreach (string v in key.GetValueNames())
                            s._values[v] = key.GetValue(v);
                        foreach (string k in key.GetSubKeyNames())
                            s._keys[k] = Read(key, k);
                        return s;
                    }
                }

                internal void Write(Microsoft.Win32.RegistryKey parent, string name)
                {
                    using (var key = parent.CreateSubKey(name))
                    {
                        foreach (var v in _values)
                            key.SetValue(v.Key, v.Value);
                        foreach (var k in _keys)
                            k.Value.Write(key, k.Key);
                    }
                }
            }
        }

        [Fact]
        public void LicenceIsRefusedAndTheDataSetWithIt()
        {
            Assert.False(LicenseDisplay.GetLicense(typeof(MainForm), null).IsValid());
            Assert.Throws<LicenseException>(() => new C1DataSet());
        }

        [Fact]
        public void ExpressComponentsAreRefusedTheirLicence()
        {
            Assert.Throws<LicenseException>(() => new C1.Data.Express.C1ExpressConnection());
            Assert.Throws<LicenseException>(() => new C1.Data.Express.C1ExpressTable());
            Assert.Throws<LicenseException>(() => new C1.Data.Express.C1ExpressView());
        }

        [Fact]
        public void NamesBecomeIdentifiersAndEmptyValuesAreKnown()
        {
            // The rules the Express table's schema names and the designer's SQL parameter names rest on.
            Assert.Equal("Order_Details", C1.Data.IdentifierHelper.ToIdentifier("Order Details"));
            Assert.Equal("x", C1.Data.IdentifierHelper.ToIdentifier(" x"));
            Assert.Equal("table", C1.Data.IdentifierHelper.ToIdentifier("#"));
            // an argument list whose ")" ends the expression is read up to it
            int pos = 1;
            Assert.Equal("(a", C1.Data.IdentifierHelper.ReadArgumentList("f(a)", ref pos));
            Assert.Equal(3, pos);
            Assert.True(new object[] { null, DBNull.Value, "" }.All(DbValueHelper.IsNullOrEmptyValue));
            Assert.False(DbValueHelper.IsNullOrEmptyValue(0));
        }

        [Fact]
        public void AFreshOracleConnectionKnowsTheProvidersTypeNames()
        {
            // the first call on a new connection loads the provider's types itself
            Assert.Equal((int)Enum.Parse(Type.GetType("System.Data.OracleClient.OracleType, System.Data.OracleClient, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"), "Number"),
                new C1MSOracleConnection().GetNativeDBTypeFromInternalType("Number"));
        }

        [Fact]
        public void ASavedSchemaWithACustomSqliteConnectionLoadsAndItsDataSetIsRefused()
        {
            string db = SqliteDb("028_AppLibrary"), path = Path.ChangeExtension(db, ".xml");
            var schema = new Schema();
            new DbTable(schema) { Name = "Orders", Connection = Sqlite(schema, db), DbTableName = "Orders" };
            schema.Save(path);
            // A bound table's fields are read through the loaded connection from its database table.
            var table = (DbTable)Schema.Load(path).Tables["Orders"];
            Assert.Equal("Mono.Data.Sqlite.SqliteDataAdapter", ((C1CustomConnection)table.Connection).CustomProviderInfo.DataAdapterTypeName);
            table.RetrieveFields();
            Assert.Equal(new[] { "Id", "CustomerId", "Total" }, table.Fields.Cast<TableField>().Select(f => f.Name).ToArray());
            Assert.Throws<LicenseException>(() => new C1DataSet());
            Assert.Throws<LicenseException>(() => new C1SchemaDef());
            File.Delete(path);
            File.Delete(db);
        }

        [Fact]
        public void NewSchemaIsSavedOpenedByTheDesignerAndVerified()
        {
            string path = SaveOrders("028_AppTests");
            // OpenSchemaFile reports a failure in a message box: the timer answers it and keeps its caption.
            var dialogs = new List<string>();
            var timer = Answer(dialogs);
            using (var form = new MainForm())
            {
                bool opened = form.OpenSchemaFile(path);
                Assert.True(opened, string.Join("; ", dialogs));
                Assert.Equal("Orders", MainForm.SchemaInfo.Tables[0].Name);
                Assert.Contains("028_AppTests", form.Text);
                var checker = new SchemaChecker(MainForm.SchemaInfo);
                checker.Validate();
                // A table with no connection and no fields is reported; an empty schema is not.
                Assert.True(checker.ErrorCount > 0);
                checker = new SchemaChecker(new Schema());
                checker.Validate();
                Assert.Equal(0, checker.ErrorCount);
            }
            timer.Stop();
            File.Delete(path);
        }

        [Fact]
        public void ANewSchemaIsUntitledUnderTheDesignersNameAndSaveAsOffersThatName()
        {
            var seen = new List<string>();
            var timer = Answer(seen);
            using (var form = new MainForm())
            {
                Run(form, "OpenSchemaIfNeeded");
                Assert.Equal("Untitled - VelteNor DataObjects Schema Designer", form.Text);
                var dialog = Field<SaveFileDialog>(form, "saveFileDialogMain");
                dialog.FileName = "";
                Run(form, "menuItemSaveAs_Click", null, EventArgs.Empty);
                Assert.Equal("Untitled", Path.GetFileNameWithoutExtension(dialog.FileName));
            }
            timer.Stop();
        }

        // Answers the top dialog the designer opens with the next queued answer (Cancel when none), keeping its caption:
        // a result closes it, an action (Press) runs on it after the tick. The comparison's progress dialog closes itself
        // when its run ends: it is answered only when left open for 10 s.
        static Timer Answer(List<string> seen, params object[] answers)
        {
            var queue = new Queue<object>(answers);
            var opened = new Dictionary<Form, DateTime>();
            var timer = new Timer { Interval = 300 };
            timer.Tick += (o, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(d => d.Modal);
                if (f == null) return;
                if (!opened.ContainsKey(f)) opened[f] = DateTime.Now;
                if (f is DiffProcessForm && DateTime.Now - opened[f] < TimeSpan.FromSeconds(10)) return;
                seen.Add(f.Text);
                if (f is OptionsForm of) { of.checkConfirmDelete.Checked = false; of.recentFilesCount.Value = 3; }
                object answer = queue.Count > 0 ? queue.Dequeue() : DialogResult.Cancel;
                if (answer is Action<Form> act) f.BeginInvoke(new Action(() => act(f))); else f.DialogResult = (DialogResult)answer;
            };
            timer.Start();
            return timer;
        }

        // An answer that presses the dialog's OK (accept) button, or runs the named handler of the dialog.
        static Action<Form> Press(string handler = null) =>
            f => { if (handler == null) ((Button)f.AcceptButton).PerformClick(); else Run(f, handler, null, EventArgs.Empty); };

        static object Run(object target, string name, params object[] args) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

        static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        static string SaveOrders(string name)
        {
            var schema = new Schema();
            new DbTable(schema) { Name = "Orders" };
            string path = Path.Combine(Path.GetTempPath(), name + ".xml");
            schema.Save(path);
            return path;
        }

        [Fact]
        public void TablesAreCopiedPastedAndDeletedFromTheTablesList()
        {
            var seen = new List<string>();
            var timer = Answer(seen);
            using (var form = new MainForm())
            {
                string path = SaveOrders("028_AppClip");
                Assert.True(form.OpenSchemaFile(path), string.Join("; ", seen));
                var list = Field<EntitiesListCtrl>(form, "_entitiesListCtrl");
                var tree = MainForm.SchemaDesigner.TableTree();
                tree.SelectedNode = ComCtrlServices.FindTreeNodeByTag(tree, MainForm.SchemaInfo.Tables[0]);
                list.OnCopyMenuItemClick(null, null);
                list.OnPasteMenuItemClick(null, null);
                Assert.Equal(new[] { "Orders", "Orders_1" }, MainForm.SchemaInfo.Tables.Cast<Table>().Select(t => t.Name).Take(2).ToArray());
                Assert.NotSame(MainForm.SchemaInfo.Tables[0], MainForm.SchemaInfo.Tables[1]);
                // Delete asks first (Cancel by the timer) and keeps the table; with confirmation off it removes it.
                list.OnDeleteMenuItemClick(null, null);
                Assert.Equal(2, MainForm.SchemaInfo.Tables.Count);
                form.Options.ConfirmDelete = false;
                list.OnDeleteMenuItemClick(null, null);
                Assert.Equal("Orders_1", MainForm.SchemaInfo.Tables.Cast<Table>().Single().Name);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void AFieldIsCutFromOneTableDesignerAndPastedIntoAnother()
        {
            using (var form = new MainForm())
            {
                form.Options.ConfirmDelete = false;
                var orders = new DbTable(MainForm.SchemaInfo) { Name = "Orders" };
                var lines = new DbTable(MainForm.SchemaInfo) { Name = "Lines" };
                new DbTableField(orders) { Name = "Id" };
                // Cut on the fields editor copies the selected field and removes it, as menuItemCut_Click does.
                MainForm.SchemaDesigner.OpenDbTableEditor(orders, EditorModeKind.Default2);
                var editor = ((EntityDesignerCtrl)form.FindDesignerTab(orders)).fieldsEditor;
                editor.ItemTree.SelectedNode = ComCtrlServices.FindTreeNodeByTag(editor.ItemTree, orders.Fields[0]);
                editor.CopySelectedItem();
                editor.RemoveSelectedItem();
                Assert.Empty(orders.Fields);
                MainForm.SchemaDesigner.OpenDbTableEditor(lines, EditorModeKind.Default2);
                ((EntityDesignerCtrl)form.FindDesignerTab(lines)).fieldsEditor.PasteItems();
                Assert.Equal("Id", lines.Fields.Cast<TableField>().Single().Name);
            }
        }

        [Fact]
        public void RecentFilesListReopensAFileAndDropsOneThatFails()
        {
            var seen = new List<string>();
            var timer = Answer(seen);
            using (var form = new MainForm())
            {
                string path = SaveOrders("028_AppRecent");
                Assert.True(form.OpenSchemaFile(path), string.Join("; ", seen));
                Assert.Equal(path, ApplicationServices.MruList[0]);
                ApplicationServices.RegistryPath = "Software\\VelteNor\\Data\\1.0"; // as MainForm_Load does
                ApplicationServices.SaveMruList("Recent");
                Run(form, "menuFileItemReopen_Popup", null, EventArgs.Empty);
                var reopen = Field<MenuItem>(form, "menuFileItemReopen");
                Assert.EndsWith(path, reopen.MenuItems[0].Text);
                MainForm.SchemaInfo.Tables.Clear();
                Run(form, "OnRecentFile_Click", reopen.MenuItems[0], EventArgs.Empty);
                Assert.Equal("Orders", MainForm.SchemaInfo.Tables[0].Name);
                File.WriteAllText(path, "not a schema");
                Assert.False(form.OpenSchemaFile(path));
                Assert.DoesNotContain(path, ApplicationServices.MruList.Cast<string>());
                // Saved again and loaded back, the shorter list keeps no entry of the longer one.
                var kept = ApplicationServices.MruList.Cast<string>().OrderBy(p => p).ToArray();
                ApplicationServices.SaveMruList("Recent");
                ApplicationServices.LoadMruList("Recent");
                Assert.Equal(kept, ApplicationServices.MruList.Cast<string>().OrderBy(p => p));
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void SaveAsWritesTheSchemaUnderTheChosenNameAndListsIt()
        {
            var seen = new List<string>();
            // Mono's file dialog takes its file name from its own Save button; other dialogs are cancelled.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    seen.Add(f.Text);
                    if (f.AcceptButton != null) f.AcceptButton.PerformClick(); else f.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            // A folder of its own keeps the dialog's listing small.
            string path = SaveOrders("028_AppSaveAs"), copy = Path.Combine(Directory.CreateDirectory(path + ".d").FullName, "028_AppSaveAs.copy.xml");
            File.Delete(copy);
            try
            {
                using (var form = new MainForm())
                {
                    Assert.True(form.OpenSchemaFile(path), string.Join("; ", seen));
                    new DbTable(MainForm.SchemaInfo) { Name = "Lines" };
                    Field<SaveFileDialog>(form, "saveFileDialogMain").FileName = copy;
                    Run(form, "menuItemSaveAs_Click", null, EventArgs.Empty);
                    Assert.True(File.Exists(copy), string.Join("; ", seen));
                    Assert.Equal(2, Schema.LoadFile(copy, true).Tables.Count);
                    Assert.Single(Schema.LoadFile(path, true).Tables);
                    Assert.Contains("028_AppSaveAs.copy", form.Text);
                    Assert.Contains(copy, ApplicationServices.MruList.Cast<string>());
                }
            }
            finally
            {
                timer.Stop();
                File.Delete(path);
                File.Delete(copy);
            }
        }

        [Fact]
        public void ClosePageAndCloseAllRemoveTheDesignerTabs()
        {
            using (var form = new MainForm())
            {
                var table = new DbTable(MainForm.SchemaInfo) { Name = "Orders" };
                var other = new DbTable(MainForm.SchemaInfo) { Name = "Lines" };
                MainForm.SchemaDesigner.OpenDbTableEditor(table, EditorModeKind.Default2);
                MainForm.SchemaDesigner.OpenDbTableEditor(other, EditorModeKind.Default2);
                Assert.Equal(2, form.clientTabs.TabCount);
                Run(form, "menuItemClosePage_Click", null, EventArgs.Empty);
                Assert.Null(form.FindDesignerTab(other));
                Assert.NotNull(form.FindDesignerTab(table));
                MainForm.SchemaDesigner.OpenDbTableEditor(other, EditorModeKind.Default2);
                Run(form, "menuWindowItemCloseAll_Click", null, EventArgs.Empty);
                Assert.Equal(0, form.clientTabs.TabCount);
                Assert.False(form.closeTabButton.Enabled);
            }
        }

        [Fact]
        public void ExitAsksToSaveADirtySchemaAndCancelKeepsItOpen()
        {
            var seen = new List<string>();
            var timer = Answer(seen, DialogResult.Cancel);
            using (var form = new MainForm())
            {
                string path = SaveOrders("028_AppExit");
                Assert.True(form.OpenSchemaFile(path), string.Join("; ", seen));
                new DbTable(MainForm.SchemaInfo) { Name = "Lines" };
                MainForm.SchemaDesigner.SetDirtyFlag(true);
                var args = new CancelEventArgs();
                Run(form, "MainForm_Closing", null, args);
                Assert.True(args.Cancel);
                Assert.Single(seen);
                Assert.Single(Schema.LoadFile(path, true).Tables);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void ExitAnsweredYesSavesAndTellsTheHostAndNoLeavesTheFile()
        {
            var seen = new List<string>();
            // Yes to the save prompt, Yes to saving the unverified schema anyway, then No to the save prompt.
            var timer = Answer(seen, DialogResult.Yes, DialogResult.Yes, DialogResult.No);
            using (var form = new MainForm { DesignProcess = new SchemaProcess() })
            {
                ApplicationServices.RegistryPath = "Software\\VelteNor\\Data\\1.0"; // as MainForm_Load does
                Assert.Equal(SchemaProcess.ProcessCommand.NotRunning, new SchemaProcess("028_AppNone").LoadState());
                string path = SaveOrders("028_AppExitSave");
                Assert.True(form.OpenSchemaFile(path), string.Join("; ", seen));
                // File > Exit runs MainForm_Closing, then Application.Exit, which would end every later message loop here.
                foreach (string name in new[] { "Lines", "Items" })
                {
                    new DbTable(MainForm.SchemaInfo) { Name = name };
                    MainForm.SchemaDesigner.SetDirtyFlag(true);
                    var args = new CancelEventArgs();
                    Run(form, "MainForm_Closing", null, args);
                    Assert.False(args.Cancel);
                    Assert.Equal(2, Schema.LoadFile(path, true).Tables.Count);
                    Assert.Equal(SchemaProcess.ProcessCommand.Exit, form.DesignProcess.LoadState());
                }
                Assert.Equal(3, seen.Count);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void AboutBoxSaysTheDesignerIsNotLicensed()
        {
            string shown = null;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToArray())
                { shown = f.Text + ": " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)); f.Close(); }
            };
            timer.Start();
            using (var form = new MainForm())
                Run(form, "menuItemAbout_Click", null, EventArgs.Empty);
            timer.Stop();
            Assert.Equal("About: C1.Data.Designer.Gui.MainForm\nNot licensed. OK", shown);
        }

        [Fact]
        public void OptionsDialogSetsTheDesignerOptions()
        {
            var seen = new List<string>();
            var timer = Answer(seen, DialogResult.OK);
            using (var form = new MainForm())
            {
                form.Options.ConfirmDelete = true;
                Run(form, "menuItemOptions_Click", null, EventArgs.Empty);
                Assert.False(form.Options.ConfirmDelete, string.Join("; ", seen));
                Assert.Equal(3, ApplicationServices.MruCount);
            }
            timer.Stop();
        }

        // Orders (Id) -> Lines (OrderId) joined by the relation OL, in the designer's schema.
        static SimpleRelation OrdersAndLines()
        {
            var orders = new DbTable(MainForm.SchemaInfo) { Name = "Orders", Description = "All orders" };
            var lines = new DbTable(MainForm.SchemaInfo) { Name = "Lines" };
            new DbTableField(orders) { Name = "Id" };
            new DbTableField(lines) { Name = "OrderId" };
            lines.DesignInfo.Left = 300;
            return new SimpleRelation(MainForm.SchemaInfo) { Name = "OL", Parent = orders, Child = lines };
        }

        [Fact]
        public void SchemaGraphPageShowsTheTablesAndTheirRelation()
        {
            using (var form = new MainForm())
            {
                var rel = OrdersAndLines();
                var item = Field<MenuItem>(form, "menuViewItemSchemaGraph");
                Run(form, "menuViewItemSchemaGraph_Click", item, EventArgs.Empty);
                var graph = form.SchemaGraphControl;
                Assert.Same(graph, form.FindDesignerTab(MainForm.SchemaInfo));
                Assert.StartsWith(form.DocumentName + " - ", graph.TabPage.Text);
                Assert.Equal(new object[] { rel.Parent, rel.Child }, graph.designPanel.Controls.Cast<DiagramEntityCtrl>().Select(c => c.Entity));
                // The relation's line is drawn between the boxes and a click on it finds the relation.
                int x1 = 0, y1 = 0, x2 = 0, y2 = 0;
                graph.GetRelationshipPosition(rel, ref x1, ref y1, ref x2, ref y2);
                using (var bmp = new System.Drawing.Bitmap(500, 200))
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                {
                    Run(graph, "panelDesigner_Paint", graph.designPanel, new PaintEventArgs(g, graph.designPanel.ClientRectangle));
                    Assert.NotEqual(0, bmp.GetPixel((x1 + x2) / 2 - 20, y1).A);
                }
                Assert.Equal(new object[] { rel }, graph.GetRelationshipsAt((x1 + x2) / 2, (y1 + y2) / 2).Cast<object>());
                // The Edit menu's Copy, with the graph's inspector active, copies the selected table.
                graph.SelectObject(rel.Child);
                form.ActiveControl = graph.propertyGrid;
                Run(form, "menuItemCopy_Click", null, EventArgs.Empty);
                MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, MainForm.SchemaInfo.Tables);
                Assert.Contains("Lines_1", MainForm.SchemaInfo.Tables.Cast<Table>().Select(t => t.Name));
                Run(form, "menuViewItemSchemaGraph_Click", item, EventArgs.Empty);
                Assert.Null(form.SchemaGraphControl);
                Assert.Null(form.FindDesignerTab(MainForm.SchemaInfo));
            }
        }

        [Fact]
        public void ListViewsHoldTheSchemaObjectsAndToggle()
        {
            var seen = new List<string>();
            var timer = Answer(seen);
            using (var form = new MainForm())
            {
                form.Show();
                var rel = OrdersAndLines();
                new DataSetDef(MainForm.SchemaInfo) { Name = "Sales" };
                form.RefreshSchemaViews();
                Assert.NotNull(ComCtrlServices.FindTreeNodeByTag(MainForm.SchemaDesigner.TableTree(), rel.Child));
                Assert.Equal("OL", MainForm.SchemaDesigner.RelationTree().Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal("Sales", MainForm.SchemaDesigner.DataSetDefTree().Nodes.Cast<TreeNode>().Single().Text);
                foreach (var name in new[] { "Tables:_entitiesListCtrl", "DS:_diagramsListCtrl", "Relations:_relationshipsListCtrl", "Information:_objectDescriptionCtrl" })
                {
                    var item = Field<MenuItem>(form, "menuViewItem" + name.Split(':')[0]);
                    var view = Field<Control>(form, name.Split(':')[1]);
                    Run(form, "menuItemView_Select", null, EventArgs.Empty);
                    bool shown = view.Visible;
                    Assert.Equal(shown, item.Checked);
                    Run(form, "menuViewItem" + name.Split(':')[0] + "_Click", item, EventArgs.Empty);
                    Assert.Equal(!shown, view.Visible);
                    Run(form, "menuViewItem" + name.Split(':')[0] + "_Click", item, EventArgs.Empty);
                    Assert.Equal(shown, view.Visible);
                }
            }
            timer.Stop();
        }

        [Fact]
        public void InformationShowsTheSelectedObjectsDescription()
        {
            var seen = new List<string>();
            var timer = Answer(seen);
            using (var form = new MainForm())
            {
                form.Show();
                var rel = OrdersAndLines();
                form.RefreshSchemaViews();
                var tree = MainForm.SchemaDesigner.TableTree();
                tree.SelectedNode = ComCtrlServices.FindTreeNodeByTag(tree, rel.Parent);
                Assert.Equal("All orders", form.DescriptionCtrl.DescriptionTextBox.Text);
                tree = MainForm.SchemaDesigner.RelationTree();
                tree.SelectedNode = tree.Nodes[0];
                Assert.Same(rel, form.DescriptionCtrl.SelectedObject);
                Assert.Equal("", form.DescriptionCtrl.DescriptionTextBox.Text);
            }
            timer.Stop();
        }

        [Fact]
        public void TableDesignerOpensFromTheTablesListAndAddsAField()
        {
            using (var form = new MainForm())
            {
                var orders = (DbTable)OrdersAndLines().Parent;
                form.RefreshSchemaViews();
                var tree = MainForm.SchemaDesigner.TableTree();
                tree.SelectedNode = ComCtrlServices.FindTreeNodeByTag(tree, orders);
                Run(Field<EntitiesListCtrl>(form, "_entitiesListCtrl"), "treeEntities_DoubleClick", null, EventArgs.Empty);
                var editor = ((EntityDesignerCtrl)form.FindDesignerTab(orders)).fieldsEditor;
                Run(editor, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs(editor.AddButton));
                Assert.Equal(new[] { "Id", "Field" }, orders.Fields.Cast<TableField>().Select(f => f.Name));
                Assert.Equal(new[] { "Id", "Field" }, editor.ItemTree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Same(orders.Fields[1], editor.ItemTree.SelectedNode.Tag);
            }
        }

        [Fact]
        public void DataSetDesignerAddsTablesAndARelationBetweenThem()
        {
            // The Add tables dialog takes every table and is confirmed.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (o, e) =>
            {
                foreach (var f in Application.OpenForms.OfType<AddEntitiesForm>().ToArray())
                { Run(f, "btnAddAll_Click", null, EventArgs.Empty); Run(f, "btnOK_Click", null, EventArgs.Empty); }
            };
            timer.Start();
            using (var form = new MainForm())
            {
                form.Options.ApplyRelationships = false;
                var rel = OrdersAndLines();
                var list = Field<DiagramsListCtrl>(form, "_diagramsListCtrl");
                Run(list, "OnAddClick", null, EventArgs.Empty);
                var ds = MainForm.SchemaInfo.DataSetDefs[0];
                Run(list, "OnTreeDoubleClick", null, EventArgs.Empty);
                var designer = ((DataSetDefDesignerCtrl)form.FindDesignerTab(ds)).DiagramDesigner;
                Run(designer, "btnAddTables_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { rel.Parent, rel.Child }, ds.TableViews.Cast<TableView>().Select(v => v.Table));
                Assert.Equal(new[] { "Orders", "Lines" }, MainForm.SchemaDesigner.DataSetDefTree().Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The relation tool drags from the Orders box's caption onto the Lines box.
                designer.ToolBoxSelection = DiagramToolboxSelection.Relation;
                DiagramEntityCtrl from = designer.FindByEntity(ds.TableViews[0]), to = designer.FindByEntity(ds.TableViews[1]);
                Run(from, "OnTableCaption_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Run(from, "OnTableCaption_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, to.Left - from.Left + 10, to.Top - from.Top + 10, 0));
                var viewRel = ds.ViewRelations.Cast<ViewRelation>().Single();
                Assert.Same(rel, viewRel.Relation);
                Assert.Equal(new[] { ds.TableViews[0], ds.TableViews[1] }, new[] { viewRel.Parent, viewRel.Child });
                Assert.Equal(DiagramToolboxSelection.Pointer, designer.ToolBoxSelection);
            }
            timer.Stop();
        }

        [Fact]
        public void RelationDesignerJoinsTheChosenFields()
        {
            var timer = Answer(new List<string>());
            using (var form = new MainForm())
            {
                form.Show();
                var ol = OrdersAndLines();
                form.RefreshSchemaViews();
                var list = Field<RelationshipsListCtrl>(form, "_relationshipsListCtrl");
                Run(list, "Add_Click", null, EventArgs.Empty);
                var rel = (SimpleRelation)MainForm.SchemaInfo.Relations[1];
                Run(list, "listRelationships_DoubleClick", null, EventArgs.Empty);
                var designer = (RelationshipDesignerCtrl)form.FindDesignerTab(rel);
                // Tables are set in the relation's property grid, the join's fields in the joins editor's grid.
                var grid = Field<PropertyGrid>(designer, "propertyGrid");
                TypeDescriptor.GetProperties(grid.SelectedObject)["Parent"].SetValue(grid.SelectedObject, ol.Parent);
                TypeDescriptor.GetProperties(grid.SelectedObject)["Child"].SetValue(grid.SelectedObject, ol.Child);
                var editor = designer.joinsEditor;
                Run(editor, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs(editor.AddButton));
                var join = editor.PropertyGrid.SelectedObject;
                TypeDescriptor.GetProperties(join)["ParentField"].SetValue(join, ol.Parent.Fields[0]);
                TypeDescriptor.GetProperties(join)["ChildField"].SetValue(join, ol.Child.Fields[0]);
                Assert.Equal("Orders.Id = Lines.OrderId", rel.Joins.Cast<JoinCondition>().Single().ToString());
                Assert.Same(join, editor.ItemTree.Nodes.Cast<TreeNode>().Single().Tag);
            }
            timer.Stop();
        }

        // A SQLite file made through Mono.Data.Sqlite (Mono's GAC): Customers 1-n Orders, a few rows.
        static string SqliteDb(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".db");
            File.Delete(path);
            var type = Assembly.LoadWithPartialName("Mono.Data.Sqlite").GetType("Mono.Data.Sqlite.SqliteConnection");
            using (var db = (IDbConnection)Activator.CreateInstance(type, "Data Source=" + path))
            {
                db.Open();
                var cmd = db.CreateCommand();
                cmd.CommandText = "CREATE TABLE Customers(Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);" +
                    "CREATE TABLE Orders(Id INTEGER PRIMARY KEY, CustomerId INTEGER NOT NULL REFERENCES Customers(Id), Total DOUBLE)";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO Customers(Name) VALUES(?); INSERT INTO Orders(CustomerId, Total) VALUES(last_insert_rowid(), ?)";
                var p1 = cmd.CreateParameter(); var p2 = cmd.CreateParameter();
                cmd.Parameters.Add(p1); cmd.Parameters.Add(p2);
                foreach (var row in new[] { ("Ann", 10.5), ("Bob", 20.0) }) { p1.Value = row.Item1; p2.Value = row.Item2; cmd.ExecuteNonQuery(); }
            }
            return path;
        }

        static C1CustomConnection Sqlite(Schema schema, string path)
        {
            var conn = new C1CustomConnection(schema) { Name = "Sqlite", ConnectionString = "Data Source=" + path };
            var info = conn.CustomProviderInfo;
            info.AssemblyName = "Mono.Data.Sqlite";
            info.ConnectionTypeName = "Mono.Data.Sqlite.SqliteConnection";
            info.CommandTypeName = "Mono.Data.Sqlite.SqliteCommand";
            info.ParameterTypeName = "Mono.Data.Sqlite.SqliteParameter";
            info.DataAdapterTypeName = "Mono.Data.Sqlite.SqliteDataAdapter";
            return conn;
        }

        [Fact]
        public void TableFieldsAreImportedFromASqliteDatabaseThroughTheCustomConnection()
        {
            var seen = new List<string>();
            var timer = Answer(seen);
            using (var form = new MainForm())
            {
                string path = SqliteDb("028_AppImport");
                var orders = new DbTable(MainForm.SchemaInfo) { Name = "Orders", DbTableName = "Orders", Connection = Sqlite(MainForm.SchemaInfo, path) };
                // The fields editor's import button (load description from the database) of the table's editor.
                MainForm.SchemaDesigner.OpenDbTableEditor(orders, EditorModeKind.Default2);
                var editor = ((EntityDesignerCtrl)form.FindDesignerTab(orders)).fieldsEditor;
                var bar = editor.MainToolBar;
                Run(editor, "toolBar1_ButtonClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[bar.Buttons.Count - 1]));
                Assert.Empty(seen);
                Assert.Equal(new[] { "Id", "CustomerId", "Total" }, orders.Fields.Cast<DbTableField>().Select(f => f.DbFieldName).ToArray());
                Assert.Equal(new[] { typeof(long), typeof(long), typeof(double) }, orders.Fields.Cast<DbTableField>().Select(f => f.Type).ToArray());
                Assert.True(((DbTableField)orders.Fields[0]).PrimaryKey);
                Assert.False(((DbTableField)orders.Fields[1]).PrimaryKey);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void ConnectionsViewAddsACustomConnectionAndItsEditorSetsTheConnectionString()
        {
            using (var form = new MainForm())
            {
                var view = Field<ConnectionsListCtrl>(form, "_connectionsListCtrl");
                Run(view, "menuAddCustomConnection_Click", null, EventArgs.Empty);
                var conn = Assert.IsType<C1CustomConnection>(MainForm.SchemaInfo.Connections.Cast<Connection>().Single());
                Assert.Same(conn, Field<TreeView>(view, "listbConnections").SelectedNode.Tag);
                Run(view, "EditProperty", null, EventArgs.Empty);
                var editor = (ConnectionDesignerCtrl)form.FindDesignerTab(conn);
                Field<TextBox>(editor, "textConnString").Text = "Data Source=x.db";
                Assert.Equal("Data Source=x.db", conn.ConnectionString);
                Assert.Same(conn, Field<PropertyGrid>(editor, "pgdProps").SelectedObject);
            }
        }

        [Fact]
        public void CancellingTheDataLinkDialogKeepsTheConnectionString()
        {
            using (var form = new MainForm())
            {
                var view = Field<ConnectionsListCtrl>(form, "_connectionsListCtrl");
                Run(view, "menuAddOleDbConnection_Click", null, EventArgs.Empty);
                var conn = MainForm.SchemaInfo.Connections.Cast<Connection>().Single();
                Run(view, "EditProperty", null, EventArgs.Empty);
                var editor = (ConnectionDesignerCtrl)form.FindDesignerTab(conn);
                Field<TextBox>(editor, "textConnString").Text = "Data Source=x.mdb";
                // The data link dialog's stand-in answers as cancelled.
                Run(editor, "btnEditConnString_Click", null, EventArgs.Empty);
                Assert.Equal("Data Source=x.mdb", Field<TextBox>(editor, "textConnString").Text);
                Assert.Equal("Data Source=x.mdb", conn.ConnectionString);
            }
        }

        [Fact]
        public void DatabaseTablesViewConnectsThroughTheCustomConnection()
        {
            // The connect dialog is answered OK once; any other dialog (the About box, an error) is noted and closed, the top one first.
            var seen = new List<string>();
            int connects = 0;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (o, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().LastOrDefault(d => !(d is MainForm));
                if (f is DBConnectForm && connects++ == 0) f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick)); else if (f != null) { seen.Add(f.Text); f.Close(); }
            };
            timer.Start();
            using (var form = new MainForm())
            {
                form.Show();
                string path = SqliteDb("028_AppConnect");
                Sqlite(MainForm.SchemaInfo, path);
                var view = Field<TablesListCtrl>(form, "_tablesListCtrl");
                var item = Field<MenuItem>(form, "menuViewItemDBTables");
                bool shown = view.Visible;
                Run(form, "menuViewItemDBTables_Click", item, EventArgs.Empty);
                Assert.NotEqual(shown, view.Visible);
                Run(view, "HandleToolBarButtonClick", null, null);
                Assert.Equal(1, connects);
                Assert.DoesNotContain(C1.Data.Designer.Consts.strCaption, seen);
                // SchemaImporter.Open lists no tables for a custom connection: the view stays empty.
                Assert.Empty(MainForm.SchemaDesigner.DataSetTablesTree().Nodes);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void SchemaMenuConnectWantsAConnectionAndListsNoTablesOfACustomOne()
        {
            var seen = new List<string>();
            // OK with no connection in the schema is refused with a warning and the dialog stays; then OK connects.
            var timer = Answer(seen, Press(), DialogResult.OK, DialogResult.Cancel, Press());
            using (var form = new MainForm())
            {
                var item = Field<MenuItem>(form, "menuItemDBConnect");
                item.PerformClick();
                Assert.Equal(new[] { Consts.strConnectDlg, Consts.strCaption, Consts.strConnectDlg }, seen);
                string path = SqliteDb("028_AppSchemaConnect");
                Sqlite(MainForm.SchemaInfo, path);
                var tree = MainForm.SchemaDesigner.DataSetTablesTree();
                tree.Nodes.Add("Stale");
                item.PerformClick();
                // SchemaImporter.Open lists no tables for a custom connection: the database tables list is emptied.
                Assert.Equal(4, seen.Count);
                Assert.Empty(tree.Nodes);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void ConnectPageKeepsTheConnectionAmongTheRecentOnesAndOffersItsStringByName()
        {
            var seen = new List<string>();
            var timer = Answer(seen, Press(), Press());
            using (var form = new MainForm())
            {
                string path = SqliteDb("028_AppRecent" + Guid.NewGuid().ToString("N"));
                var conn = Sqlite(MainForm.SchemaInfo, path);
                int before = form.RecentConnections.Count;
                var item = Field<MenuItem>(form, "menuItemDBConnect");
                // Connected through the page's schema connection: a copy joins the recent connections, once.
                item.PerformClick();
                item.PerformClick();
                Assert.Equal(new[] { Consts.strConnectDlg, Consts.strConnectDlg }, seen);
                Assert.Equal(before + 1, form.RecentConnections.Count);
                var recent = form.RecentConnections[before];
                Assert.NotSame(conn, recent);
                Assert.Equal(conn.ConnectionString, recent.ConnectionString);
                // A new connection of that type offers it in the connection string box by name; choosing it puts its string in.
                using (var host = new Form())
                {
                    var page = new DBConnectionCtrl();
                    host.Controls.Add(page);
                    host.Show();
                    page.cmbConnections.SelectedIndex = 0;
                    Assert.Equal("", page.ConnectionString);
                    // (the type list fills the drop-down of a custom type with the OLE DB ones: the custom ones are asked for here)
                    Run(page, "UpdateRecentlyUsedConnections", ConnectionTypeEnum.Custom);
                    var box = Field<C1IntelliComboBox>(page, "textConnStr");
                    int at = box.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(recent.Name);
                    Assert.True(at >= 0);
                    box.SelectedIndex = at;
                    Run(box, "OnSelectionChangeCommitted", EventArgs.Empty);
                    Application.DoEvents();
                    Assert.Equal(conn.ConnectionString, page.ConnectionString);
                }
                form.RecentConnections.Remove(recent);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void ConnectPageSavesATypedNewConnectionInTheSchemaWhenAsked()
        {
            using (var form = new MainForm())
            using (var host = new Form())
            {
                var page = new DBConnectionCtrl();
                host.Controls.Add(page);
                host.Show();
                // "Add existing connection" with a typed string and "Save connection in schema" ticked makes a schema connection of the chosen type.
                Field<ComboBox>(page, "comboConnectionType").SelectedItem = Messages.SqlServerProviderName;
                Field<C1IntelliComboBox>(page, "textConnStr").Text = "Data Source=db1;Initial Catalog=Shop";
                Assert.Equal(ConnectionTypeEnum.SqlServer, page.ConnectionType);
                var conn = page.SelectedConnection;
                Assert.IsType<C1SqlServerConnection>(conn);
                Assert.Same(conn, MainForm.SchemaInfo.Connections[conn.Name]);
                Assert.Equal("Data Source=db1;Initial Catalog=Shop", conn.ConnectionString);
                Assert.True(MainForm.SchemaDesigner.IsDirty());
                Assert.Contains(conn.Name, MainForm.SchemaDesigner.ConnectionTree().Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Without the tick the page names no connection of the schema.
                Field<CheckBox>(page, "checkCreateConnection").Checked = false;
                Assert.Null(page.SelectedConnection);
            }
        }

        [Fact]
        public void SchemaMenuImportWantsAConnectionAndImportsNothingFromACustomOne()
        {
            var seen = new List<string>();
            int listed = -1;
            // Connect with no connection is refused with a warning; with the SQLite connection it lists no tables, and OK closes.
            var timer = Answer(seen, Press("OnConnectClick"), DialogResult.OK, DialogResult.Cancel, Press("OnConnectClick"),
                (Action<Form>)(f => { listed = Field<DBImportTablesCtrl>(f, "tablesCtrl").availableTablesList.Items.Count; Press()(f); }));
            using (var form = new MainForm())
            {
                var item = Field<MenuItem>(form, "menuItemImport");
                item.PerformClick();
                Assert.Equal(new[] { Consts.strImportDbDlg, Consts.strCaption, Consts.strImportDbDlg }, seen);
                string path = SqliteDb("028_AppSchemaImport");
                Sqlite(MainForm.SchemaInfo, path);
                MainForm.SchemaDesigner.SetDirtyFlag(false);
                item.PerformClick();
                Assert.Equal(5, seen.Count);
                Assert.Equal(0, listed);
                Assert.Empty(MainForm.SchemaInfo.Tables);
                Assert.False(MainForm.SchemaDesigner.IsDirty());
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void SchemaMenuAddAbsentObjectsAddsTheMissingColumnsOfASqlTable()
        {
            var seen = new List<string>();
            string[] listed = null;
            // Next with nothing to add ticked is refused with a warning; then the query's absent columns are all taken.
            var timer = Answer(seen,
                (Action<Form>)(f => { var page = Field<ImportWelcomeScreenCtrl>(f, "importWelcomeScreenCtrl1"); page.checkBoxFields.Checked = page.checkBoxRelations.Checked = false; Press()(f); }),
                DialogResult.OK,
                (Action<Form>)(f => { Field<ImportWelcomeScreenCtrl>(f, "importWelcomeScreenCtrl1").checkBoxFields.Checked = true; Press()(f); }),
                (Action<Form>)(f =>
                {
                    var pair = Field<DoubleTreeViewCtrl>(Field<ImportNewObjectsCtrl>(f, "importFieldsControl"), "treeViewsPair");
                    listed = pair.LeftTreeView.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(n.Nodes.Cast<TreeNode>().Select(c => c.Text))).ToArray();
                    Field<Button>(pair, "addAllButton").PerformClick();
                    Press()(f);
                }));
            using (var form = new MainForm())
            {
                string path = SqliteDb("028_AppSchemaAbsent");
                var totals = new DbTable(MainForm.SchemaInfo) { Name = "Totals", DataMode = DataModeEnum.SqlBased, Connection = Sqlite(MainForm.SchemaInfo, path), SelectCommandText = "SELECT Id, Total FROM Orders" };
                new DbTableField(totals) { Name = "Id", DbFieldName = "Id" };
                Field<MenuItem>(form, "menuItem13").PerformClick();
                Assert.Equal(new[] { "Add absent database objects", Consts.messageBoxCaption, "Add absent database objects", "Add absent database objects" }, seen);
                // The custom connection lists no database tables; the SQL table's result set gives its absent column.
                Assert.Equal(new[] { "Totals" + Consts.resultSetLabel, "Total" }, listed);
                Assert.Equal(new[] { "Id", "Total" }, totals.Fields.Cast<DbTableField>().Select(f => f.DbFieldName));
                Assert.Equal(typeof(double), ((DbTableField)totals.Fields[1]).Type);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void SchemaMenuCompareReportsTheTablesAgainstTheCustomConnectionsDatabase()
        {
            var seen = new List<string>();
            // The About box that the shown form opens is closed; the comparison runs first on a custom connection whose
            // provider is not yet named, then on the SQLite one.
            var timer = Answer(seen, DialogResult.Cancel, Press(),
                (Action<Form>)(f => { ((DiffToolForm)f).checkAllControl1.connectionCombo.SelectedIndex = 1; Press()(f); }));
            using (var form = new MainForm())
            {
                form.Show();
                new C1CustomConnection(MainForm.SchemaInfo) { Name = "Blank" };
                string path = SqliteDb("028_AppSchemaCompare");
                var conn = Sqlite(MainForm.SchemaInfo, path);
                new DbTable(MainForm.SchemaInfo) { Name = "Orders", DbTableName = "Orders", Connection = conn };
                var totals = new DbTable(MainForm.SchemaInfo) { Name = "Totals", DataMode = DataModeEnum.SqlBased, Connection = conn, SelectCommandText = "SELECT Id, Total FROM Orders" };
                new DbTableField(totals) { Name = "Id", DbFieldName = "Id" };
                new DbTableField(totals) { Name = "Gone", DbFieldName = "Gone" };
                var output = ((OutputCtrl)Field<VerificationCtrl>(form, "_verificationCtrl").ItemsControl)._outputView;
                output.Nodes.Add("Earlier");
                var item = Field<MenuItem>(form, "menuItem3");
                item.PerformClick();
                // The connection error is reported and the run ends.
                Assert.Equal(new[] { "Comparing objects from Blank...", "Connection error: Could not connect to Blank. Error message: Data provider DLL name (CustomProviderInfo.AssemblyName) not specified" },
                    output.Nodes.Cast<TreeNode>().Select(n => n.Text));
                item.PerformClick();
                Assert.Equal(3, seen.Count);
                // The custom connection lists no database tables: the bound table is reported absent from the database;
                // the SQL table's query is run and its columns compared with its fields.
                Assert.Equal(new[] { "Comparing objects from Sqlite...", "Error: Bound schema table Orders has no corresponding database table 'Orders'.",
                    "Table SQL (Schema table name: Totals) errors/warnings", "Comparison finished. Total 2 error(s), 4 warning(s)." },
                    output.Nodes.Cast<TreeNode>().Select(n => n.Text));
                var sql = output.Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                Assert.Contains("Warning: Field SQL.Total does not exist in the schema table.", sql);
                Assert.Contains("Error: SQL-based schema field Totals.Gone has incorrect DbFieldName property.", sql);
                File.Delete(path);
            }
            timer.Stop();
        }

        [Fact]
        public void ACompareWithoutColumnPropertiesFindsTheSqlTablesFields()
        {
            var schema = new Schema();
            string path = SqliteDb("028_AppCompareNoProperties");
            var totals = new DbTable(schema) { Name = "Totals", DataMode = DataModeEnum.SqlBased, Connection = Sqlite(schema, path), SelectCommandText = "SELECT Id, Total FROM Orders" };
            new DbTableField(totals) { Name = "Id", DbFieldName = "Id" };
            var diffTree = typeof(MainForm).GetField("m_diffTree", BindingFlags.Static | BindingFlags.NonPublic);
            object saved = diffTree.GetValue(null);
            using (var output = new TreeView())
            {
                diffTree.SetValue(null, output);
                output.CreateControl();
                new DiffChecker(schema, totals.Connection, true, false) { CheckColumnProperties = false }.Execute(output);
                Application.DoEvents();
                diffTree.SetValue(null, saved);
                // Only the query's column that no field names is reported; the field Id is found.
                Assert.Equal(new[] { "Comparing objects from Sqlite...", "Table SQL (Schema table name: Totals) errors/warnings", "Comparison finished. Total 0 error(s), 1 warning(s)." },
                    output.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Warning: Field SQL.Total does not exist in the schema table." }, output.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
            File.Delete(path);
        }

        [Fact]
        public void SchemaMenuClearAsksFirstAndEmptiesTheSchema()
        {
            var seen = new List<string>();
            var timer = Answer(seen, DialogResult.No, DialogResult.Yes);
            using (var form = new MainForm())
            {
                OrdersAndLines();
                new DataSetDef(MainForm.SchemaInfo) { Name = "Sales" };
                form.RefreshSchemaViews();
                var output = ((OutputCtrl)Field<VerificationCtrl>(form, "_verificationCtrl").ItemsControl)._outputView;
                output.Nodes.Add("Earlier");
                MainForm.SchemaDesigner.SetDirtyFlag(false);
                var item = Field<MenuItem>(form, "menuEditItemClear");
                // No keeps everything.
                item.PerformClick();
                Assert.Equal(2, MainForm.SchemaInfo.Tables.Count);
                Assert.False(MainForm.SchemaDesigner.IsDirty());
                item.PerformClick();
                Assert.Equal(new[] { Consts.strCaption, Consts.strCaption }, seen);
                Assert.Empty(MainForm.SchemaInfo.Tables);
                Assert.Empty(MainForm.SchemaInfo.Relations);
                Assert.Empty(MainForm.SchemaInfo.DataSetDefs);
                Assert.All(MainForm.SchemaDesigner.TableTree().Nodes.Cast<TreeNode>(), n => Assert.Empty(n.Nodes));
                Assert.Empty(output.Nodes);
                Assert.True(MainForm.SchemaDesigner.IsDirty());
            }
            timer.Stop();
        }

        [Fact]
        public void ImportDialogsTablesPageMovesTablesBetweenItsLists()
        {
            using (var form = new MainForm())
            using (var import = new DBImportForm())
            {
                var page = Field<C1.Data.Designer.DBImportTablesCtrl>(import, "tablesCtrl");
                page.availableTablesList.Items.AddRange(new object[] { "Orders", "Lines", "Items" });
                page.availableTablesList.SelectedItem = "Orders";
                Run(page, "btnAdd_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Items", "Lines" }, page.availableTablesList.Items.Cast<string>());
                Run(page, "btnAddAll_Click", null, EventArgs.Empty);
                Assert.Empty(page.availableTablesList.Items);
                page.selectedTablesList.SelectedItem = "Lines";
                Run(page, "btnRemove_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Items", "Orders" }, page.selectedTablesList.Items.Cast<string>());
                Assert.Equal(new[] { "Lines" }, page.availableTablesList.Items.Cast<string>());
                Run(page, "btnRemoveAll_Click", null, EventArgs.Empty);
                Assert.Empty(page.selectedTablesList.Items);
                // Nothing chosen: OK closes the dialog and leaves the schema as it was.
                Run(import, "OnOkClick", null, EventArgs.Empty);
                Assert.Equal(DialogResult.Cancel, import.DialogResult);
            }
        }
    }

    /// <summary>
    /// 026_Rowsets' pieces of the data library that the build joins: the sort expression of a view (KeyIndex) and the
    /// forward-only reader over a DataTable.
    /// </summary>
    public class RowsetsTests
    {
        [Fact]
        public void SortExpressionIsParsedIntoColumnsAndWrittenBack()
        {
            var sort = new KeyIndex(null);
            sort.SetSort("[Order Date] desc; Name ,Qty ASC");
            Assert.Equal(new[] { "Order Date", "Name", "Qty" }, sort.Cast<IndexEntry>().Select(e => e.GetColumnName()));
            Assert.Equal(new[] { true, false, false }, sort.Cast<IndexEntry>().Select(e => e.IsDescending()));
            Assert.Equal("Order Date DESC, Name, Qty", sort.ToString());
            sort.SetSort("");
            Assert.Equal(0, sort.Count);
        }

        // a row's null value, read as a Guid or TimeSpan column's value, is the type's empty value, not DBNull
        [Fact]
        public void ANullGuidOrTimeSpanReadsAsItsEmptyValue()
        {
            var converter = new C1.Data.Design.UniversalNullValueConverter();
            Assert.Equal(Guid.Empty, converter.ConvertTo(null, null, DBNull.Value, typeof(Guid)));
            Assert.Equal(TimeSpan.Zero, converter.ConvertTo(null, null, DBNull.Value, typeof(TimeSpan)));
        }

        // a Decimal total that first receives integers stays Decimal, so dividing it does not truncate
        [Fact]
        public void ADecimalTotalOfIntegersDividesWithoutTruncating()
        {
            var nm = new TypedExpression("", typeof(decimal));
            var total = new ExpressionValue(null, typeof(decimal), nm);
            total.Add2(new ExpressionValue(1, nm));
            total.Add2(new ExpressionValue(2, nm));
            total.Divide(new ExpressionValue(2, nm));
            Assert.Equal(1.5m, total.Value);
        }

        [Fact]
        public void ARowsetStartedInASessionKeepsItsColumnsAndBuildsNoRulesWithoutADataSet()
        {
            var table = new DbTable(new Schema()) { Name = "Orders" };
            var total = new DbTableField(table) { Name = "Total", DataType = "System.Int32" };
            total.Calculations.Add(new FieldCalculationInfo { Expression = "1" });
            total.Constraints.Add(new ConstraintInfo { Expression = "Total > 0" });
            var rowset = new SimpleEntityRowset("Orders", table);
            EntityItem column = rowset.AddColumn(total);
            // A session of no client data set (the designer's) starts the rowset: its columns stay its own,
            // and the field's calculations and constraints are built only for a client data set.
            rowset.Initialize(new C1.Data.InternalImpl.RowsetSession(null, new DataSet(), new DataSet()), new DataSet());
            Assert.Same(rowset, column.GetOwner());
            Assert.Equal(0, column.GetIndex());
            Assert.Null(column.GetFieldChecker());
        }

        [Fact]
        public void ARowsetsBoundPropertiesAreReadOnlyWhereTheSchemaSaysUserReadOnly()
        {
            var table = new DbTable(new Schema()) { Name = "Orders" };
            var rowset = new SimpleEntityRowset("Orders", table);
            rowset.AddColumn(new DbTableField(table) { Name = "Id", DataType = "System.Int32" });
            rowset.AddColumn(new DbTableField(table) { Name = "Total", DataType = "System.Int32", UserReadOnly = true });
            PropertyDescriptorCollection properties = ((ITypedList)rowset.GetItems()).GetItemProperties(null);
            Assert.False(properties["Id"].IsReadOnly);
            Assert.True(properties["Total"].IsReadOnly);
            table.UserReadOnly = true;
            Assert.True(((ITypedList)rowset.GetItems()).GetItemProperties(null)["Id"].IsReadOnly);
        }

        // A rowset of one Int32 field over its own schema table, started in a session of no client data set;
        // "extra" adds a storage column (a link's row number column) and gives its index.
        static SimpleEntityRowset StartedRowset(string name, C1.Data.InternalImpl.RowsetSession session, DataSet ds, out int extra)
        {
            var table = new DbTable(new Schema()) { Name = name };
            var rowset = new SimpleEntityRowset(name, table);
            rowset.AddColumn(new DbTableField(table) { Name = "Id", DataType = "System.Int32" });
            extra = rowset.AddColumn("ParentRow", typeof(int));
            rowset.Initialize(session, ds);
            return rowset;
        }

        [Fact]
        public void RemovingAParentRowUnlinksOrDeletesItsChildRowsAndRenumbersTheRest()
        {
            var session = new C1.Data.InternalImpl.RowsetSession(null, new DataSet(), new DataSet());
            var ds = new DataSet();
            var customers = StartedRowset("Customers", session, ds, out _);
            var orders = StartedRowset("Orders", session, ds, out int key);
            var lines = StartedRowset("Lines", session, ds, out int lineKey);
            for (int i = 0; i < 3; i++) customers.AddRow(new object[] { 10 + i, -1 }, true);
            foreach (int parent in new[] { 0, 1, 2, 2 }) orders.AddRow(new object[] { orders.GetItems().Count, parent }, true);
            foreach (int parent in new[] { 0, 2, 3 }) lines.AddRow(new object[] { lines.GetItems().Count, parent }, true);
            // Orders point at customers by row number; lines belong to their order (a parent relation).
            var byCustomer = new IndexedRowBinding(orders, customers, null, key);
            customers.RegisterLink(byCustomer);
            var byOrder = new ParentRelationBinding(lines, orders, null, lineKey, null, "");
            orders.RegisterLink(byOrder);

            // Customer 0 goes: its order is unlinked (-1), the others' row numbers move down.
            customers.RemoveItemAt(0);
            Assert.Equal(new[] { 11, 12 }, customers.GetItems().Cast<DataItem>().Select(i => (int)i.StorageRow["Id"]));
            Assert.Equal(new[] { 0, 1 }, customers.GetItems().Cast<DataItem>().Select(i => i.RowNo));
            Assert.Equal(new[] { -1, 0, 1, 1 }, orders.GetItems().Cast<DataItem>().Select(i => (int)i.StorageRow[key]));

            // Order 2 goes: its line is deleted with it and leaves the lines rowset; the line of order 3 now points at 2.
            orders.RemoveItemAt(2);
            Assert.Equal(new[] { 0, 1, 3 }, orders.GetItems().Cast<DataItem>().Select(i => (int)i.StorageRow["Id"]));
            Assert.Equal(new[] { 0, 2 }, lines.GetItems().Cast<DataItem>().Select(i => (int)i.StorageRow["Id"]));
            Assert.Equal(new[] { 0, 1 }, lines.GetItems().Cast<DataItem>().Select(i => i.RowNo));
            Assert.Equal(new[] { 0, 2 }, lines.GetItems().Cast<DataItem>().Select(i => (int)i.StorageRow[lineKey]));
        }

        // A joined view's rows may be deleted as its leaf table allows deleting, whatever it allows of adding.
        [Fact]
        public void AJoinedViewAllowsRemovingAsItsLeafTableAllowsDeleting()
        {
            var schema = new Schema();
            var leaf = new DbTable(schema) { Name = "Lines", AllowDelete = false };
            var composite = new CompositeTable(schema) { Name = "OrderLines" };
            var leafView = new TableView(composite.CompositeTableDef, leaf);
            composite.CompositeTableDef.TableViews.Add(leafView);
            var complex = new ComplexDiagramEntityRowset("OrderLines", new TableView { Table = composite }).ComplexEntity;
            complex.AddSimpleEntity(new SimpleEntityRowset("Lines", leaf), null, leafView, null, "Lines");
            var rows = (IBindingList)complex.GetItems();
            Assert.True(rows.AllowNew);
            Assert.False(rows.AllowRemove);
        }

        // A data table's AddNew adds a new row of its own and tells the bound lists it was added.
        [Fact]
        public void ADataTablesAddNewAddsANewRow()
        {
            var rowset = StartedRowset("Orders", new C1.Data.InternalImpl.RowsetSession(null, new DataSet(), new DataSet()), new DataSet(), out _);
            rowset.AddRow(new object[] { 1, -1 }, true);
            var added = new List<ListChangedType>();
            ((IBindingList)rowset.GetItems()).ListChanged += (s, e) => added.Add(e.ListChangedType);
            C1DataRow first = ((DataItem)rowset.GetItems()[0]).UserRowObj;
            C1DataRow row = rowset.GetExtendedTable().AddNew();
            Assert.NotSame(first, row);
            Assert.Equal(2, rowset.GetItems().Count);
            Assert.Contains(ListChangedType.ItemAdded, added);
        }

        [Fact]
        public void AFieldEditIsWrittenToItsRow()
        {
            var rowset = StartedRowset("Orders", new C1.Data.InternalImpl.RowsetSession(null, new DataSet(), new DataSet()), new DataSet(), out _);
            rowset.AddRow(new object[] { 1, -1 }, true);
            var item = (DataItem)rowset.GetItems()[0];
            item.SetValue(0, 5);
            Assert.Equal(5, (int)item.StorageRow["Id"]);
        }

        // A diagram session (no data set) whose exposed data set holds one started rowset, rows Id 1..3 loaded.
        static C1.Data.InternalImpl.DiagramSession SessionWithOrders(out SimpleEntityRowset orders, out int extra)
        {
            var session = new C1.Data.InternalImpl.DiagramSession(null, null, new DataSetDef());
            orders = StartedRowset("Orders", session.RowsetSession, session.ExposedDataSet, out extra);
            foreach (int id in new[] { 1, 2, 3 }) orders.AddRow(new object[] { id, 0 }, true);
            DataTable storage = orders.GetStorage();
            storage.PrimaryKey = new[] { storage.Columns["Id"] };
            return session;
        }

        [Fact]
        public void ASessionsChangesAreCollectedAndAppliedToAnotherSession()
        {
            var source = SessionWithOrders(out SimpleEntityRowset orders, out int extra);
            orders.GetStorage().Rows.Find(2)[extra] = 7;
            orders.GetStorage().Rows.Find(3).Delete();
            orders.AddRow(new object[] { 4, 0 }, false);

            // 026's DiagramChangeApplier.CollectChanges, as DiagramSession.GetChanges calls it.
            C1.Data.InternalImpl.DataSetChanges changes = source.GetChanges();
            DataTable updates = changes.EntityAddsAndUpdates.Tables["Orders"];
            Assert.Equal(new[] { 2, 4 }, updates.Rows.Cast<DataRow>().Select(r => (int)r["Id"]).OrderBy(i => i));
            Assert.Empty(updates.Constraints.OfType<ForeignKeyConstraint>());
            Assert.Equal(new[] { 3 }, changes.EntityDeletes.Tables["Orders"].Rows.Cast<DataRow>().Select(r => (int)r["Id"]));

            // Applied to a session holding the same rows: the modified row takes the values, the added row
            // comes in as a new item, the deleted row is deleted.
            var target = SessionWithOrders(out SimpleEntityRowset copy, out _);
            new C1.Data.InternalImpl.DiagramChangeApplier(target).ApplyChanges(changes);
            DataTable result = copy.GetStorage();
            Assert.Equal(7, (int)result.Rows.Find(2)[extra]);
            Assert.Equal(DataRowState.Deleted, result.Rows[2].RowState);
            Assert.Equal(4, copy.GetItems().Count);
            Assert.Equal(4, (int)((DataItem)copy.GetItems()[3]).StorageRow["Id"]);
        }

        [Fact]
        public void AModifiedRowWithNoLocalMatchIsNotApplied()
        {
            var source = SessionWithOrders(out SimpleEntityRowset orders, out int extra);
            orders.GetStorage().Rows.Find(3)[extra] = 9;
            C1.Data.InternalImpl.DataSetChanges changes = source.GetChanges();
            var target = SessionWithOrders(out SimpleEntityRowset copy, out _);
            copy.GetStorage().Rows.Find(3).Delete();
            copy.GetStorage().AcceptChanges();

            new C1.Data.InternalImpl.DiagramChangeApplier(target).ApplyChanges(changes);
            Assert.Null(copy.GetStorage().Rows.Find(3));
            Assert.Null(source.GetChanges().EntityDeletes);
        }

        [Fact]
        public void AServerCascadeContextNeedsACascadingRelationWhoseRowsetsTheSessionHolds()
        {
            var schema = new Schema();
            var customers = new DbTable(schema) { Name = "Customers" };
            var orders = new DbTable(schema) { Name = "Orders" };
            var relation = new SimpleRelation(customers, orders) { UpdateCascadeServer = true, UpdateCascadeRule = ReferentialIntegrityRuleEnum.None };
            var session = new C1.Data.InternalImpl.DiagramSession(null, null, new DataSetDef());
            // 026's CascadeUpdateContext, as DiagramSession.MergeData asks for it after an update.
            Assert.Null(CascadeUpdateContext.Create(session, relation));
            // A cascading relation, but the session holds no rows of its tables: nothing to pair.
            relation.UpdateCascadeRule = ReferentialIntegrityRuleEnum.Cascade;
            Assert.Null(CascadeUpdateContext.Create(session, relation));
            // Once it holds rows of both (joined by no field here), the context is made; no row pair follows
            // a parent's key, so nothing is paired; without a server cascade there is none.
            var customerRows = StartedRowset("Customers", session.RowsetSession, session.ExposedDataSet, out _);
            var orderRows = StartedRowset("Orders", session.RowsetSession, session.ExposedDataSet, out _);
            customerRows.AddRow(new object[] { 1, -1 }, true);
            orderRows.AddRow(new object[] { 1, 0 }, true);
            session.AddEntity(customers, customerRows);
            session.AddEntity(orders, orderRows);
            CascadeUpdateContext context = CascadeUpdateContext.Create(session, relation);
            Assert.Same(orderRows, context.ChildView);
            Assert.Empty(context.CascadePairs);
            relation.UpdateCascadeRule = ReferentialIntegrityRuleEnum.None;
            Assert.Null(CascadeUpdateContext.Create(session, relation));
            relation.UpdateCascadeRule = ReferentialIntegrityRuleEnum.Cascade;
            relation.UpdateCascadeServer = false;
            Assert.Null(CascadeUpdateContext.Create(session, relation));
        }

        // An edited row of a rowset linking to another rowset is Modified, though its linked row is unchanged.
        [Fact]
        public void AnEditedRowWithALinkIsModified()
        {
            var session = new C1.Data.InternalImpl.RowsetSession(null, new DataSet(), new DataSet());
            var ds = new DataSet();
            var customers = StartedRowset("Customers", session, ds, out _);
            var orders = StartedRowset("Orders", session, ds, out int key);
            customers.AddRow(new object[] { 10, -1 }, true);
            orders.AddRow(new object[] { 0, 0 }, true);
            new IndexedRowBinding(orders, customers, null, key);
            var order = (DataItem)orders.GetItems()[0];
            Assert.Equal(DataRowStateEnum.Unchanged, order.RowState);
            order.StorageRow["Id"] = 1;
            Assert.Equal(DataRowStateEnum.Modified, order.RowState);
        }

        // A new connection string sets the dialect from the defaults, not over the previous provider's settings.
        [Fact]
        public void AnOleDbConnectionsDialectFollowsItsNewProvider()
        {
            var connection = new C1OleDbConnection(new Schema());
            connection.ConnectionString = "Provider=SQLOLEDB;Data Source=db";
            Assert.Equal(IdentityColumnRetrieveModeEnum.InInsertCommand, connection.SqlInfo.IdentityColumnRetrieveMode);
            connection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=db.mdb";
            Assert.Equal(IdentityColumnRetrieveModeEnum.AfterInsertCommand, connection.SqlInfo.IdentityColumnRetrieveMode);
            Assert.True(connection.SqlInfo.AlwaysEscapeNames);
            connection.ConnectionString = "Provider=MySQLProv;Data Source=db";
            Assert.False(connection.SqlInfo.AlwaysEscapeNames);
        }

        public class Note { public string Text { get; set; } }

        // The schema's XML serializer skips an unknown empty element alone and writes a namespace prefix as given.
        [Fact]
        public void TheSerializerSkipsAnUnknownEmptyElementAndWritesNamespacePrefixes()
        {
            var serializer = new C1.Util.Xml.Serialization.Serializer();
            var note = (Note)serializer.Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Note><Extra /><Text>a</Text></Note>")), typeof(Note));
            Assert.Equal("a", note.Text);
            var namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
            namespaces.Add("x", "urn:x");
            var stream = new MemoryStream();
            serializer.Serialize(stream, note, namespaces);
            Assert.Contains("xmlns:x=\"urn:x\"", System.Text.Encoding.UTF8.GetString(stream.ToArray()));
        }

        [Fact]
        public void AutoincrementingTheBuildTakesAShortOrMissingFileVersion()
        {
            var options = new DataLibraryOptions { IncludeVersion = true, AutoincrementBuild = true };
            options.VersionInfo["AssemblyFileVersion"] = "1.2";
            options.IncrementAssemblyRevision();
            Assert.Equal("1.2.0.0", options.VersionInfo["AssemblyFileVersion"]);
            options.VersionInfo.Remove("AssemblyFileVersion");
            options.IncrementAssemblyRevision();
            Assert.Null(options.VersionInfo["AssemblyFileVersion"]);
        }

        [Fact]
        public void TheClipboardNamesTheTypeOfWhatItHolds()
        {
            var clipboard = new SchemaClipboard();
            Assert.Null(clipboard.StoredDataType);
            clipboard.CopyEntityFields(new System.Collections.ArrayList { new DbTableField(new DbTable(new Schema())) { Name = "Id", DataType = "System.Int32" } });
            Assert.Equal(typeof(DbTableField), clipboard.StoredDataType);
            clipboard.CopyDataTables(new System.Collections.ArrayList { new DataTable("Orders") });
            Assert.Equal(typeof(DataSet), clipboard.StoredDataType);
        }

        [Fact]
        public void ASqlServerConnectionIsDescribedByItsServerAndDatabase()
        {
            var connection = new C1SqlServerConnection { ConnectionString = "Data Source=SRV1;Database=Sales" };
            Assert.Equal("SQL Server:SRV1.Sales", connection.ConnectionStringDesc);
        }

        [Fact]
        public void UnboundReaderReadsTheTableForwardAndClosingDisposesIt()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(1, "Ann");
            table.Rows.Add(2, DBNull.Value);
            var reader = new UnboundDataReader(table);
            var disposed = false;
            table.Disposed += (s, e) => disposed = true;

            Assert.True(reader.Read());
            Assert.Equal("Ann", reader.GetString(reader.GetOrdinal("Name")));
            Assert.True(reader.Read());
            Assert.True(reader.IsDBNull(1));
            Assert.False(reader.Read());
            Assert.False(reader.Read());
            reader.Close();
            Assert.True(reader.IsClosed);
            Assert.True(disposed);
        }
    }
}
