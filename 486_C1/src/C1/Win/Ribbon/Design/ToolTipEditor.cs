/*
 * Provides a modal design-time editor for a ribbon item's tooltip value. EditValue stores the
 * item's ribbon control and the context in fields so that the ToolTipEditorForm constructor can
 * read them. It shows the form and clears those fields once the dialog closes. When a designer
 * host is available, the edit runs inside a designer transaction that is committed on OK and
 * cancelled otherwise. The form adds chosen images to the ribbon's ToolTipSettings or to the
 * external tooltip component, and can snapshot ToolTipSettings to XML bytes and load them back.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.IO;
using System.Xml;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Design;
using C1.Win.Ribbon.Localization.DesignStrings;
using C1.Win.SuperTooltip;
using C1.Win.SuperTooltip.Design;
using System.ComponentModel.Design;
using C1.Win.Design;
using C1.Win.Xml;

namespace C1.Win.Ribbon.Design
{
    internal class ToolTipEditor : UITypeEditor
    {
        /// <summary>
        /// These hold values only while a dialog is open. The form's constructor reads them through
        /// the properties below, so they are assigned before the form is created and reset to null
        /// afterwards.
        /// </summary>
        ITypeDescriptorContext _context;
        IRibbonControl _ribbonControl;
        internal ITypeDescriptorContext Context { get { return _context; } }
        internal IRibbonControl RibbonControl { get { return _ribbonControl; } } 

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // Without a context or provider there is nothing to edit with, so the value comes back
            // unchanged.
            if (context == null || provider == null)
            {
                return value;
            }
            IRibbonItem ribbonItem = context.Instance as IRibbonItem;
            if(ribbonItem == null || ribbonItem.RibbonControl == null)
            {
                return value;
            }
            // The cast expects every IRibbonItem here to be a Component, because its Site and
            // Site.Name are used below.
            System.ComponentModel.Component comp = (System.ComponentModel.Component)ribbonItem;
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            // If the provider offers no designer host, the component's own site is tried next.
            if (host == null && comp.Site != null)
            {
                host = (IDesignerHost)comp.Site.GetService(typeof(IDesignerHost));
            }
            
            // With an editor service but no host, the dialog is shown without a transaction, and
            // the value is replaced only when the result is OK.
            if(host == null && edSvc != null)
            {
                _ribbonControl = ribbonItem.RibbonControl;
                _context = context;
                using (ToolTipEditorForm form = new ToolTipEditorForm(this))
                {
                    form.EditValue = value;
                    if (edSvc.ShowDialog(form) == System.Windows.Forms.DialogResult.OK)
                    {
                        value = form.EditValue;
                    }
                    form.EditValue = null;
                }
                _ribbonControl = null;
                _context = null;
                return value;
            }

            if(edSvc == null)
            {
                return value;
            }

            // While the designer is in debug mode, tooltip edits are refused with a message and
            // the value is kept.
            if (DesignUtil.InDebugMode(host))
            {
                System.Windows.Forms.MessageBox.Show(MiscStrings.UnableToModifyToolTip, MiscStrings.ToolTipEditor);
                return value;
            }

            // begin transaction
            DesignerTransaction t = null;
            // CreateTransaction can throw CheckoutException. A Canceled checkout leaves the value
            // unchanged, and any other checkout failure is rethrown.
            try
            {
                t = host.CreateTransaction(String.Format(MiscStrings.ModifyToolTip, comp.Site.Name));
            }
            catch (CheckoutException cEx)
            {
                if (cEx == CheckoutException.Canceled)
                {
                    return value;
                }
                else
                {
                    throw;
                }
            }

            ToolTipEditorForm theForm = null;
            try
            {
                _ribbonControl = ribbonItem.RibbonControl;
                _context = context;
                theForm = new ToolTipEditorForm(this);
                theForm.EditValue = value;
                if (edSvc.ShowDialog(theForm) == System.Windows.Forms.DialogResult.OK)
                {
                    value = theForm.EditValue;
                    // After a commit, t is set to null so that the finally block does not cancel
                    // it.
                    t.Commit();
                    t = null;
                }
            }
            finally
            {
                // This runs even if the dialog throws. It disposes the form, clears the shared
                // fields and cancels a transaction that was never committed, which attempts to
                // roll back the changes made inside it.
                if (theForm != null)
                {
                    theForm.EditValue = null;
                    theForm.Dispose();
                }
                _ribbonControl = null;
                _context = null;
                if(t != null)
                    t.Cancel();
            }
            return value;
        }
    }
}

internal class ToolTipEditorForm : TooltipBaseEditorForm
{
    private ToolTipEditor _te;
    private byte[] _backup;
    
    internal ToolTipEditorForm(ToolTipEditor te)
    {
        _te = te;
        // This requires the editor's RibbonControl to be set, so the form can only be built from
        // inside EditValue.
        this.OwnerTip = _te.RibbonControl.EffectiveTooltip;
        this.Context = _te.Context;
        this.Images = this.OwnerTip.Images;
        this.InitializeTooltipForm();
    }

    public override ImageEntry GetNewImage()
    {
        // The result is null when NewEntry returns nothing or the entry has an empty key or no
        // image. If the target collection already holds the key, the existing entry is returned
        // instead of adding a duplicate. For example, picking key "a" twice adds it only once.
        ImageEntry img = ImageEntry.NewEntry();
        if (img != null)
        {
            if (String.IsNullOrEmpty(img.Key) || img.Image == null)
            {
                img = null;
            }
            else
            {
                // The target collection is the ribbon's ToolTipSettings.Images, unless
                // IsExternalTooltip is set, in which case OwnerTip.Images is used.
                if (!_te.RibbonControl.IsExternalTooltip)
                {
                    ToolTipSettings ts = _te.RibbonControl.ToolTipSettings;
                    int idx = ts.Images.IndexOf(img.Key);
                    if (idx >= 0)
                    {
                        img = ts.Images[idx];
                    }
                    else
                    {
                        IComponentChangeService cs = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
                        if (cs == null)
                        {
                            ts.Images.Add(img);
                        }
                        else
                        {
                            // Wrapping the add in OnComponentChanging and OnComponentChanged lets
                            // the designer record the Images change. Without a change service, the
                            // image is simply added.
                            PropertyDescriptor pd = TypeDescriptor.GetProperties(ts)["Images"];
                            cs.OnComponentChanging(ts, pd);
                            ts.Images.Add(img);
                            cs.OnComponentChanged(ts, pd, null, null);
                        }
                    }
                }
                else
                {
                    C1SuperTooltipBase ct = this.OwnerTip;
                    int idx = ct.Images.IndexOf(img.Key);
                    if (idx >= 0)
                    {
                        img = ct.Images[idx];
                    }
                    else
                    {
                        IComponentChangeService cs = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
                        if (cs == null)
                        {
                            ct.Images.Add(img);
                        }
                        else
                        {
                            PropertyDescriptor pd = TypeDescriptor.GetProperties(ct)["Images"];
                            cs.OnComponentChanging(ct, pd);
                            ct.Images.Add(img);
                            cs.OnComponentChanged(ct, pd, null, null);
                        }
                    }
                }
            }
        }
        return img;
    }

    protected override void SaveTooltipSettings()
    {
        MemoryStream ms = new MemoryStream();
        // Closing the writer flushes it before the stream is copied to _backup.
        XmlWriter xw = XmlWriter.Create(ms);
        _te.RibbonControl.ToolTipSettings.Save(xw);
        xw.Close();
        _backup = ms.ToArray();
        ms.Dispose();
    }

    protected override void LoadTooltipSettings()
    {
        // This must run after SaveTooltipSettings, which fills _backup. The XmlResolver is null,
        // so no external resources are resolved while loading.
        MemoryStream ms = new MemoryStream(_backup);
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadStream(ms, null);
        XmlNode node = xmlDoc.SelectSingleNode("toolTipSettings");
        _te.RibbonControl.ToolTipSettings.Load(node);
        ms.Dispose();
    }
}
