/*
 * Ribbon-specific tooltip editor dialog built on the shared tooltip editor base. It exposes the
 * ribbon's effective tooltip, the designer context and that tooltip's images to the base form. New
 * images go into whichever collection backs the tooltips, and design-time change notifications are
 * raised when available. The ribbon's ToolTipSettings can be snapshotted to XML bytes and restored
 * later; SaveTooltipSettings has to run before LoadTooltipSettings, because the restore reads the
 * stored bytes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.IO;
using System.Xml;

namespace C1.Win.Ribbon.Design
{
    using C1.Win.C1SuperTooltip;
    using C1.Win.C1SuperTooltip.Design;

    internal class ToolTipEditorForm : TooltipBaseEditorForm
    {
        /// <summary>
        /// Source of the ribbon control and the designer context that every override reads.
        /// </summary>
        ToolTipEditor _toolTipEditor;
        /// <summary>
        /// XML snapshot written by SaveTooltipSettings; it stays null until the first save.
        /// </summary>
        byte[] _storedSettings;

        /// <summary>
        /// The editor is stored before the form is initialized, so the overridden properties that
        /// read it have a value from then on.
        /// </summary>
        internal ToolTipEditorForm(ToolTipEditor toolTipEditor)
        {
            _toolTipEditor = toolTipEditor;
            InitializeTooltipForm();
        }

        #region Properties

        public override C1SuperTooltipBase OwnerTip
        {
            get { return _toolTipEditor.RibbonControl.EffectiveTooltip; }
        }

        public override ITypeDescriptorContext Context
        {
            get { return _toolTipEditor.Context; }
        }

        public override ImageCollection Images
        {
            get { return OwnerTip.Images; }
        }

        #endregion

        #region Design related

        /// <summary>
        /// Returns null when no entry is produced or the entry lacks a key or image. The target is
        /// the ribbon's own ToolTipSettings.Images unless IsExternalTooltip is set, in which case
        /// it is OwnerTip.Images. An existing entry with the same key is returned instead of adding
        /// a duplicate.
        /// </summary>
        public override C1.Win.C1SuperTooltip.ImageEntry GetNewImage()
        {
            C1.Win.C1SuperTooltip.ImageEntry ie = C1.Win.C1SuperTooltip.ImageEntry.NewEntry();
            if (ie != null)
            {
                if (string.IsNullOrEmpty(ie.Key) || ie.Image == null)
                {
                    ie = null;
                }
                else
                {
                    if (!_toolTipEditor.RibbonControl.IsExternalTooltip)
                    {
                        ToolTipSettings settings = _toolTipEditor.RibbonControl.ToolTipSettings;
                        int idx = settings.Images.IndexOf(ie.Key);
                        if (idx >= 0)
                        {
                            ie = settings.Images[idx];
                        }
                        else
                        {
                            IComponentChangeService csvcsrv;
                            // When a component change service exists, the Add is wrapped in
                            // OnComponentChanging and OnComponentChanged on the Images property,
                            // so the designer records the change. Otherwise the image is added
                            // directly.
                            csvcsrv = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
                            if (csvcsrv == null)
                                settings.Images.Add(ie);
                            else
                            {
                                PropertyDescriptor pdesc;
                                pdesc = TypeDescriptor.GetProperties(settings).Find("Images", false);

                                csvcsrv.OnComponentChanging(settings, pdesc);
                                settings.Images.Add(ie);
                                csvcsrv.OnComponentChanged(settings, pdesc, null, null);
                            }
                        }
                    }
                    else
                    {
                        C1SuperTooltipBase owner = OwnerTip;
                        int idx = owner.Images.IndexOf(ie.Key);
                        if (idx >= 0)
                        {
                            ie = owner.Images[idx];
                        }
                        else
                        {
                            IComponentChangeService csvcsrv;
                            csvcsrv = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
                            if (csvcsrv == null)
                                owner.Images.Add(ie);
                            else
                            {
                                PropertyDescriptor pdesc;
                                pdesc = TypeDescriptor.GetProperties(owner).Find("Images", false);

                                csvcsrv.OnComponentChanging(owner, pdesc);
                                owner.Images.Add(ie);
                                csvcsrv.OnComponentChanged(owner, pdesc, null, null);
                            }
                        }
                    }
                }
            }
            return ie;
        }

        /// <summary>
        /// Serializes the current settings through an XmlWriter into memory. The writer is closed
        /// before ToArray, so all buffered output is in the bytes.
        /// </summary>
        protected override void SaveTooltipSettings()
        {
            MemoryStream ms = new MemoryStream();
            XmlWriter writer = XmlWriter.Create(ms);
            _toolTipEditor.RibbonControl.ToolTipSettings.Save(writer);
            writer.Close();
            _storedSettings = ms.ToArray();
            ms.Dispose();
        }

        protected override void LoadTooltipSettings()
        {
            // A MemoryStream built from a null array throws, so this needs an earlier
            // SaveTooltipSettings call. The settings are read back from the toolTipSettings root
            // element.
            MemoryStream ms = new MemoryStream(_storedSettings);
            XmlDocument doc = new XmlDocument();
            doc.Load(ms);
            XmlNode node = doc.SelectSingleNode("toolTipSettings");
            _toolTipEditor.RibbonControl.ToolTipSettings.Load(node);
            ms.Dispose();
        }
        #endregion
    }
}
