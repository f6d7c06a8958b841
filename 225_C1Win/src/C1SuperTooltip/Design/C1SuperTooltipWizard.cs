/*
 * Dialog behind the tooltip editor. It is bound to one C1SuperTooltip and its image list, and it
 * adds new images to that list, notifying the designer when a change service is available.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;

#pragma warning disable 1591  // no xmldoc required for internal classes

namespace C1.Win.C1SuperTooltip.Design
{
	internal class C1SuperTooltipWizard : TooltipBaseEditorForm
	{
        /// <summary>
        /// Context is assigned first, before the owner, the image list and the form setup, so that
        /// it is already set when later steps need it.
        /// </summary>
        internal C1SuperTooltipWizard(C1SuperTooltip ownerTip, ITypeDescriptorContext context) : base()
        {
            //-------------------------------------------------------
            // Because of EditValue assignment
            //-------------------------------------------------------
            this.Context = context;
            this.OwnerTip = ownerTip;
            this.Images = OwnerTip.Images;
            InitializeTooltipForm();
        }

        /// <summary>
        /// Returns null for a cancelled entry, or for one with an empty key or no image. If the key
        /// already exists in OwnerTip.Images, that stored entry is returned and the new one is
        /// discarded. Otherwise the entry is appended and returned.
        /// </summary>
        public override ImageEntry GetNewImage()
        {
            ImageEntry imgEntry = NewEntry();
            if (imgEntry == null)
                return null;

            if (string.IsNullOrEmpty(imgEntry.Key) || imgEntry.Image == null)
                return null;

            int index = OwnerTip.Images.IndexOf(imgEntry.Key);
            if (index >= 0)
                return OwnerTip.Images[index];

            // The context doubles as the service provider; without a change service the image is
            // added with no designer notification.
            IComponentChangeService service = (IComponentChangeService)
                this.Context.GetService(typeof(IComponentChangeService));
            if (service == null)
            {
                OwnerTip.Images.Add(imgEntry);
                return imgEntry;
            }

            //-------------------------------------------------------
            // notify IComponentChangeService
            //-------------------------------------------------------
            PropertyDescriptor prop = TypeDescriptor.GetProperties(OwnerTip).Find("Images", false);
            // Wrapping the Add in OnComponentChanging/OnComponentChanged marks the Images property
            // of the owner tooltip as changed, so the designer records the modification.
            service.OnComponentChanging(OwnerTip, prop);

            OwnerTip.Images.Add(imgEntry);

            service.OnComponentChanged(OwnerTip, prop, null, null);
            return imgEntry;
        }

	}
}
