using C1.Win.C1SuperTooltip.Design;
using C1.Win.Design.Client.Proxies.InputPanel;
using C1.Win.SuperTooltip;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System.ComponentModel;

namespace C1.Win.Design.Client.Editors.InputPanel
{
    /// <summary>
    /// Represents the form for tooltip settings.
    /// </summary>
    internal class ToolTipEditorForm : TooltipBaseEditorForm
    {
        /// <summary>
        /// The aspect routes all image and settings operations for the component to the designer
        /// process.
        /// </summary>
        private readonly InputComponentAspect _inputComponentAspect;
        private byte[] _storedSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolTipEditorForm"/> class.
        /// </summary>
        /// <param name="context">Provides information about design-time component or container.</param>
        /// <param name="componentProxy">Input panel proxy</param>
        public ToolTipEditorForm(ITypeDescriptorContext context, ComponentProxy componentProxy)
        {
            Context = context;
            _inputComponentAspect = componentProxy.GetAspect<InputComponentAspect>();
            // The effective tooltip is resolved before the form is initialized, because the proxy
            // and image list read from it.
            OwnerTip = _inputComponentAspect.GetEffectiveTooltip();
            OwnerTipProxy = OwnerTip.Proxy;
            Images = OwnerTip.GetImageCollection();
            InitializeTooltipForm();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ImageEntry"/>.
        /// </summary>
        /// <returns>New <see cref="ImageEntry"/> object.</returns>
        public override ImageEntry GetNewImage()
        {
            var imageEntry = NewEntry();
            if (imageEntry == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(imageEntry.Key) || imageEntry.Image == null)
            {
                return null;
            }
            // The image is added through the aspect rather than locally, so the designer-side
            // tooltip owns it; a null result means the add did not take place.
            var newImage = _inputComponentAspect.TryAddImageToToolTip(imageEntry, OwnerTipProxy);
            if (newImage == null)
            {
                return null;
            }
            // The image collection is re-read after a successful add so that the preview and list
            // reference the newly added entry.
            UpdateImages();
            return newImage;
        }

        /// <summary>
        /// Updates the <see cref="Images"/> of the tooltip to restore information 
        /// about the references to each object.
        /// </summary>
        protected override void UpdateImages()
        {
            Images = OwnerTip.GetImageCollection();            
            // The preview label must share the refreshed collection, or image references in the
            // preview would point at the old list.
            PreviewLabel.Images = Images;
            base.UpdateImages();
        }

        /// <summary>
        /// Saves and removes HTML tooltip settings.
        /// </summary>
        protected internal override void SaveTooltipSettings()
        {
            // The byte array is opaque here and is only handed back unchanged to the aspect in the
            // restore step.
            _storedSettings = _inputComponentAspect.SaveTooltipSettings();
        }

        /// <summary>
        /// Restores HTML tooltip settings that were earlier saved using the <see cref="SaveTooltipSettings" />.
        /// </summary>
        protected internal override void LoadTooltipSettings()
        {
            // If restore runs before any save, the stored value is still null and is passed on as
            // is.
            _inputComponentAspect.LoadTooltipSettings(_storedSettings);
        }
    }
}
