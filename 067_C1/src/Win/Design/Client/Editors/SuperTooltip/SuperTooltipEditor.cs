/*
 * Edits the super tooltip attached to a component through a modal wizard inside a designer
 * transaction. EditValue first asks the design server, via the session client, for the tooltip
 * belonging to the selected component. If none comes back, it returns the value unchanged, warning
 * the user when the server marks the case "Error". Otherwise SuperTooltipWizard edits the returned
 * tooltip proxy, and its result is kept only on OK. The wizard reads images through the tooltip's
 * base aspect, adds them through C1SuperTooltipAspect, and refreshes its image list after each
 * successful addition.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Client;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Client.Proxies;
using C1.Win.C1SuperTooltip.Design;
using C1.Win.SuperTooltip;
using C1.Win.Design.Protocol.Endpoints.SuperTooltip;
using C1.Win.Localization;

namespace C1.Win.Design.Client.Editors.SuperTooltip
{
    internal class SuperTooltipEditor : UITypeEditor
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
            if (host ==  null)
            {
                return value;
            }
            var editorService = provider.GetService<IWindowsFormsEditorService>();
            if (editorService == null)
            {
                return value;
            }
            var component =  context.Instance.ToComponentProxy();
            var resp = provider.GetRequiredService<DesignerSession>().Client.SendRequest<GetSuperTooltipResponse>(new GetSuperTooltipRequest(component));
            // A null tooltip with PropertyName "Error" marks a super error provider that has no
            // tooltip. A message box says so before the next check returns the value unchanged.
            if (resp.SuperTooltip == null && resp.PropertyName == "Error")
                MessageBox.Show(DesignStrings.SuperErrorProviderHasNoTooltip, "C1SuperErrorProvider", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            if (resp.SuperTooltip == null)
            {
                return value;
            }
            // The transaction is named after the edited component's site, not the tooltip's. It is
            // committed on OK or cancelled otherwise, so all wizard changes are kept or rolled
            // back together.
            using (DesignerTransaction transaction = host.CreateTransaction("Modify " + component.Site.Name))
            {
                using (SuperTooltipWizard dlg = new SuperTooltipWizard(resp.SuperTooltip.ToComponentProxy(), context, value))
                {
                    if (editorService.ShowDialog(dlg) == DialogResult.OK)
                    {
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

    internal class SuperTooltipWizard : TooltipBaseEditorForm
    {
        public SuperTooltipWizard(ComponentProxy componentProxy, ITypeDescriptorContext context, object value)
        {
            OwnerTipProxy = componentProxy;
            // Both aspects come from the same proxy: the base aspect supplies the image
            // collection, and the tooltip aspect performs additions.
            OwnerTip = componentProxy.GetAspect<C1SuperTooltipBaseAspect>();
            SuperTooltip = componentProxy.GetAspect<C1SuperTooltipAspect>();

            Context = context;

            Images = OwnerTip.GetImageCollection();

            EditValue = value;

            InitializeTooltipForm();
        }

        public C1SuperTooltipAspect SuperTooltip { get; }

        /// <summary>
        /// Returns null when there is no new entry, the entry lacks a key or an image, or
        /// TryAddImage returns null. The image list is refreshed only after a successful add.
        /// </summary>
        public override ImageEntry GetNewImage()
        {
            ImageEntry new_img = NewEntry();
            if (new_img == null)
                return null;
            if (string.IsNullOrEmpty(new_img.Key) || new_img.Image == null)
                return null;

            ImageEntry added_img = SuperTooltip.TryAddImage(new_img);
            if (added_img == null)
                return null;

            UpdateImages();

            return added_img;
        }

        protected override void UpdateImages()
        {
            // The collection is read again from OwnerTip and given to both the form and the
            // preview label before the base refresh runs.
            PreviewLabel.Images = Images = OwnerTip.GetImageCollection();
            base.UpdateImages();
        }
    }
}
