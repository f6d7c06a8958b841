using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.WPF.Core;
using C1.WPF.Menu;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Wraps and abstract class represents <see cref="RichTextBoxMenuTool" />
    /// instances within a ribbon.
    /// </summary>
    public abstract class RichTextBoxMenuTool : C1.WPF.Ribbon.C1MenuTool
    {
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Binds the template's "ToolMenuList" to this tool's RichTextBox, so the menu items
            // can reach the editor.
            BindingEx.SetBinding(GetTemplateChild("ToolMenuList") as C1MenuList, C1.WPF.RichTextBox.Ribbon.RichTextBoxTool.RichTextBoxProperty, this, "RichTextBox", BindingMode.Default, null, true);
        }

        /// <summary>
        /// Gets the associated <see cref="C1.WPF.RichTextBox.C1RichTextBox" />.
        /// </summary>
        public C1.WPF.RichTextBox.C1RichTextBox RichTextBox
        {
            get { return (C1.WPF.RichTextBox.C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }
    }
}
