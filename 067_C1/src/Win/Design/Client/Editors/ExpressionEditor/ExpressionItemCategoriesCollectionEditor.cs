/*
 * Extends the expression-category collection dialog with a button that resets the categories of
 * the edited panel. CreateCollectionForm builds the standard form, then inserts the button and
 * sets the title when the aspect supplies localized strings. Clicking the button asks the panel
 * aspect to reset, reports the component change and closes the dialog.
 */
using System;
using System.Windows.Forms;
using C1.Win.Design.Client.Proxies.ExpressionEditor;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.ExpressionEditor
{
    internal class ExpressionItemCategoriesCollectionEditor : CollectionEditor
    {
        public ExpressionItemCategoriesCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.ExpressionEditor.Design.ExpressionItemCategoriesCollectionEditor";

        protected override ICollectionForm CreateCollectionForm(ObjectProxy viewModel)
        {
            var form = base.CreateCollectionForm(viewModel);

            var strings = viewModel.GetAspect<ExpressionItemCategoriesCollectionAspect>()?.GetCollectionEditorStrings();

            if (form is Form dialog && strings != null)
            {
                var btnResetCategories = new Button()
                {
                    Name = "btnResetCategories",
                    Text = strings.ResetCategoriesText,
                    AutoSize = true
                };
                btnResetCategories.Click += Btn_Click;

                // The button row is found by its position in the base form's control tree, and the
                // cast throws if no TableLayoutPanel sits there. The two existing controls move to
                // columns 1 and 2 so the new button can take column 0.
                var lm = (TableLayoutPanel)dialog.Controls[0].Controls[6];
                lm.ColumnCount = 3;
                lm.SetColumn(lm.Controls[0], 1);
                lm.SetColumn(lm.Controls[1], 2);
                lm.Controls.Add(btnResetCategories, 0, 0);

                form.Text = strings.FormText;
            }
            return form;
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            var exwProxy = Context.Instance.ToControlProxy();
            var aspect = exwProxy.GetAspect<C1ExpressionEditorPanelAspect>();
            if (aspect != null)
            {
                aspect.ResetCategories();
                // OnComponentChanged tells the designer that the component was modified by the
                // reset.
                Context.OnComponentChanged();
            }

            // The dialog closes even when no aspect was found and nothing was reset.
            if (sender is Control cntrl)
            {
                cntrl.FindForm()?.Close();
            }
        }
    }
}
