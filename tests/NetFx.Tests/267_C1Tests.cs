using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using Xunit;

namespace NetFx.Tests
{
    public class Win7PackTests
    {
        [Fact]
        public void LicenceCheckRefusesTheTaskbarButton()
        {
            Assert.Throws<LicenseException>(() => new C1TaskbarButton());
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                Exception e = Record.Exception(() => host.CreateComponent(typeof(C1TaskbarButton)));
                while (e != null && e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        [Fact]
        public void CustomButtonsGetIdsAndFreeNamesIgnoringCase()
        {
            var dialog = new C1TaskDialog();
            dialog.CustomButtons.Add(new C1CustomButton());
            dialog.CustomButtons.Add(new C1CustomButton { Name = "BUTTON2", Text = "Two" });
            dialog.CustomButtons.Add(new C1CustomButton());
            Assert.Equal(new[] { 1000, 1001, 1002 }, new[] { dialog.CustomButtons[0].ID, dialog.CustomButtons[1].ID, dialog.CustomButtons[2].ID });
            Assert.Equal("Button1", dialog.CustomButtons[0].Name);
            Assert.Equal("Custom Button 1", dialog.CustomButtons[0].Text);
            Assert.Equal("Two", dialog.CustomButtons[1].Text);
            Assert.Equal("Button3", dialog.CustomButtons[2].Name);
            Assert.Same(dialog, dialog.CustomButtons[2].Owner);

            dialog.AutoGenerateButtonName = false;
            dialog.CustomButtons.Add(new C1CustomButton());
            Assert.Equal("", dialog.CustomButtons[3].Name);
        }

        // The collection editor lists a custom button that has no name but has its dialog as owner by its type.
        [Fact]
        public void CollectionEditorListsAnUnnamedOwnedButton()
        {
            var dialog = new C1TaskDialog { AutoGenerateButtonName = false };
            dialog.CustomButtons.Add(new C1CustomButton());
            var editorType = typeof(C1TaskDialog).Assembly.GetType("C1.Win.C1Win7Pack.Design.CustomButtonCollectionEditor", true);
            var editor = Activator.CreateInstance(editorType, typeof(CustomButtonCollection));
            var text = editorType.GetMethod("GetDisplayText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Assert.Equal("CustomButton", text.Invoke(editor, new object[] { dialog.CustomButtons[0] }));
        }

        [Fact]
        public void RadioButtonsGetIdsAndNamesWithCommandLinks()
        {
            var dialog = new C1TaskDialog();
            dialog.RadioButtons.Add(new C1RadioButton());
            Assert.Equal(1000, dialog.RadioButtons[0].ID);
            Assert.Equal("", dialog.RadioButtons[0].Name);

            dialog.UseCommandLinks = true;
            dialog.RadioButtons.Add(new C1RadioButton { Text = "Later" });
            Assert.Equal(1001, dialog.RadioButtons[1].ID);
            Assert.Equal("Radio1", dialog.RadioButtons[1].Name);
            Assert.Equal("Later", dialog.RadioButtons[1].Text);
        }

        [Fact]
        public void TaskDialogIsNotShownWithoutTheWindowsShell()
        {
            Assert.False(C1TaskDialog.IsPlatformSupported);
            Assert.Throws<PlatformNotSupportedException>(() => new C1TaskDialog { MainInstruction = "Save?" }.Show(false));
        }

        [Fact]
        public void JumpItemsKeepValuesAsTheShellTakesThem()
        {
            var link = new C1JumpLink { Title = null, IconIndex = -5, CustomCategory = "Tools", Arguments = "-x" };
            Assert.Equal("", link.Title);
            Assert.Equal(-1, link.IconIndex);
            var copy = (C1JumpLink)((ICloneable)link).Clone();
            Assert.Equal("Tools", copy.CustomCategory);
            Assert.Equal("-x", copy.Arguments);
            Assert.Null(copy.Owner);

            var task = new C1JumpTask { IconIndex = -3, WorkingDirectory = null };
            Assert.Equal(-1, task.IconIndex);
            Assert.Equal("", task.WorkingDirectory);
            Assert.Equal("", new C1JumpPath { Path = null }.Path);
        }

        [Fact]
        public void TaskDialogDesignerSetsPropertiesThroughItsSmartTag()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var dialog = (C1TaskDialog)host.CreateComponent(typeof(C1TaskDialog));
                var designer = (ComponentDesigner)host.GetDesigner(dialog);
                DesignerActionList actions = designer.ActionLists[0];
                Assert.Equal(13, actions.GetSortedActionItems().Count);
                TypeDescriptor.GetProperties(actions)["MainInstruction"].SetValue(actions, "Save?");
                TypeDescriptor.GetProperties(actions)["CommonButtons"].SetValue(actions, TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No);
                Assert.Equal("Save?", dialog.MainInstruction);
                Assert.Equal(TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No, dialog.CommonButtons);
            }
        }
    }
}
