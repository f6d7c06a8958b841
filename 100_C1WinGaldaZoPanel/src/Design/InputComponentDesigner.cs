/*
 * Serves as the designer for input components. It adds context-menu verbs that depend on the
 * component's type, and it acts as its own type descriptor context and Windows Forms editor
 * service so that standard UI type editors can be opened from those verbs. Initialize chooses the
 * verbs and, for image and collection components, stores a property descriptor in _pd;
 * ChooseImage, EditItems and the ITypeDescriptorContext members all share it. The rotate,
 * reset-images, reset-tooltips and reset-size verbs each need a designer host and stop with a
 * message when DesignUtil reports the panel frozen. Each of these verbs makes its changes inside
 * one designer transaction, so they undo as a single step. AssociatedComponents exposes sited
 * child components, so design-time copy operations take them along with the parent.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

namespace C1.Win.GaldaZoPanel.Design
{
    internal class InputComponentDesigner : ComponentDesigner, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        // Constructs a new instance of this component designer object.
        public InputComponentDesigner()
        {
        }

        /// <summary>
        /// Exactly one branch of the type chain adds its verbs (separator, navigator, image, or the
        /// Items fallback), and then every component except InputOption also gets a Reset Size
        /// verb.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            if (component is InputSeparator)
            {
                Verbs.Add(new DesignerVerb(Localization.Strings.Misc.Rotate90, new EventHandler(this.RotateSeparator)));
            }
            else if (component is InputDataNavigator)
            {
                Verbs.Add(new DesignerVerb(Localization.Strings.Misc.ResetImages, new EventHandler(this.ResetImages)));
                Verbs.Add(new DesignerVerb(Localization.Strings.Misc.ResetToolTips, new EventHandler(this.ResetToolTips)));
            }
            else if (component is InputImage)
            {
                // The Choose Image verb is added only when the Image property's type is exactly
                // Image; Equals compares exact types, so a property declared as a subclass would
                // not qualify.
                this._pd = TypeDescriptor.GetProperties(component).Find("Image", false);
                if ((this._pd != null) && (this._pd.PropertyType.Equals(typeof(Image))))
                    Verbs.Add(new DesignerVerb(Localization.Strings.Misc.ChooseImage, new EventHandler(this.ChooseImage)));
            }
            else
            {
                // _pd is kept even when Items has another type, but the Edit Items verb is then
                // not offered.
                this._pd = TypeDescriptor.GetProperties(component).Find("Items", false);
                if ((this._pd != null) && (this._pd.PropertyType.Equals(typeof(InputComponentCollection))))
                    Verbs.Add(new DesignerVerb(C1.Win.GaldaZoPanel.Localization.Strings.Action.EditItems, new EventHandler(this.EditItems)));
            }

            if (!(component is InputOption))
            {
                Verbs.Add(new DesignerVerb(Localization.Strings.Misc.ResetSize, new EventHandler(this.ResetSize)));
            }
        }

        /// <summary>
        /// Swaps the separator's orientation. For example, a separator 100 wide and 4 high becomes
        /// 4 wide and 100 high, and its element size and its two alignments are exchanged the same
        /// way.
        /// </summary>
        private void RotateSeparator(object sender, EventArgs e)
        {
            InputSeparator inputSeparator = (InputSeparator)this.Component;
            ISite site = inputSeparator.Site;
            IDesignerHost dh = null;

            if (site != null)
            {
                dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if (dh == null)
            {
                return;
            }

            // The frozen check comes before the transaction, so a refused rotation leaves no empty
            // undo entry.
            if (DesignUtil.IsInputPanelFrozen(dh))
            {
                MessageBox.Show(Localization.Strings.Misc.InputPanelFrozen, Localization.Strings.Misc.RotateSeparator);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = dh.CreateTransaction(string.Format(Localization.Strings.Misc.RotateX, site.Name));
            }
            catch (CheckoutException checkoutException)
            {
                // Canceled means the user declined to check out the file; the verb then quietly
                // does nothing, while any other checkout failure propagates.
                if (checkoutException != CheckoutException.Canceled)
                {
                    throw checkoutException;
                }
                return;
            }

            try
            {
                // All six values are read before any is written, so each swap uses the original
                // pair rather than a value already overwritten.
                InputContentAlignment va = inputSeparator.EffectiveVerticalAlign;
                InputContentAlignment ha = inputSeparator.EffectiveHorizontalAlign;
                int elementHeight = inputSeparator.ElementHeight;
                int elementWidth = inputSeparator.ElementWidth;
                int height = inputSeparator.Height;
                int width = inputSeparator.Width;


                // Writing through property descriptors raises the designer's change notifications,
                // so the changes are serialized and join the transaction's undo unit.
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(inputSeparator);
                pdc.Find("VerticalAlign", false).SetValue(inputSeparator, ha);
                pdc.Find("HorizontalAlign", false).SetValue(inputSeparator, va);

                pdc.Find("ElementHeight", false).SetValue(inputSeparator, elementWidth);
                pdc.Find("ElementWidth", false).SetValue(inputSeparator, elementHeight);

                pdc.Find("Height", false).SetValue(inputSeparator, width);
                pdc.Find("Width", false).SetValue(inputSeparator, height);

                // Setting transaction to null after Commit means the finally block cancels only
                // when an exception stopped the code before the commit.
                transaction.Commit();
                transaction = null;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Cancel();
                }
            }
        }

        private void ResetImages(object sender, EventArgs e)
        {
            InputDataNavigator inputDataNavigator = (InputDataNavigator)this.Component;
            ISite site = inputDataNavigator.Site;
            IDesignerHost dh = null;

            if (site != null)
            {
                dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if (dh == null)
            {
                return;
            }

            if (DesignUtil.IsInputPanelFrozen(dh))
            {
                MessageBox.Show(Localization.Strings.Misc.InputPanelFrozen, Localization.Strings.Misc.ResetImages);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = dh.CreateTransaction(string.Format(Localization.Strings.Misc.ResetImagesOfX, site.Name));
            }
            catch (CheckoutException checkoutException)
            {
                if (checkoutException != CheckoutException.Canceled)
                {
                    throw checkoutException;
                }
                return;
            }

            try
            {
                // Takes the eleven button images from one resource strip, using indexes 0 to 10
                // with a count of 11 in the order assigned below.
                Image images = InputUtil.GetImageFromResource("NavigatorImages.png");
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(inputDataNavigator);

                pdc.Find("MoveFirstImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 0, 11));
                pdc.Find("MovePreviousImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 1, 11));
                pdc.Find("MoveNextImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 2, 11));
                pdc.Find("MoveLastImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 3, 11));
                pdc.Find("AddNewImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 4, 11));
                pdc.Find("DeleteImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 5, 11));
                pdc.Find("EditImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 6, 11));
                pdc.Find("ApplyImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 7, 11));
                pdc.Find("CancelImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 8, 11));
                pdc.Find("SaveImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 9, 11));
                pdc.Find("ReloadImage", false).SetValue(inputDataNavigator, InputUtil.ExtractImageH(images, 10, 11));

                inputDataNavigator.XInputElement.InvalidateImages();

                transaction.Commit();
                transaction = null;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Cancel();
                }
            }
        }

        private void ResetToolTips(object sender, EventArgs e)
        {
            InputDataNavigator inputDataNavigator = (InputDataNavigator)this.Component;
            ISite site = inputDataNavigator.Site;
            IDesignerHost dh = null;

            if (site != null)
            {
                dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if (dh == null)
            {
                return;
            }

            if (DesignUtil.IsInputPanelFrozen(dh))
            {
                MessageBox.Show(Localization.Strings.Misc.InputPanelFrozen, Localization.Strings.Misc.ResetToolTips);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = dh.CreateTransaction(string.Format(Localization.Strings.Misc.ResetTooltipsOfX, site.Name));
            }
            catch (CheckoutException checkoutException)
            {
                if (checkoutException != CheckoutException.Canceled)
                {
                    throw checkoutException;
                }
                return;
            }

            try
            {
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(inputDataNavigator);

                // Each navigator button's tooltip goes back to its localized default text inside
                // the same kind of transaction.
                pdc.Find("MoveFirstToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.MoveFirst);
                pdc.Find("MovePreviousToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.MovePrevious);
                pdc.Find("MoveNextToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.MoveNext);
                pdc.Find("MoveLastToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.MoveLast);
                pdc.Find("AddNewToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.AddNew);
                pdc.Find("DeleteToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.Delete);
                pdc.Find("EditToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.Edit);
                pdc.Find("ApplyToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.ApplyChanges);
                pdc.Find("CancelToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.CancelChanges);
                pdc.Find("SaveToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.SaveData);
                pdc.Find("ReloadToolTip", false).SetValue(inputDataNavigator, Localization.Strings.Misc.ReloadData);

                transaction.Commit();
                transaction = null;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Cancel();
                }
            }
        }

        /// <summary>
        /// Uses the stock editor registered for Image. Passing this as both context and provider
        /// gives that editor the editor service from GetService below and _pd as the edited
        /// property.
        /// </summary>
        private void ChooseImage(object sender, EventArgs e)
        {
            UITypeEditor editor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
            ISite site = this.Component.Site;
            IDesignerHost host = null;
            if (site != null)
            {
                host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if ((editor != null) && (host != null))
            {
                if (DesignUtil.IsInputPanelFrozen(host))
                {
                    MessageBox.Show(Localization.Strings.Misc.InputPanelFrozen, Localization.Strings.Misc.ChooseImage);
                    return;
                }
                object value = this._pd.GetValue(this.Component);
                object obj2 = editor.EditValue(this, this, value);
                // Compares references, so the property is written only when the editor returns a
                // different object.
                if (value != obj2)
                    this._pd.SetValue(this.Component, obj2);
            }
        }

        private void EditItems(object sender, EventArgs e)
        {
            // Opens the editor only when the Items property's editor is an InputCollectionEditor;
            // its return value is discarded, so edits must act on the collection instance itself.
            InputCollectionEditor editor = this._pd.GetEditor(typeof(UITypeEditor)) as InputCollectionEditor;
            if (editor != null)
                editor.EditValue(this, this, this._pd.GetValue(this.Component));
        }
        
        /// <summary>
        /// Unlike the other verbs, the reset is done by a method call rather than a property
        /// descriptor, so change notifications are raised by hand around ResetLayout; a null member
        /// tells listeners that the whole component changed.
        /// </summary>
        private void ResetSize(object sender, EventArgs e)
        {
            InputComponent ic = (InputComponent)this.Component;
            ISite site = ic.Site;
            IComponentChangeService ccs = null;
            IDesignerHost dh = null;   

            if (site != null)
            {
                dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                if (dh != null)
                {
                    ccs = (IComponentChangeService)dh.GetService(typeof(IComponentChangeService));       
                }
            }
            // ccs can be non-null only when dh was found, so the frozen check and transaction
            // below always have a host.
            if (ccs == null)
            {
                return;
            }

            if (DesignUtil.IsInputPanelFrozen(dh))
            {
                MessageBox.Show(Localization.Strings.Misc.InputPanelFrozen, Localization.Strings.Misc.ResetSize);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = dh.CreateTransaction(string.Format(Localization.Strings.Misc.ResetSizeOfX, site.Name));
            }
            catch (CheckoutException checkoutException)
            {
                if (checkoutException != CheckoutException.Canceled)
                {
                    throw checkoutException;
                }
                return;
            }

            try
            {
                ccs.OnComponentChanging(ic, null);
                ic.ResetLayout();
                ccs.OnComponentChanged(ic, null, null, null);
                transaction.Commit();
                transaction = null;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Cancel();
                }
            }
        }

        /// <summary>
        /// The list is built lazily and contains only children that have a site; if the collection
        /// is null or no child is sited, the base designer's list is returned instead.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                ArrayList components = null;

                InputComponentCollection icc = ((IInputComponent)this.Component).GetComponents();
                if (icc != null)
                {
                    foreach (InputComponent ic in icc)
                    {
                        if (ic.Site != null)
                        {
                            if(components == null)
                                components = new ArrayList();
                            components.Add(ic);
                        }
                    }
                }
                if (components == null)
                {
                    return base.AssociatedComponents;
                }
                else
                {
                    return components;
                }
            }
        }

        /// <summary>
        /// Returns this designer for IWindowsFormsEditorService so editors started from the verbs
        /// show their dialogs through it; every other service comes from the component's site, or
        /// null when it has none.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
                return this;

            ISite site = this.Component.Site;
            if (site != null)
                return site.GetService(serviceType);

            return null;
        }
        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                ISite site = this.Component.Site;
                if (site != null)
                    return site.Container;
                return null;
            }
        }   
        object ITypeDescriptorContext.Instance
        {
            get { return this.Component; }
        }
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return this._pd; }
        }
        /// <summary>
        /// Returns false when there is no site or change service, or when the service refuses the
        /// change by throwing InvalidOperationException.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            bool r = false;
            ISite site = this.Component.Site;
            if (site != null)
            {
                IComponentChangeService ccs = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                if (ccs != null)
                {
                    try
                    {
                        ccs.OnComponentChanging(this.Component, this._pd);
                        r = true;
                    }
                    catch (InvalidOperationException)
                    {
                        r = false;
                    }
                }
            }
            return r;
        }
        void ITypeDescriptorContext.OnComponentChanged()
        {
            ISite site = this.Component.Site;
            if (site != null)
            {
                IComponentChangeService ccs = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                // Reports the change for _pd with no old or new values.
                if (ccs != null)
                    ccs.OnComponentChanged(this.Component, this._pd, null, null);
            }
        }
        /// <summary>
        /// Does nothing, so an editor that uses a drop-down shows no drop-down UI here.
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }
        void IWindowsFormsEditorService.CloseDropDown()
        {
        }
        /// <summary>
        /// Shows the editor's dialog modally, with no owner window.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        // Fields
        private PropertyDescriptor _pd;
    }
}
