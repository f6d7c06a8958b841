using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.DorviRo;
using Xunit;

namespace NetFx.Tests
{
    using DorviRo = C1.Win.DorviRo.DorviRo;

    // The 2D chart's design assembly: its collection editors, run on a chart made behind its licence check (which
    // refuses) as the chart's own tests make it.
    public class DorviRoDesignTests
    {
        static DorviRo NewChart()
        {
            var chart = (DorviRo)FormatterServices.GetUninitializedObject(typeof(DorviRo));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(DorviRo).GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(DorviRo).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null);
            return chart;
        }

        // the dialog's Cancel button, which the editor's form wires to OnCancelButtonClick
        class LabelsEditor : LabelsCollectionEditor
        {
            public LabelsEditor() : base(typeof(LabelsCollection)) { }
            public void Cancel() { OnCancelButtonClick(this, EventArgs.Empty); }
        }

        class ActionsEditor : ActionCollectionEditor
        {
            public ActionsEditor() : base(typeof(ActionCollection)) { }
            public void Cancel() { OnCancelButtonClick(this, EventArgs.Empty); }
        }

        // the property grid's context: the object whose property is edited
        class Context : ITypeDescriptorContext
        {
            public object Instance { get; set; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void CancelledActionsEditorRestoresTheActionsSettings()
        {
            using (DorviRo chart = NewChart())
            {
                ActionCollection actions = chart.Interaction.Actions;
                C1.Win.DorviRo.Action first = actions[0];
                System.Windows.Forms.Keys before = first.Modifier;
                var editor = new ActionsEditor();
                editor.EditValue(new Context { Instance = chart.Interaction }, null, actions);
                first.Modifier = System.Windows.Forms.Keys.Alt;

                editor.Cancel();
                Assert.Equal(before, first.Modifier);
                // once the edit is over, settings read back from a layout apply again
                chart.Interaction.TranslationData = "AxesXY;Shift;Right";
                Assert.Equal(System.Windows.Forms.Keys.Shift, chart.Interaction.Actions["Translate"].Modifier);
            }
        }

        [Fact]
        public void CancelledLabelsEditorGivesTheLabelAndTitleImagesBack()
        {
            using (DorviRo chart = NewChart())
            using (var mark = new Bitmap(2, 2))
            using (var logo = new Bitmap(3, 3))
            {
                C1.Win.DorviRo.Label label = chart.ChartLabels.LabelsCollection.AddNewLabel();
                label.Image = mark;
                chart.Header.Image = logo;
                var editor = new LabelsEditor();
                // no editor service: the dialog is not shown, the editor takes its snapshot
                editor.EditValue(null, null, chart.ChartLabels.LabelsCollection);
                label.Image = null;
                chart.Header.Image = null;

                editor.Cancel();
                // Cancel loads the layout saved when the edit began (the labels are made anew) and gives the
                // images back
                Assert.Single(chart.ChartLabels.LabelsCollection);
                Assert.Same(mark, chart.ChartLabels[0].Image);
                Assert.Same(logo, chart.Header.Image);
            }
        }
    }
}
