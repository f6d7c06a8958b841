/*
 * Gives input components their design-time verbs and runs those verbs through the designer host.
 * Initialize picks the verbs from the component's type and, for image and item-list components,
 * stores in _pd the property that the Choose Image or Edit Items verb works on. Most verb handlers
 * get the IDesignerHost from the component's site, stop with a message when
 * ServiceHolder.InDebugMode is true, and write properties inside one DesignerTransaction so the
 * change can be undone as a unit. The class also serves as service provider, type descriptor
 * context and editor service, so it can hand itself to UITypeEditor.EditValue.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.GaldaZoPanel.Localization;
using System.Drawing;

namespace C1.Win.GaldaZoPanel.Design
{
    public class InputComponentDesigner : ComponentDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        #region ** fields

        /// <summary>
        /// Initialize sets this to the Image property of an InputImage or the Items property of any
        /// other component outside the separator and navigator branches; for separators and
        /// navigators it stays null. ChooseImage, EditItems and the ITypeDescriptorContext members
        /// all read it.
        /// </summary>
        private PropertyDescriptor
            _pd;

        #endregion

        #region ** overrides and verbs

        /// <summary>
        /// Initializes the designer with the specified component.
        /// </summary>
        /// <param name="component">The component to associate with the designer.</param>
        /// <exception cref="T:System.InvalidOperationException">The designer has already been initialized- or- The specified component is null. </exception>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // The type tests form one else-if chain, so only the first branch that matches adds
            // its verbs.
            if (component is InputSeparator)
                Verbs.Add(new DesignerVerb(Strings.Misc.Rotate90, new EventHandler(RotateSeparator)));
            else if (component is InputDataNavigator)
            {
                Verbs.Add(new DesignerVerb(Strings.Misc.ResetImages, new EventHandler(ResetImages)));
                Verbs.Add(new DesignerVerb(Strings.Misc.ResetToolTips, new EventHandler(ResetToolTips)));
            }
            else if (component is InputImage)
            {
                _pd = TypeDescriptor.GetProperties(component).Find("Image", false);
                // The verb is added only when the Image property's type is exactly Image; Equals
                // does not match a property declared as a derived type.
                if (_pd != null && _pd.PropertyType.Equals(typeof(Image)))
                    Verbs.Add(new DesignerVerb(Strings.Misc.ChooseImage, new EventHandler(ChooseImage)));
            }
            else
            {
                _pd = TypeDescriptor.GetProperties(component).Find("Items", false);
                if (_pd != null && _pd.PropertyType.Equals(typeof(InputComponentCollection)))
                    Verbs.Add(new DesignerVerb(Strings.Action.EditItems, new EventHandler(EditItems)));
            }
            // Reset Size is added on top of the type-specific verbs for every component except
            // InputOption.
            if (!(component is InputOption))
                Verbs.Add(new DesignerVerb(Strings.Misc.ResetSize, new EventHandler(ResetSize)));
        }

        /// <summary>
        /// Turns the separator a quarter turn by swapping its horizontal and vertical alignment,
        /// its element width and height, and its width and height; for example, Width 100 and
        /// Height 4 become Width 4 and Height 100.
        /// </summary>
        void RotateSeparator(object sender, EventArgs e)
        {
            InputSeparator sep = (InputSeparator)Component;
            ISite site = sep.Site;
            IDesignerHost dh = null;
            if (site != null)
                dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            // Without a site or a host the verb does nothing.
            if (dh == null)
                return;

            if (ServiceHolder.InDebugMode(dh))
            {
                MessageBox.Show(Strings.Misc.InputPanelFrozen, Strings.Misc.RotateSeparator);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = dh.CreateTransaction(string.Format(Strings.Misc.RotateX, site.Name));
            }
            catch (CheckoutException cx)
            {
                // A canceled checkout ends the verb quietly; any other checkout failure propagates
                // to the caller.
                if (cx != CheckoutException.Canceled)
                    throw cx;
                return;
            }
            try
            {
                // All six values are read before any is written, because each SetValue would
                // otherwise change what a later line reads. The effective alignments are read, but
                // the plain VerticalAlign and HorizontalAlign properties are written.
                InputContentAlignment va = sep.EffectiveVerticalAlign;
                InputContentAlignment ha = sep.EffectiveHorizontalAlign;
                int eh = sep.ElementHeight;
                int ew = sep.ElementWidth;
                int h = sep.Height;
                int w = sep.Width;
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(sep);
                // Writes go through property descriptors so the designer gets change notifications
                // for each property.
                pdc.Find("VerticalAlign", false).SetValue(sep, ha);
                pdc.Find("HorizontalAlign", false).SetValue(sep, va);
                pdc.Find("ElementHeight", false).SetValue(sep, ew);
                pdc.Find("ElementWidth", false).SetValue(sep, eh);
                pdc.Find("Height", false).SetValue(sep, w);
                pdc.Find("Width", false).SetValue(sep, h);
                transaction.Commit();
                // Clearing the reference after Commit keeps the finally block from canceling; if
                // any step throws before that, the finally block cancels the transaction.
                transaction = null;
            }
            finally
            {
                if (transaction != null)
                    transaction.Cancel();
            }
        }

        /// <summary>
        /// Restores all eleven navigator button images from the NavigatorImages.png resource. Each
        /// ExtractImageH call gets the button's index, from 0 for MoveFirst to 10 for Reload, and
        /// 11 as the count on every call.
        /// </summary>
        void ResetImages(object sender, EventArgs e)
        {
            InputDataNavigator nav = (InputDataNavigator)Component;
            ISite site = nav.Site;
            IDesignerHost dh = null;
            if (site != null)
                dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            if (dh == null)
                return;

            if (ServiceHolder.InDebugMode(dh))
            {
                MessageBox.Show(Strings.Misc.InputPanelFrozen, Strings.Misc.ResetImages);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = dh.CreateTransaction(string.Format(Strings.Misc.ResetImagesOfX, site.Name));
            }
            catch (CheckoutException cx)
            {
                if (cx != CheckoutException.Canceled)
                    throw cx;
                return;
            }
            try
            {
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(nav);
                Image img = InputUtil.GetImageFromResource("NavigatorImages.png");
                pdc.Find("MoveFirstImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 0, 11));
                pdc.Find("MovePreviousImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 1, 11));
                pdc.Find("MoveNextImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 2, 11));
                pdc.Find("MoveLastImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 3, 11));
                pdc.Find("AddNewImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 4, 11));
                pdc.Find("DeleteImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 5, 11));
                pdc.Find("EditImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 6, 11));
                pdc.Find("ApplyImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 7, 11));
                pdc.Find("CancelImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 8, 11));
                pdc.Find("SaveImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 9, 11));
                pdc.Find("ReloadImage", false).SetValue(nav, InputUtil.ExtractImageH(img, 10, 11));
                // ReapplyTheme runs after all images are set and before Commit, so it is still
                // inside the transaction.
                nav.XInputElement.ReapplyTheme();
                transaction.Commit();
                transaction = null;
            }
            finally
            {
                if (transaction != null)
                    transaction.Cancel();
            }
        }

        /// <summary>
        /// Restores the eleven button tooltips to the localized texts in Strings.Misc, using the
        /// same checkout, transaction and commit steps as ResetImages.
        /// </summary>
        void ResetToolTips(object sender, EventArgs e)
        {
            InputDataNavigator nav = (InputDataNavigator)Component;
            ISite site = nav.Site;
            IDesignerHost dh = null;
            if (site != null)
                dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            if (dh == null)
                return;

            if (ServiceHolder.InDebugMode(dh))
            {
                MessageBox.Show(Strings.Misc.InputPanelFrozen, Strings.Misc.ResetToolTips);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = dh.CreateTransaction(string.Format(Strings.Misc.ResetTooltipsOfX, site.Name));
            }
            catch (CheckoutException cx)
            {
                if (cx != CheckoutException.Canceled)
                    throw cx;
                return;
            }
            try
            {
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(nav);
                pdc.Find("MoveFirstToolTip", false).SetValue(nav, Strings.Misc.MoveFirst);
                pdc.Find("MovePreviousToolTip", false).SetValue(nav, Strings.Misc.MovePrevious);
                pdc.Find("MoveNextToolTip", false).SetValue(nav, Strings.Misc.MoveNext);
                pdc.Find("MoveLastToolTip", false).SetValue(nav, Strings.Misc.MoveLast);
                pdc.Find("AddNewToolTip", false).SetValue(nav, Strings.Misc.AddNew);
                pdc.Find("DeleteToolTip", false).SetValue(nav, Strings.Misc.Delete);
                pdc.Find("EditToolTip", false).SetValue(nav, Strings.Misc.Edit);
                pdc.Find("ApplyToolTip", false).SetValue(nav, Strings.Misc.ApplyChanges);
                pdc.Find("CancelToolTip", false).SetValue(nav, Strings.Misc.CancelChanges);
                pdc.Find("SaveToolTip", false).SetValue(nav, Strings.Misc.SaveData);
                pdc.Find("ReloadToolTip", false).SetValue(nav, Strings.Misc.ReloadData);
                transaction.Commit();
                transaction = null;
            }
            finally
            {
                if (transaction != null)
                    transaction.Cancel();
            }
        }

        /// <summary>
        /// Opens the editor registered for the Image type, with this designer as both context and
        /// provider. No transaction is opened here, and the property is written only when the
        /// editor returns a different object reference.
        /// </summary>
        void ChooseImage(object sender, EventArgs e)
        {
            UITypeEditor editor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
            ISite si = Component.Site;
            IDesignerHost dh = null;
            if (si != null)
                dh = (IDesignerHost)si.GetService(typeof(IDesignerHost));
            if (editor != null && dh != null)
            {
                if (ServiceHolder.InDebugMode(dh))
                {
                    MessageBox.Show(Strings.Misc.InputPanelFrozen, Strings.Misc.ChooseImage);
                    return;
                }

                object oldValue = _pd.GetValue(Component);
                // The editor reaches ShowDialog through IServiceProvider.GetService below, which
                // answers IWindowsFormsEditorService with this designer.
                object newValue = editor.EditValue(this, this, oldValue);
                if (oldValue != newValue)
                    _pd.SetValue(Component, newValue);
            }
        }

        void EditItems(object sender, EventArgs e)
        {
            // Only an InputCollectionEditor attached to the Items property is used; the value that
            // EditValue returns is not assigned back to the property.
            InputCollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as InputCollectionEditor;
            if (editor != null)
                editor.EditValue(this, this, _pd.GetValue(Component));
        }

        /// <summary>
        /// ResetSize is a direct method call rather than a descriptor write, so it is wrapped in
        /// explicit OnComponentChanging and OnComponentChanged calls with a null member, which
        /// report the whole component as changed.
        /// </summary>
        void ResetSize(object sender, EventArgs e)
        {
            InputComponent c = (InputComponent)Component;
            ISite si = c.Site;
            IComponentChangeService cs = null;
            IDesignerHost dh = null;
            if (si != null)
            {
                dh = (IDesignerHost)si.GetService(typeof(IDesignerHost));
                if (dh != null)
                    cs = (IComponentChangeService)dh.GetService(typeof(IComponentChangeService));
            }
            // cs is non-null only when dh was found, so the host is available from here on.
            if (cs == null)
                return;

            if (ServiceHolder.InDebugMode(dh))
            {
                MessageBox.Show(Strings.Misc.InputPanelFrozen, Strings.Misc.ResetSize);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = dh.CreateTransaction(string.Format(Strings.Misc.ResetSizeOfX, si.Name));
            }
            catch (CheckoutException cx)
            {
                if (cx != CheckoutException.Canceled)
                    throw cx;
                return;
            }
            try
            {
                cs.OnComponentChanging(c, null);
                c.ResetSize();
                cs.OnComponentChanged(c, null, null, null);
                transaction.Commit();
                transaction = null;
            }
            finally
            {
                if (transaction != null)
                    transaction.Cancel();
            }
        }

        /// <summary>
        /// Gets the design-time components associated with this component.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.ICollection"></see> containing the design-time components that are associated with this component.</returns>
        public override ICollection AssociatedComponents
        {
            // Returns only the sited children from the component's own collection and builds the
            // list only when the first one is found. When the collection is null or no child has a
            // site, the base designer's associated components are returned instead.
            get
            {
                ArrayList components = null;
                // Every component that uses this designer is cast to IInputComponent, so it must
                // implement that interface.
                InputComponentCollection c = ((IInputComponent)Component).GetComponents();
                if (c != null)
                    foreach (InputComponent item in c)
                        if (item.Site != null)
                        {
                            if (components == null)
                                components = new ArrayList();
                            components.Add(item);
                        }
                if (components == null)
                    return base.AssociatedComponents;
                return components;
            }
        } 

        #endregion

        #region ** implementation of IServiceProvider

        /// <summary>
        /// Answers IWindowsFormsEditorService with this designer and passes every other request to
        /// the component's site; it returns null when the component has no site.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
                return this;
            ISite si = Component.Site;
            if (si != null)
                return si.GetService(serviceType);
            return null;
        }

        #endregion

        #region ** implementation of ITypeDescriptorContext

        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                ISite si = Component.Site;
                if (si != null)
                    return si.Container;
                return null;
            }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return Component; }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return _pd; }
        }

        /// <summary>
        /// Returns true only when the site's change service accepted the notification for _pd. No
        /// site, no service or an InvalidOperationException gives false, which tells the editor not
        /// to change the value.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            bool ok = false;
            ISite si = Component.Site;
            if (si != null)
            {
                IComponentChangeService cs = (IComponentChangeService)si.GetService(typeof(IComponentChangeService));
                if (cs != null)
                    try
                    {
                        cs.OnComponentChanging(Component, _pd);
                        ok = true;
                    }
                    catch (InvalidOperationException)
                    {
                        ok = false;
                    }
            }
            return ok;
        }

        /// <summary>
        /// Reports the change for _pd with null old and new values; nothing is sent when the
        /// component has no site or no service.
        /// </summary>
        void ITypeDescriptorContext.OnComponentChanged()
        {
            ISite si = Component.Site;
            if (si != null)
            {
                IComponentChangeService cs = (IComponentChangeService)si.GetService(typeof(IComponentChangeService));
                if (cs != null)
                    cs.OnComponentChanged(Component, _pd, null, null);
            }
        }

        #endregion

        #region ** implementation of IWindowsFormsEditorService
        /// <summary>
        /// Drop-down editors get no UI here: this call and CloseDropDown return at once, so only
        /// modal editors shown through ShowDialog display anything.
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            ; // do nothing, end of method!
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            ; // do nothing, end of method!
        }

        /// <summary>
        /// Shows the editor's dialog modally with no owner and returns its result to the editor.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }
        #endregion
    }
}
