using System;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Win;
using C1.Win.C1SuperTooltip;
using C1.Win.C1SuperTooltip.Localization;

namespace C1.Win.C1SuperTooltip.Design
{
	/// <summary>
	/// Editor form for the text of a C1SuperLabel in the designer.
	/// </summary>
	class C1SuperLabelWizard : LabelBaseEditorForm 
	{
		#region ctor

		internal C1SuperLabelWizard(C1SuperLabel ownerLabel, ITypeDescriptorContext context)
		{
			this.OwnerLabel = ownerLabel;
			this.Images = ownerLabel.Images;
			this.Context = context;

			InitializeLabelForm();
		}
		#endregion ctor

		///////////////////////////////////////////////////////////////////////
		#region methods
		/// <summary>
		/// Get a new ImageEntry
		/// </summary>
		/// <returns>Entry for new image or null if user cancels</returns>
		public override ImageEntry GetNewImage()
		{
			ImageEntry img = NewEntry();

			// no img...? happens if the user selects cancel in the file dialog:
			if (img == null)
			{
				return null;
			}

			// An entry with no key or no image is discarded rather than added.
			if (string.IsNullOrEmpty(img.Key) || img.Image == null)
			{
				return null;
			}

			// Images are unique by key. An existing entry is reused instead of adding a duplicate.
			int existing = this.OwnerLabel.Images.IndexOf(img.Key);
			if (existing >= 0)
			{
				return this.OwnerLabel.Images[existing];
			}

			IComponentChangeService changeService = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));

			// Outside a designer there is no change service, so the image is added without undo
			// notification.
			if (changeService == null)
			{
				this.OwnerLabel.Images.Add(img);
				return img;
			}

			// Retrieve the Images property
			PropertyDescriptor pd = TypeDescriptor.GetProperties(this.OwnerLabel).Find("Images", false);
			// Notify change service that we are about to change the Images property.
			changeService.OnComponentChanging(this.OwnerLabel, pd);

			this.OwnerLabel.Images.Add(img);

			// Notify change service that we've changed the Images property.
			changeService.OnComponentChanged(this.OwnerLabel, pd, null, null);

			return img;
		}
		#endregion methods
	}
}
