/*
 * A modal design-time editor for a component's input-item collection. EditValue first turns the
 * edit away if the instance is a data-bound InputComboBox, is not a Component, or its host is in
 * debug mode. Otherwise it gets the editor service and designer host and shows an
 * InputCollectionForm built over this editor. While the dialog is open, the context and host
 * fields point at the current edit, so the internal properties resolve against it; both fields are
 * restored afterwards. With a host, the edit runs inside a designer transaction that is committed
 * on OK and cancelled otherwise.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.GaldaZo;
using C1.Win.GaldaZoPanel.Localization;
using Collection = C1.Win.GaldaZoPanel.InputComponentCollection;

namespace C1.Win.GaldaZoPanel.Design
{
    [Obfuscation(Exclude=true, ApplyToMembers=true), DoNotObfuscateType]
    internal class InputCollectionEditor : UITypeEditor
    {
        #region Private Fields

        /// <summary>
        /// Set only while a dialog is open in EditValue, then restored to its earlier value (null
        /// at first), so the properties that dereference it work only during an edit.
        /// </summary>
        private ITypeDescriptorContext _context;
        /// <summary>
        /// Stays null during the host-less edit path, so anything reading DesignerHost must allow
        /// for null.
        /// </summary>
        private IDesignerHost _designerHost;

        #endregion

        #region Internal Properties

        internal ITypeDescriptorContext Context
        {
            get
            {
                return this._context;
            }
        }

        internal IDesignerHost DesignerHost
        {
            get
            {
                return this._designerHost;
            }
        }

        internal IInputComponent InputComponent
        {
            get
            {
                // Casts without checking, so an instance that is not an IInputComponent throws
                // InvalidCastException.
                return (IInputComponent)_context.Instance;
            }
        }

        internal NewItemType[] NewItemTypes
        {
            get
            {
                return this.InputComponent.GetEditorNewItemTypes();
            }
        }

        internal int DefaultNewTypeIndex
        {
            get
            {
                return this.InputComponent.GetDefaultNewTypeIndex();
            }
        }

        internal string EditorFormCaption
        {
            get
            {
                object component = _context.Instance;
                // The caption comes from the Owner of the collection currently held in the edited
                // property, not from the selected instance itself.
                return ((Collection)_context.PropertyDescriptor.GetValue(component)).Owner.GetEditorCaption();
            }
        }

        #endregion

        #region ITypeDescriptorContext Members

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid offer an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A combo box bound to a data manager keeps its items frozen: the user is told so and
            // the value comes back unchanged.
            if (context.Instance is InputComboBox && ((InputComboBox)context.Instance).HasDataManager)
            {
                MessageBox.Show(DesignStrings.Misc.FrozenInBoundMode, ((IInputComponent)context.Instance).GetEditorCaption());
                return value;
            }

            IWindowsFormsEditorService edSvc = null;
            IDesignerHost host = null;

            if (provider != null && context.Instance as Component != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            }
            // Non-Component instances are never edited, even when services were found.
            if (!(context.Instance is Component))
            {
                return value;
            }
            // If the provider gives no host, the component's own site is tried.
            if (host == null && ((Component)(context.Instance)).Site != null)
                host = (IDesignerHost)((Component)(context.Instance)).Site.GetService(typeof(IDesignerHost));

            InputCollectionForm dlg = null;
            // The previous context and host are saved so each exit path can restore them, even
            // after a reentrant edit.
            ITypeDescriptorContext cachedContext = _context;
            IDesignerHost cachedHost = _designerHost;
            // Without a designer host the dialog still runs, but no transaction wraps it.
            if (host == null && edSvc != null)
            {
                try
                {
                    _context = context;
                    _designerHost = null;

                    dlg = new InputCollectionForm(this);
                    dlg.EditValue = value;
                    if (edSvc.ShowDialog(dlg) == DialogResult.OK)
                    {
                        value = dlg.EditValue;
                    }
                }
                finally
                {
                    // The form's value is cleared before disposal, so the form drops its reference
                    // to the edited value.
                    if (dlg != null)
                        dlg.EditValue = null;

                    _context = cachedContext;
                    _designerHost = cachedHost;
                    if (dlg != null)
                        dlg.Dispose();
                }
                return value;
            }
            else
            {
                if (edSvc != null)
                {
                    // While the host is in debug mode the items are frozen and the edit is
                    // refused.
                    if (ServiceHolder.InDebugMode(host))
                    {
                        MessageBox.Show(DesignStrings.Misc.ItemsFrozen, ((IInputComponent)context.Instance).GetEditorCaption());
                        return value;
                    }

                    DesignerTransaction t = null;
                    try
                    {
                        t = host.CreateTransaction(String.Format(DesignStrings.Misc.ModifyItemsCollection, ((Component)(context.Instance)).Site.Name));
                    }
                    catch (CheckoutException checkoutException)
                    {
                        // A cancelled checkout quietly ends the edit; any other checkout failure
                        // propagates.
                        if (checkoutException == CheckoutException.Canceled)
                            return value;
                        throw checkoutException;
                    }
                    
                    try
                    {
                        _context = context;
                        _designerHost = host;

                        dlg = new InputCollectionForm(this);
                        dlg.EditValue = value;
                        if (edSvc.ShowDialog(dlg) == DialogResult.OK)
                        {
                            value = dlg.EditValue;
                            t.Commit();
                            // Clearing t stops the finally block from cancelling a transaction
                            // that was just committed.
                            t = null;
                        }
                    }
                    finally
                    {
                        if (dlg != null)
                            dlg.EditValue = null;

                        _context = cachedContext;
                        _designerHost = cachedHost;
                        if (dlg != null)
                            dlg.Dispose();
                        // A transaction still pending means the dialog was not confirmed or threw,
                        // so its changes are rolled back.
                        if (t != null)
                            t.Cancel();
                    }
                    return value;
                }
            }
            // Reached when a host exists but no editor service was available.
            return value;
        }

        #endregion

    }
}
