/*
 * Modal design-time editor for a tooltip property. It finds the C1SuperTooltip that owns the
 * property, either directly or through a C1SuperErrorProvider, opens C1SuperTooltipWizard on the
 * current value, and returns the edited value only when the dialog ends with OK. When a designer
 * host is available, the edit runs inside a designer transaction that is committed on OK and
 * cancelled otherwise. The context given to EditValue is kept in a field only while the wizard is
 * open.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.Design;
using C1.Win.C1SuperTooltip.Localization;

#pragma warning disable 1591  // no xmldoc required for internal classes

namespace C1.Win.C1SuperTooltip.Design
{
    internal class C1SuperTooltipEditor : UITypeEditor
    {
        /// <summary>
        /// Holds the editing context only between opening and closing the wizard and is null at all
        /// other times; Context exposes it read-only.
        /// </summary>
        private ITypeDescriptorContext _context;
        internal ITypeDescriptorContext Context
        {
            get { return _context; }
        }
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button, and clicking it calls
            // EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string propName = string.Empty;
            // GetSuperTooltip sets propName to "ToolTip" or "Error" depending on which kind of
            // provider it found; it leaves propName empty when no provider was found.
            C1SuperTooltip ownerTip = GetSuperTooltip(context, provider, ref propName) as C1SuperTooltip;
            if (ownerTip == null)
            {
                // A null tooltip together with "Error" means a C1SuperErrorProvider was found but
                // its ToolTip is not a C1SuperTooltip, so the user is warned; every other failure
                // returns the value unchanged without a message.
                if (propName == "Error")
                    MessageBox.Show(DesignStrings.SuperErrorProviderHasNoTooltip, "C1SuperErrorProvider",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                return value;
            }

            IComponent component = context.Instance as IComponent;
            IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            IDesignerHost dsHost = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            string compName = string.Empty;
            // The site name is later used in the transaction description, and the site is a second
            // place to look for the designer host when the provider has none.
            if (component != null && component.Site != null)
            {
                compName = component.Site.Name;
                if (dsHost == null)
                {
                    dsHost = (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
                }
            }

            //--------------------------------------------------
            // Note: Without a designer host the wizard is shown
            //       directly, without a transaction.
            //--------------------------------------------------
            if (dsHost == null)
            {
                // The editor service is what shows the dialog, so without it nothing can be edited
                // and the value is returned as is.
                if (wfes == null)
                {
                    return value;
                }

                this._context = context;
                using (C1SuperTooltipWizard wizard = new C1SuperTooltipWizard(ownerTip, context))
                {
                    wizard.EditValue = value;
                    if (wfes.ShowDialog(wizard) == DialogResult.OK)
                    {
                        value = wizard.EditValue;
                    }
                    wizard.EditValue = null;
                }
                this._context = null;
                return value;
            }

            // With a host present, the editor service is still required before any transaction is
            // opened.
            if (wfes == null)
            {
                return value;
            }

            //-------------------------------------------------------
            // Can't modify component under debug mode (intellitrace mode).
            //-------------------------------------------------------
            if (DesignUtil.InDebugMode(dsHost))
            {
                MessageBox.Show(string.Format(DesignStrings.CannotModifyPropFmt, propName), DesignStrings.TooltipEditorCaption);
                return value;
            }

            DesignerTransaction tran = null;
            try
            {
                // propName is concatenated onto the format text itself, so compName is the only
                // argument passed to string.Format.
                tran = dsHost.CreateTransaction(string.Format(DesignStrings.ModifyPropTransNameFmt + propName, compName));
            }
            catch (CheckoutException ex)
            {
                // Canceled means a source-control checkout was declined, so the edit is dropped
                // quietly; any other checkout failure is rethrown.
                if (ex == CheckoutException.Canceled)
                {
                    return value;
                }
                throw;
            }

            C1SuperTooltipWizard formWrapper = null;
            try
            {
                this._context = context;
                formWrapper = new C1SuperTooltipWizard(ownerTip, context);

                formWrapper.EditValue = value;
                // The transaction is committed only on OK, and tran is then cleared so that the
                // finally block does not cancel a transaction that was already committed.
                if (wfes.ShowDialog(formWrapper) == DialogResult.OK)
                {
                    value = formWrapper.EditValue;
                    tran.Commit();
                    tran = null;
                }
            }
            finally
            {
                // This runs on every exit, including an exception thrown while the dialog is open:
                // the wizard is released, the context is cleared, and any transaction that was not
                // committed is cancelled.
                if (formWrapper != null)
                {
                    formWrapper.EditValue = null;
                    formWrapper.Dispose();
                }
                this._context = null;
                if (tran != null)
                {
                    tran.Cancel();
                }
            }

            return value;
        }
        /// <summary>
        /// First reads the extender descriptor's "provider" field to find the exact provider of
        /// this property. If that yields nothing, it falls back to the components of the edited
        /// instance's container. For a C1SuperErrorProvider, its ToolTip is returned when that is a
        /// C1SuperTooltip.
        /// </summary>
        protected virtual C1.Win.C1SuperTooltip.C1SuperTooltip GetSuperTooltip(ITypeDescriptorContext context, IServiceProvider provider, ref string propName)
        {
            C1.Win.C1SuperTooltip.C1SuperTooltip superTooltip = null;
            if (context != null
                && context.PropertyDescriptor != null && provider != null)
            {
                try
                {
                    Type t = context.PropertyDescriptor.GetType();
                    // The field is read by name with IgnoreCase, whether public or not; any
                    // exception, such as a missing field on another descriptor type, is swallowed
                    // and leads to the container scan.
                    object provider2 = t.InvokeMember("provider",
                        BindingFlags.GetField
                        | BindingFlags.Public
                        | BindingFlags.NonPublic
                        | BindingFlags.Instance
                        | BindingFlags.IgnoreCase,
                        null,
                        context.PropertyDescriptor,
                        null);
                    if (provider2 is C1.Win.C1SuperTooltip.C1SuperTooltip)
                    {
                        superTooltip = provider2 as C1.Win.C1SuperTooltip.C1SuperTooltip;
                        propName = "ToolTip";
                    }

                    if (provider2 is C1SuperErrorProvider)
                    {
                        superTooltip = (provider2 as C1SuperErrorProvider).ToolTip as C1.Win.C1SuperTooltip.C1SuperTooltip;
                        propName = "Error";
                    }
                }
                catch
                {
                }
                if (superTooltip == null)
                {
                    // The first C1SuperTooltip or C1SuperErrorProvider in the container wins. If
                    // that first match is an error provider without a C1SuperTooltip, the loop
                    // still stops and the result is null with "Error".
                    foreach (object obj in ((context.Instance as Component).Container.Components))
                    {
                        if (obj is C1.Win.C1SuperTooltip.C1SuperTooltip)
                        {
                            superTooltip = obj as C1.Win.C1SuperTooltip.C1SuperTooltip;
                            propName = "ToolTip";
                            break;
                        }

                        if (obj is C1SuperErrorProvider)
                        {
                            superTooltip = (obj as C1SuperErrorProvider).ToolTip as C1.Win.C1SuperTooltip.C1SuperTooltip;
                            propName = "Error";
                            break;
                        }

                    }
                }
            }

            return superTooltip;
        }
    }
}
