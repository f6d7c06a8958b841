using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.BeldaTor.Design;
using Xunit;

namespace NetFx.Tests
{
    // 079_C1 (C1.Win.BeldaTor.Design): the document sources' designer and the drop-down editor bases
    public class BeldaTorDesignTests
    {
        // an editor's drop-down control as the library's editors make theirs: a text box, OK and Cancel
        internal class TextControl : DropDownEditorControlBase
        {
            public readonly TextBox Box = new TextBox();
            public TextControl()
            {
                var ok = new Button();
                var cancel = new Button();
                Controls.Add(Box);
                Controls.Add(ok);
                Controls.Add(cancel);
                AcceptButton = ok;
                CancelButton = cancel;
            }
            protected override void OnValueChanged() { Box.Text = (string)Value; }
            protected override object GetValue() { return Box.Text; }
            public bool Press(Keys key) { return ProcessDialogKey(key); }
        }

        class TextEditor : DropDownEditorBase
        {
            protected override Type GetControlType() { return typeof(TextControl); }
        }

        // the designer host's editor service: shows the control in a drop-down window, where the user acts
        class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            readonly Action<TextControl> _user;
            public int Closed;
            public string Shown;
            public EditorService(Action<TextControl> user) { _user = user; }
            public void DropDownControl(Control control)
            {
                using (var dropDown = new Form { ShowInTaskbar = false })
                {
                    var c = (TextControl)control;
                    dropDown.Controls.Add(c);
                    dropDown.Show();
                    Shown = c.Box.Text;
                    _user(c);
                    dropDown.Controls.Remove(c);
                }
            }
            public void CloseDropDown() { Closed++; }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
        }

        [Fact]
        public void EnterInTheDropDownAcceptsTheEditedValue()
        {
            var service = new EditorService(c => { c.Box.Text = "new"; Assert.True(c.Press(Keys.Return)); });
            Assert.Equal("new", new TextEditor().EditValue(null, service, "old"));
            Assert.Equal("old", service.Shown);
            Assert.Equal(1, service.Closed);
        }

        [Fact]
        public void EscapeOrClosingElsewhereKeepsTheOldValue()
        {
            var escape = new EditorService(c => { c.Box.Text = "new"; Assert.True(c.Press(Keys.Escape)); });
            Assert.Equal("old", new TextEditor().EditValue(null, escape, "old"));
            Assert.Equal(1, escape.Closed);

            // a click away closes the drop-down without either button
            var away = new EditorService(c => c.Box.Text = "new");
            Assert.Equal("old", new TextEditor().EditValue(null, away, "old"));
            Assert.Equal(0, away.Closed);
        }

        [Fact]
        public void WithoutAnEditorServiceTheValueIsLeftAsItIs()
        {
            var editor = new TextEditor();
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.DropDown, editor.GetEditStyle(null));
            Assert.Equal("old", editor.EditValue(null, null, "old"));
            Assert.Equal("old", editor.EditValue(null, new ServiceContainer(), "old"));
        }

        // a document source's designer: its smart tag offers the About box, also as a verb
        [Fact]
        public void TheDocumentSourcesDesignerOffersItsAboutBox()
        {
            using (var source = new Component())
            using (var designer = new TorveRexDocumentSourceDesigner())
            {
                designer.Initialize(source);
                var list = Assert.Single(designer.ActionLists.Cast<DesignerActionList>());
                var about = Assert.IsType<DesignerActionMethodItem>(Assert.Single(list.GetSortedActionItems().Cast<DesignerActionItem>()));
                Assert.Equal("About Component", about.DisplayName);
                Assert.Equal("ShowAboutBox", about.MemberName);
                Assert.True(about.IncludeAsDesignerVerb);
                // the smart-tag panel calls the method the item names (Mono's DesignerActionMethodItem.Invoke is not implemented)
                list.GetType().GetMethod(about.MemberName).Invoke(list, null);
            }
        }
    }
}
