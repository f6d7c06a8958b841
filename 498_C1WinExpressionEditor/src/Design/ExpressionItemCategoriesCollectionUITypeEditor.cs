/*
 * Provides a collection editor for expression item categories. When the edited instance is a
 * C1ExpressionEditorPanel, it adds a reset button to the standard collection form. The button
 * calls the panel's ResetCategories through reflection, reports the change and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.ExpressionEditor;
using C1.Win.ExpressionEditor.Design;
using C1.Win.ExpressionEditor.Localization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.ExpressionEditor.Design
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    class ExpressionItemCategoriesCollectionUITypeEditor : CollectionEditor
    {
        public ExpressionItemCategoriesCollectionUITypeEditor(Type type) : base(type)
        {
        }
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm f = base.CreateCollectionForm();

            if (Context.Instance is C1ExpressionEditorPanel)
            {
                var resetBtn = new Button() { Name = "btnResetCategories" };
                resetBtn.Text = DesignStrings.ResetCategories;
                resetBtn.AutoSize = true;
                resetBtn.Click += Btn_Click;
                // Depends on the base form's layout: the seventh child of its first control is
                // taken as a TableLayoutPanel. A third column is added, its first two controls
                // move to columns 1 and 2, and the reset button takes column 0.
                var btnlayout = (TableLayoutPanel)f.Controls[0].Controls[6];
                btnlayout.ColumnCount = 3;
                btnlayout.SetColumn(btnlayout.Controls[0], 1);
                btnlayout.SetColumn(btnlayout.Controls[1], 2);
                btnlayout.Controls.Add(resetBtn, 0, 0);
            }
            f.Text = DesignStrings.ExpressionItemCategoriesCollectionUITypeEditor;
            return f;
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            var expEditor = Context.Instance as C1ExpressionEditorPanel;
            if (expEditor != null)
            {
                // Searched with both public and non-public flags so that a non-public
                // ResetCategories is found. If no such method exists, nothing is invoked or
                // reported.
                var m = expEditor.GetType().GetMethod("ResetCategories", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
                if (m != null)
                {
                    m.Invoke(expEditor, null);
                    Context.OnComponentChanged();
                }
            }
            // The form closes whether or not the reset ran.
            if (sender is Control c)
            {
                c.FindForm()?.Close();
            }
        }
    }

}
