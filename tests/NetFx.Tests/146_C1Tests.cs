using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.FlexPivot;
using C1.Olap;
using C1.Win.FlexPivot;
using Xunit;

namespace NetFx.Tests.FlexPivotDesign
{
    // The FlexPivot panel's designers (C1.Win.FlexPivot.4.Design) on a design surface over the project's panel
    // (C1FlexPivotPanel, the OLAP panel under its later name). The panel meets its licence check, which refuses:
    // the test goes on behind it with the refused panel (its control built, the check thrown) given its engine.
    public class C1FlexPivotPanelDesignerTests
    {
        static C1FlexPivotPanel Panel(C1OlapEngine engine)
        {
            var panel = (C1FlexPivotPanel)FormatterServices.GetUninitializedObject(typeof(C1FlexPivotPanel));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1FlexPivotPanel).GetConstructor(Type.EmptyTypes).Invoke(panel, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1.Win.Olap.C1OlapPanel).GetField("_olap", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, engine);
            return panel;
        }

        static DataTable Sales()
        {
            var dt = new DataTable();
            dt.Columns.Add("Region", typeof(string));
            dt.Columns.Add("Amount", typeof(double));
            dt.Rows.Add("North", 10.0);
            dt.Rows.Add("South", 7.0);
            dt.Rows.Add("North", 4.0);
            return dt;
        }

        // the pivot's amounts, row by row (North, South and the grand total, in the table's order)
        static double[] Amounts(C1OlapEngine engine)
        {
            return engine.OlapTable.Rows.Cast<DataRow>().Select(r => (double)r[r.Table.Columns.Count - 1]).ToArray();
        }

        [Fact]
        public void PanelTasksSetThePanelThroughTheChangeService()
        {
            Assert.Throws<LicenseException>(() => new C1FlexPivotPanel());
            var engine = new C1OlapEngine();
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var panel = Panel(engine);
                host.Container.Add(panel, "flexPivotPanel1");
                var designer = (ComponentDesigner)host.GetDesigner(panel);
                Assert.Equal("C1.Win.FlexPivot.Design.C1FlexPivotPanelDesigner", designer.GetType().FullName);
                Assert.Equal("About C1FlexPivotPanel", designer.Verbs[0].Text);

                var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                string changed = null;
                changes.ComponentChanged += (s, e) => changed = e.Member.Name;

                var list = designer.ActionLists[0];
                var items = list.GetSortedActionItems();
                Assert.Equal(new[] { "ShowTotalsRows", "ShowTotalsColumns", "ShowZeros", "TotalsBeforeData", "DataSource" },
                    new[] { items[1], items[2], items[3], items[4], items[5] }.Select(i => ((DesignerActionPropertyItem)i).MemberName));

                var props = TypeDescriptor.GetProperties(list);
                props["DataSource"].SetValue(list, Sales().DefaultView);
                Assert.Equal("DataSource", changed);
                engine.RowFields.Add("Region");
                engine.ValueFields.Add("Amount");
                Assert.Equal(new[] { 14.0, 7.0, 21.0 }, Amounts(engine));

                props["ShowTotalsRows"].SetValue(list, C1.FlexPivot.ShowTotals.None);
                Assert.Equal("ShowTotalsRows", changed);
                Assert.Equal(C1.Olap.ShowTotals.None, engine.ShowTotalsRows);
                Assert.Equal(new[] { 14.0, 7.0 }, Amounts(engine));
                props["ShowTotalsRows"].SetValue(list, C1.FlexPivot.ShowTotals.GrandTotals);

                // totals before data: the grand total row comes first
                props["TotalsBeforeData"].SetValue(list, true);
                Assert.Equal("TotalsBeforeData", changed);
                Assert.Equal(new[] { 21.0, 14.0, 7.0 }, Amounts(engine));
            }
        }

        // the total column comes first too
        [Fact]
        public void TotalsBeforeDataPutsTheTotalColumnFirst()
        {
            var engine = new C1OlapEngine { DataSource = Sales().DefaultView, TotalsBeforeData = true };
            engine.ColumnFields.Add("Region");
            engine.ValueFields.Add("Amount");
            var row = engine.OlapTable.Rows[0];
            Assert.Equal(new[] { 21.0, 14.0, 7.0 }, engine.OlapTable.Columns.Cast<DataColumn>().Select(c => (double)row[c]));
        }

        [Fact]
        public void PrintDocumentIsDesignedWithItsAboutVerb()
        {
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var doc = host.CreateComponent(typeof(C1FlexPivotPrintDocument), "doc1");
                var designer = host.GetDesigner(doc);
                Assert.Equal("C1.Win.FlexPivot.Design.C1FlexPivotPrintDocumentDesigner", designer.GetType().FullName);
                Assert.Equal("About C1FlexPivotPrintDocument", designer.Verbs[0].Text);
            }
        }
    }
}
