/*
 * Runs the base collection editor for a tool-options collection, trims its dialog to an edit-only
 * form, and reports whether the user cancelled. EditValue brackets the base edit with start and
 * end calls on a ribbon aspect of the proxied control. CreateCollectionForm hides the reorder and
 * add/remove controls, gives the list box one more row, finds the cancel button, and subscribes
 * close and click handlers. Those handlers set the shared _cancel flag. EditValue reads the flag
 * once the dialog returns and resets it at the start of each edit.
 */
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Editor
{
    internal class ToolOptionsCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Set only by the close and cancel handlers while the dialog is open. It is passed to
        /// EndEditingOptions once base.EditValue returns.
        /// </summary>
        private bool _cancel;
        private Button _cancelButton;
        private Form _form;

        public ToolOptionsCollectionEditor(Type collectionType) : base(collectionType)
        {
        }

        protected override string Name => "EditorToolOptionsCollectionEditor";

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _cancel = false;
            // If the instance is not a ControlProxy or has no such aspect, normerel is null and
            // the edit runs without the start and end calls.
            var normerel = (context.Instance as ControlProxy)?.GetAspect<NormeRelRibbonAspect>();
            normerel?.StartEditingOptions();

            var result = base.EditValue(context, provider, value);

            // This runs after the modal dialog has closed, so _cancel already holds what the
            // handlers recorded.
            normerel?.EndEditingOptions(_cancel);
            return result;
        }

        protected override ICollectionForm CreateCollectionForm(ObjectProxy viewModel)
        {
            // Detaches handlers from the form and button stored by a previous call before those
            // fields are overwritten below.
            Unsubscribe();

            var form = base.CreateCollectionForm(viewModel);
            _form = form as Form;
            // If the base form is not a WinForms Form, it is returned as is and no layout changes
            // or new subscriptions are made.
            if (_form == null)
            {
                return form;
            }

            _form.Text = "ToolOptions Collection Editor";
            foreach (Control control in _form.Controls)
            {
                // Only the panel with this name is processed; the break after its loop stops the
                // search at the first match.
                if (control is TableLayoutPanel panel && panel.Name == "overArchingTableLayoutPanel")
                {
                    foreach (Control c in panel.Controls)
                    {
                        switch (c.Name)
                        {
                            case "upButton":
                            case "downButton":
                            case "addRemoveTableLayoutPanel":
                                c.Visible = false;
                                break;

                            case "listbox":
                                var rowSpan = panel.GetRowSpan(c);
                                // Grows the list box by one row, e.g. a span of 1 becomes 2.
                                panel.SetRowSpan(c, rowSpan + 1);
                                break;

                            case "okCancelTableLayoutPanel":
                                var cont = c.Controls.Find("cancelButton", false);
                                // If no cancel button is found, _cancelButton is null and
                                // Subscribe skips it.
                                _cancelButton = cont.FirstOrDefault() as Button;
                                break;

                            default:
                                // Here continue just moves on to the next child control, the same
                                // as break would.
                                continue;
                        }
                    }
                    break;
                }
            }

            Subscribe();
            return form;
        }

        private void Subscribe()
        {
            if (_form != null)
            {
                _form.FormClosed += _form_FormClosed;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Click += _cancelButton_Click;
            }
        }

        private void Unsubscribe()
        {
            if (_form != null)
            {
                _form.FormClosed -= _form_FormClosed;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Click -= _cancelButton_Click;
            }
        }

        private void _form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closes with CloseReason.None are ignored. Any other close whose DialogResult is not
            // OK counts as cancelled, such as closing from the title bar.
            if (e.CloseReason != CloseReason.None)
            {
                if (_form.DialogResult != DialogResult.OK)
                {
                    _cancel = true;
                }
            }
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            // The cancel button marks the edit as cancelled directly, whatever the close handler
            // later sees.
            _cancel = true;
        }
    }
}
