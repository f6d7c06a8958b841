using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.DataFilter;
using C1.Win.DataFilter;

namespace Examples
{
    /// <summary>
    /// 505_C1: the data filter. Its licence check refuses it first; then the control (behind that check, as the
    /// internal constructor makes it) is put on a form and given a list of people: it generates a filter for each
    /// property (checklists for the strings, a range for the age, a Boolean filter, a date range), and checking
    /// values, narrowing the range and setting the Boolean value filter the list, printed after each step; its view gives
    /// each filter a row with the filter's panel, and checking a value in the City panel and typing a bound in the Age
    /// panel filter the list too. Then the
    /// filter editor C1FilterEditor, refused by its licence check at run and design time, past it filters the list by a
    /// group of conditions joined with Or; its tree of conditions (FilterTreeView) is refused by the tree view's licence
    /// check, and past it a group node's panel switches the group from And to Or.
    /// </summary>
    public static class DataFilter
    {
        public class Person
        {
            public string Name { get; set; }
            public string City { get; set; }
            public int Age { get; set; }
            public bool Member { get; set; }
            public DateTime Joined { get; set; }
        }

        public static void Run(string[] args)
        {
            // no message loop runs: a control must not install the Windows Forms context, or awaited filtering would
            // wait for that loop
            WindowsFormsSynchronizationContext.AutoInstall = false;
            try
            {
                new PriteVel();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("PriteVel refused by the licence check: " + e.Message);
            }
            // design time: the designer host creates the component (and its PriteVelDesigner)
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                try
                {
                    var designed = host.CreateComponent(typeof(PriteVel));
                    Console.WriteLine("designer: " + host.GetDesigner(designed).GetType().Name);
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time PriteVel refused by the licence check: " + e.GetType().Name);
                }
            }
            var people = new ObservableCollection<Person>
            {
                new Person { Name = "Ann", City = "Oslo", Age = 31, Member = true, Joined = new DateTime(2020, 1, 5) },
                new Person { Name = "Bob", City = "Rome", Age = 25, Member = false, Joined = new DateTime(2021, 3, 9) },
                new Person { Name = "Cid", City = "Oslo", Age = 47, Member = true, Joined = new DateTime(2019, 7, 1) },
                new Person { Name = "Dan", City = "Lima", Age = 19, Member = false, Joined = new DateTime(2022, 11, 20) },
            };
            using (var form = new Form())
            using (var filter = (PriteVel)Activator.CreateInstance(typeof(PriteVel),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null))
            {
                form.Controls.Add(filter);
                filter.AutoApply = false;
                filter.FilterChanged += (s, e) => Console.WriteLine("  changed: " + e.Filter.PropertyName);
                filter.DataSource = people;
                foreach (var f in filter.Filters)
                    Console.WriteLine("filter " + f.HeaderText + ": " + f.GetType().Name);
                Print(filter, "at first (the Boolean filter ignores its default and applies its value false)");

                var member = (BoolFilter)filter.Filters.First(f => f.PropertyName == "Member");
                member.SetValue(true, false);
                var city = (ChecklistFilter)filter.Filters.First(f => f.PropertyName == "City");
                Console.WriteLine("City values: " + string.Join(", ", city.Items.Select(i => i.DisplayValue)));
                city.Items.First(i => (string)i.Value == "Oslo").Selected = true;
                Print(filter, "members in Oslo");

                var age = (RangeFilter)filter.Filters.First(f => f.PropertyName == "Age");
                age.Maximum = 100;
                age.SetUpperValue(40, false);
                Print(filter, "members in Oslo up to 40");
                Console.WriteLine("expression: " + filter.GetFilterExpression());

                // the control's view: a row a filter with the filter's panel; the panels edit the filters
                form.Show();
                var rows = ((C1.Framework.Element)filter.View.Children[1]).Children.Cast<FilterColumn2>().ToList();
                foreach (var row in rows)
                    Console.WriteLine("view row " + row.Filter.HeaderText + ": " + row.Editor.GetType().Name);
                var cityPanel = (ChecklistFilterPanel)rows.First(r => r.Filter == city).Editor;
                cityPanel.GetVisibleElements().OfType<SelectAllElement>().First(e => e._displayValue == "Rome").Checked = true;
                Print(filter, "members in Oslo or Rome up to 40, Rome checked in the City panel");
                member.SetValue(false, false);
                var agePanel = (RangeFilterPanel)rows.First(r => r.Filter == age).Editor;
                var lower = (NumericSpinner)agePanel.GetVisibleElements()[0].GetParentOfType(typeof(NumericSpinner));
                lower.Value = 22;
                Print(filter, "non-members in Oslo or Rome from 22 (typed in the Age panel) to 40");
            }

