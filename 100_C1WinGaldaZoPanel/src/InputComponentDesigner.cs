/*
 * Gives input panel components their design-time verbs. Initialize chooses the verbs from the
 * component's type. Each verb handler finds the designer host and refuses to act while
 * InputSite.HostDebug reports true. Each handler except Choose Image and Edit Items then applies
 * its changes inside a named DesignerTransaction, which is committed on success and cancelled
 * otherwise. The designer also acts as the ITypeDescriptorContext and IWindowsFormsEditorService
 * handed to the image and collection editors, so _pd, set in Initialize, is the property those
 * editors see. AssociatedComponents reports the sited child items of the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Implements both interfaces itself so that it can be passed as context and as provider in the
    /// EditValue calls of ChooseImage and EditItems.
    /// </summary>
    internal class InputComponentDesigner : System.ComponentModel.Design.ComponentDesigner, ITypeDescriptorContext, System.Windows.Forms.Design.IWindowsFormsEditorService
    {
        /// <summary>
        /// This is the property the Choose Image or Edit Items verb edits: Image for InputImage,
        /// and Items for the remaining component kinds. It stays null for InputSeparator and
        /// InputDataNavigator. It is also the value ITypeDescriptorContext.PropertyDescriptor
        /// returns.
        /// </summary>
        PropertyDescriptor _pd;

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // The type tests are tried in order and only the first match applies, so a component
            // gets at most one group of type-specific verbs.
            if (component is InputSeparator)
            {
                this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Rotate 90°"), RotateSeparator));
            }
            else if (component is InputDataNavigator)
            {
                this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Reset Images"), ResetImages));
                this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Reset ToolTips"), ResetToolTips));
            }
            else if (component is InputImage)
            {
                _pd = TypeDescriptor.GetProperties(component)["Image"];
                // The verb is added only when the property exists and its declared type is exactly
                // Image; a derived property type fails the Equals test.
                if (_pd != null && _pd.PropertyType.Equals(typeof(Image)))
                {
                    Verbs.Add(new DesignerVerb(C1Localizer.GetString("Choose Image"), ChooseImage));
                }
            }
            else
            {
                _pd = TypeDescriptor.GetProperties(component)["Items"];
                if (_pd != null && _pd.PropertyType.Equals(typeof(InputComponentCollection)))
                {
                    Verbs.Add(new DesignerVerb(C1Localizer.GetString("Edit Items"), EditItems));
                }
            }
            // Reset Size is added for every component except InputOption, in addition to any verb
            // added above.
            if (!(component is InputOption))
            {
                this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Reset Size"), ResetSize));
            }
        }

        void RotateSeparator(object sender, EventArgs e)
        {
            InputSeparator c = (InputSeparator)Component;
            System.ComponentModel.ISite site = c.Site;
            IDesignerHost host = null;
            if (site != null)
            {
                host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            // Without a site or a host there is nothing to record the change in, so the verb does
            // nothing.
            if (host == null)
            {
                return;
            }
            if (InputSite.HostDebug(host))
            {
                MessageBox.Show(C1Localizer.GetString("Unable to modify the Input Panel while the debugger is running."), C1Localizer.GetString("Rotate InputSeparator"));
                return;
            }
            DesignerTransaction tx = null;
            try
            {
                // Creating the transaction can throw CheckoutException. A cancelled checkout makes
                // the verb return quietly, while any other checkout failure is rethrown.
                tx = host.CreateTransaction(string.Format(C1Localizer.GetString("Rotate {0}"), site.Name));
            }
            catch (CheckoutException ex)
            {
                if (ex != CheckoutException.Canceled)
                {
                    throw ex;
                }
                return;
            }
            try
            {
                // swap vertical and horizontal alignment
                InputContentAlignment ca = c.EffectiveVerticalAlign;
                InputContentAlignment ha = c.EffectiveHorizontalAlign;
                // swap width and height
                int elementHeight = c.ElementHeight;
                int elementWidth = c.ElementWidth;
                int height = c.Height;
                int width = c.Width;
                PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(c);
                // Each old value is captured before any write, because a write would otherwise
                // overwrite a value its partner still needs. For example, a separator 100 wide and
                // 8 high ends up 8 wide and 100 high, with ElementWidth and ElementHeight swapped
                // the same way. The effective alignments are read, and they are written to the
                // plain VerticalAlign and HorizontalAlign properties.
                pds["VerticalAlign"].SetValue(c, ha);
                pds["HorizontalAlign"].SetValue(c, ca);
                pds["ElementHeight"].SetValue(c, elementWidth);
                pds["ElementWidth"].SetValue(c, elementHeight);
                pds["Height"].SetValue(c, width);
                pds["Width"].SetValue(c, height);
                // Setting tx to null after Commit is what stops the finally block from cancelling.
                // An exception from any setter leaves tx set, so the transaction is cancelled.
                tx.Commit();
                tx = null;
            }
            finally
            {
                if (tx != null)
                {
                    tx.Cancel();
                }
            }
        }

        void ResetImages(object sender, EventArgs e)
        {
            InputDataNavigator d = (InputDataNavigator)Component;
            System.ComponentModel.ISite site = d.Site;
            IDesignerHost host = null;
            if (site != null)
            {
                host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if (host == null)
            {
                return;
            }
            if (InputSite.HostDebug(host))
            {
                MessageBox.Show(C1Localizer.GetString("Unable to modify the Input Panel while the debugger is running."), C1Localizer.GetString("Reset Images"));
                return;
            }
            DesignerTransaction tx = null;
            try
            {
                tx = host.CreateTransaction(string.Format(C1Localizer.GetString("Reset images of {0}"), site.Name));
            }
            catch (CheckoutException ex)
            {
                if (ex != CheckoutException.Canceled)
                {
                    throw ex;
                }
                return;
            }
            try
            {
                PropertyDescriptor pd;
                PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(d);
                // One image resource feeds all ten navigator images. Each property receives
                // CCore.ResourceManager.Intersect of that image with its own index, 0 to 9, and 10
                // as the last argument, so each line's index ties its property to a fixed
                // position.
                Image image = CCore.ResourceManager.Get("NavigatorImages.png");
                pd = pds["MoveFirstImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 0, 10));
                pd = pds["MovePreviousImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 1, 10));
                pd = pds["MoveNextImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 2, 10));
                pd = pds["MoveLastImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 3, 10));
                pd = pds["AddNewImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 4, 10));
                pd = pds["DeleteImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 5, 10));
                pd = pds["ApplyImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 6, 10));
                pd = pds["CancelImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 7, 10));
                pd = pds["SaveImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 8, 10));
                pd = pds["ReloadImage"]; pd.SetValue(d, CCore.ResourceManager.Intersect(image, 9, 10));
                tx.Commit();
                tx = null;
            }
            finally
            {
                if (tx != null)
                {
                    tx.Cancel();
                }
            }
        }

        void ResetToolTips(object sender, EventArgs e)
        {
            InputDataNavigator d = (InputDataNavigator)Component;
            System.ComponentModel.ISite site = d.Site;
            IDesignerHost host = null;
            if (site != null)
            {
                host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if (host == null)
            {
                return;
            }
            if (InputSite.HostDebug(host))
            {
                MessageBox.Show(C1Localizer.GetString("Unable to modify the Input Panel while the debugger is running."), C1Localizer.GetString("Reset ToolTips"));
                return;
            }
            DesignerTransaction tx = null;
            try
            {
                tx = host.CreateTransaction(string.Format(C1Localizer.GetString("Reset tooltips of {0}"), site.Name));
            }
            catch (CheckoutException ex)
            {
                if (ex != CheckoutException.Canceled)
                {
                    throw ex;
                }
                return;
            }
            try
            {
                PropertyDescriptor pd;
                PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(d);
                // Each tooltip is reset to a localized default text through its property
                // descriptor, so all ten changes fall within the one named transaction.
                pd = pds["MoveFirstToolTip"]; pd.SetValue(d, C1Localizer.GetString("Move First"));
                pd = pds["MovePreviousToolTip"]; pd.SetValue(d, C1Localizer.GetString("Move Previous"));
                pd = pds["MoveNextToolTip"]; pd.SetValue(d, C1Localizer.GetString("Move Next"));
                pd = pds["MoveLastToolTip"]; pd.SetValue(d, C1Localizer.GetString("Move Last"));
                pd = pds["AddNewToolTip"]; pd.SetValue(d, C1Localizer.GetString("Add New"));
                pd = pds["DeleteToolTip"]; pd.SetValue(d, C1Localizer.GetString("Delete"));
                pd = pds["ApplyToolTip"]; pd.SetValue(d, C1Localizer.GetString("Apply Changes"));
                pd = pds["CancelToolTip"]; pd.SetValue(d, C1Localizer.GetString("Cancel Changes"));
                pd = pds["SaveToolTip"]; pd.SetValue(d, C1Localizer.GetString("Save Data"));
                pd = pds["ReloadToolTip"]; pd.SetValue(d, C1Localizer.GetString("Reload Data"));
                tx.Commit();
                tx = null;
            }
            finally
            {
                if (tx != null)
                {
                    tx.Cancel();
                }
            }
        }

        void ChooseImage(object sender, EventArgs e)
        {
            // The editor used is the one registered for the Image type, not one found on the Image
            // property. With no editor or no host the verb does nothing.
            UITypeEditor pe = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
            System.ComponentModel.ISite site = Component.Site;
            IDesignerHost host = null;
            if (site != null)
            {
                host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if (pe != null && host != null)
            {
                if (InputSite.HostDebug(host))
                {
                    MessageBox.Show(C1Localizer.GetString("Unable to modify the Input Panel while the debugger is running."), C1Localizer.GetString("Choose Image"));
                    return;
                }
                // Passing this as context and provider sends the editor's dialog through
                // ShowDialog below, and its change notifications through OnComponentChanging and
                // OnComponentChanged. The property is written only when the editor returns a
                // different object, so an edit that hands back the same reference writes nothing.
                // No transaction is opened here.
                object old_value = _pd.GetValue(Component);
                object new_value = pe.EditValue(this, this, old_value);
                if (!object.ReferenceEquals(old_value, new_value))
                {
                    _pd.SetValue(Component, new_value);
                }
            }
        }

        void EditItems(object sender, EventArgs e)
        {
            // Uses the editor attached to the Items property; if that is not an
            // InputCollectionEditor, nothing happens. The current collection is passed with this
            // designer as context and provider.
            InputCollectionEditor pe = _pd.GetEditor(typeof(UITypeEditor)) as InputCollectionEditor;
            if (pe != null)
            {
                pe.EditValue(this, this, _pd.GetValue(Component));
            }
        }

        void ResetSize(object sender, EventArgs e)
        {
            InputComponent c = (InputComponent)Component;
            System.ComponentModel.ISite site = c.Site;
            IComponentChangeService cs = null;
            IDesignerHost host = null;
            if (site != null)
            {
                host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    // The change service is taken from the host, and the verb stops when none is
                    // available. It is needed because ResetSize is called on the component
                    // directly rather than through a property descriptor.
                    cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                }
            }
            if (cs == null)
            {
                return;
            }
            if (InputSite.HostDebug(host))
            {
                MessageBox.Show(C1Localizer.GetString("Unable to modify the Input Panel while the debugger is running."), C1Localizer.GetString("Reset Size"));
                return;
            }
            DesignerTransaction tx = null;
            try
            {
                tx = host.CreateTransaction(string.Format(C1Localizer.GetString("Reset size of {0}"), site.Name));
            }
            catch (CheckoutException ex)
            {
                if (ex != CheckoutException.Canceled)
                {
                    throw ex;
                }
                return;
            }
            try
            {
                // The changing and changed calls around the direct ResetSize call, with a null
                // member, announce a change of the whole component, so the designer can record it
                // inside the transaction.
                cs.OnComponentChanging(c, null);
                c.ResetSize();
                cs.OnComponentChanged(c, null, null, null);
                tx.Commit();
                tx = null;
            }
            finally
            {
                if (tx != null)
                {
                    tx.Cancel();
                }
            }
        }

        /// <summary>
        /// Returns only the child items that have a site. For example, three items of which two are
        /// sited give a list of those two. When there are no items, or none of them is sited, the
        /// base result is returned instead of an empty list.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                ArrayList al = null;
                InputComponentCollection icc = ((InputBaseComponent)Component).GetItems();
                if (icc != null)
                {
                    foreach (InputComponent ic in icc)
                    {
                        if (ic.Site != null)
                        {
                            if (al == null) al = new ArrayList();
                            al.Add(ic);
                        }
                    }
                }
                if (al == null)
                {
                    return base.AssociatedComponents;
                }
                return al;
            }
        }

        /// <summary>
        /// Answers a request for the editor service with this designer, so editors opened by the
        /// verbs show their forms through ShowDialog here. Any other service comes from the
        /// component's site, or is null when the component has no site.
        /// </summary>
        object IServiceProvider.GetService(System.Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }
            else
            {
                System.ComponentModel.ISite site = this.Component.Site;
                if (site != null)
                {
                    return site.GetService(serviceType);
                }
                return null;
            }
        }

        System.ComponentModel.IContainer ITypeDescriptorContext.Container
        {
            get
            {
                System.ComponentModel.ISite site = Component.Site;
                if (site != null)
                {
                    return site.Container;
                }
                return null;
            }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return Component; }
        }

        /// <summary>
        /// Null for components whose Initialize branch never set _pd, such as separators and
        /// navigators.
        /// </summary>
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return _pd; }
        }

        /// <summary>
        /// Returns false when the component has no site, no change service exists, or the service
        /// throws InvalidOperationException; false means the change should not go ahead.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            bool result = false;
            System.ComponentModel.ISite site = Component.Site;
            if (site != null)
            {
                IComponentChangeService cs = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                if (cs != null)
                {
                    try
                    {
                        cs.OnComponentChanging(this.Component, _pd);
                        result = true;
                    }
                    catch (InvalidOperationException)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reports the change against _pd, with no old or new values.
        /// </summary>
        void ITypeDescriptorContext.OnComponentChanged()
        {
            System.ComponentModel.ISite site = Component.Site;
            if (site != null)
            {
                IComponentChangeService cs = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                if (cs != null)
                {
                    cs.OnComponentChanged(this.Component, _pd, null, null);
                }
            }
        }

        /// <summary>
        /// Drop-down requests are ignored, so from the verbs only editors that work through
        /// ShowDialog can show any UI.
        /// </summary>
        void System.Windows.Forms.Design.IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        void System.Windows.Forms.Design.IWindowsFormsEditorService.CloseDropDown()
        {
        }

        /// <summary>
        /// Shows the editor's form modally, with no owner window, and hands its result back to the
        /// editor.
        /// </summary>
        DialogResult System.Windows.Forms.Design.IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }
    }
}
