/*
 * Edits a super label's content in a modal wizard inside a designer transaction. EditValue checks
 * for a context, a provider, a designer host, an editor service and a proxy of type C1SuperLabel,
 * and returns the value unchanged if any is missing. It then opens SuperLabelWizard, committing
 * the transaction on OK and cancelling it otherwise. SuperLabelWizard reads its image collection
 * from the label's aspect and adds new images through that same aspect.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Client.Proxies;
using C1.Win.C1SuperTooltip.Design;
using C1.Win.SuperTooltip;

namespace C1.Win.Design.Client.Editors.SuperTooltip
{
    internal class SuperLabelEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null)
            {
                return value;
            }
            var host = context.GetService<IDesignerHost>();
            if (host == null)
            {
                return value;
            }
            var editorService = provider.GetService<IWindowsFormsEditorService>();
            if (editorService == null)
            {
                return value;
            }
            var label = context.Instance.ToComponentProxy();
            if (!label.Is("C1.Win.SuperTooltip.C1SuperLabel"))
            {
                return value;
            }
            // The transaction groups all changes made through the wizard. Cancel rolls them back
            // together, and Commit records them as one undoable step named after the label's site.
            using (DesignerTransaction transaction = host.CreateTransaction("Modify " + label.Site.Name))
            {
                using (SuperLabelWizard dlg = new SuperLabelWizard(label, context, value))
                {
                    if (editorService.ShowDialog(dlg) == DialogResult.OK)
                    {
                        // Only an OK result replaces value; any other result returns the value
                        // that was passed in.
                        value = dlg.EditValue;
                        transaction.Commit();
                    }
                    else
                    {
                        transaction.Cancel();
                    }
                }
            }
            return value;
        }
    }

    internal class SuperLabelWizard : LabelBaseEditorForm
    {
        public SuperLabelWizard(ComponentProxy componentProxy, ITypeDescriptorContext context, object value)
        {
            Context = context;

            OwnerLabel = componentProxy.GetAspect<C1SuperLabelAspect>();

            Images = OwnerLabel.GetImageCollection();

            EditValue = value;

            // InitializeLabelForm is called last, after the context, aspect, images and edit value
            // are assigned.
            InitializeLabelForm();
        }

        /// <summary>
        /// Returns null when NewEntry yields nothing or the entry lacks a key or an image.
        /// Otherwise it returns the result of the aspect's TryAddImage.
        /// </summary>
        public override ImageEntry GetNewImage()
        {
            ImageEntry new_img = NewEntry();
            if (new_img == null)
                return null;
            if (string.IsNullOrEmpty(new_img.Key) || new_img.Image == null)
                return null;

            return OwnerLabel.TryAddImage(new_img);
        }
    }
}