            // the filter editor: its licence check refuses it too, at run time and at design time
            try
            {
                new C1FilterEditor();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1FilterEditor refused by the licence check: " + e.Message);
            }
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1FilterEditor));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1FilterEditor refused by the licence check: " + e.GetType().Name);
                }
            }
            // past the check (the internal constructor): a group of conditions joined with Or, made in the editor's
            // controller's tree and handed to the editor as an expression
            using (var form = new Form())
            using (var editor = (C1FilterEditor)Activator.CreateInstance(typeof(C1FilterEditor),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null))
            using (var tree = new FilterController())
            {
                form.Controls.Add(editor);
                editor.ListingProperty += (s, e) => e.Name = e.Name.ToUpperInvariant();
                editor.DataSource = people;
                var group = new FilterGroup { NodeType = C1.DataCollection.FilterCombination.Or };
                group.Filters.Add(new FilterCondition { PropertyName = "Age", FilterOperation = C1.DataCollection.FilterOperation.LessThan, Value = 20 });
                group.Filters.Add(new FilterCondition { PropertyName = "City", FilterOperation = C1.DataCollection.FilterOperation.Equal, Value = "Rome" });
                tree.RootFilter.Filters.Add(group);
                editor.Expression = tree.RootFilter.ToExpression();
                editor.ApplyFilter();
                Console.WriteLine("editor: Age < 20 or City = Rome: " + string.Join(", ", editor.FilteredItems.Cast<Person>().Select(p => p.Name)));
            }

            // the editor's tree of conditions (FilterTreeView, a C1TreeView with the suite's runtime key): the tree
            // view's licence check refuses it; past it, a group node's panel switches the group from And to Or
            using (var tree = new FilterController())
            {
                try
                {
                    new FilterTreeView(tree, new FilterEditorThemeProvider(new Control()));
                }
                catch (LicenseException e)
                {
                    Console.WriteLine("FilterTreeView refused by the tree view's licence check: " + e.Message);
                }
                tree.DataSource = people;
                tree.RootFilter.Filters.Add(new FilterCondition { PropertyName = "Age", FilterOperation = C1.DataCollection.FilterOperation.LessThan, Value = 20 });
                tree.RootFilter.Filters.Add(new FilterCondition { PropertyName = "City", FilterOperation = C1.DataCollection.FilterOperation.Equal, Value = "Rome" });
                var groupPanel = new CombinationNodePanel();
                groupPanel.SetFilterGroup(tree.RootFilter);
                var combination = groupPanel.Children.Cast<object>().OfType<OperationSelector>().First();
                Console.WriteLine("tree group panel shows: " + combination.SelectedItem.Value);
                combination.SelectedItem = new LocalizedItem { Value = "Or", Text = "Or" };
                tree.ApplyFilterAsync().Wait();
                Console.WriteLine("tree group switched to " + tree.RootFilter.NodeType + ": " + string.Join(", ", tree.Items.Cast<Person>().Select(p => p.Name)));
            }
        }

        static void Print(PriteVel filter, string title)
        {
            filter.ApplyFilterAsync().Wait();
            Console.WriteLine(title + ": " + string.Join(", ", filter.FilteredItems.Cast<Person>().Select(p => p.Name)));
        }
    }
}
