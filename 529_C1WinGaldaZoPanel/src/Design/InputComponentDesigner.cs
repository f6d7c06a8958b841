/*
 * Designer for the panel's input components that adds designer verbs in Initialize, chosen by
 * component type: rotating a separator, resetting a data navigator's images and tool tips,
 * choosing an image, editing an item collection, and resetting size. The rotate and the three
 * reset verbs get the IDesignerHost from the component's site. When ServiceHolder.InDebugMode is
 * true they show a message and stop. Otherwise they wrap their writes in a named
 * DesignerTransaction that is committed on success and cancelled if a step throws. The class also
 * acts as IServiceProvider, ITypeDescriptorContext and IWindowsFormsEditorService for the
 * UITypeEditors opened by the image and items verbs, with _pd as the edited property.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.GaldaZoPanel.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZoPanel.Design
{
    [DoNotObfuscateTypeAttribute()]
#pragma warning disable 618
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#pragma warning restore 618
    internal class InputComponentDesigner : ComponentDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        /// <summary>
        /// Holds the descriptor of the Image property for InputImage components, or of the Items
        /// property for other types, found in Initialize; it stays null for separators and
        /// navigators. The image and item editors read and write through it, and it is reported as
        /// the context's PropertyDescriptor.
        /// </summary>
        private PropertyDescriptor _pd;

        /// <summary>
        /// The type checks are exclusive, so a component gets at most one of the separator,
        /// navigator, image or items verb groups, then Reset Size unless it is an InputOption.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            if (component is InputSeparator)
            {
                Verbs.Add(new DesignerVerb(DesignStrings.Misc.Rotate90,
                    new EventHandler(this.RotateSeparator)));
            }
            else if (component is InputDataNavigator)
            {
                Verbs.Add(new DesignerVerb(DesignStrings.Misc.ResetImages,
                    new EventHandler(this.ResetImages)));

                Verbs.Add(new DesignerVerb(DesignStrings.Misc.ResetToolTips,
                    new EventHandler(this.ResetToolTips)));
            }
            else if (component is InputImage)
            {
                _pd = TypeDescriptor.GetProperties(component).Find("Image", false);
                // The Choose Image verb appears only when the found property is typed as Image.
                if (_pd != null && _pd.PropertyType.Equals(typeof(Image)))
                {
                    Verbs.Add(new DesignerVerb(DesignStrings.Misc.ChooseImage,
                        new EventHandler(this.ChooseImage)));
                }
            }
            else
            {
                _pd = TypeDescriptor.GetProperties(component).Find("Items", false);
                // Edit Items appears only when the component has an Items property typed exactly
                // as InputComponentCollection.
                if (_pd != null && _pd.PropertyType.Equals(typeof(InputComponentCollection)))
                {
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.EditItems,
                        new EventHandler(this.EditItems)));
                }
            }

            if (!(component is InputOption))
            {
                Verbs.Add(new DesignerVerb(DesignStrings.Misc.ResetSize,
                    new EventHandler(this.ResetSize)));
            }
        }

        /// <summary>
        /// Swaps horizontal and vertical layout: the alignments, element height and width, and
        /// overall height and width. Example: a separator 100 wide and 2 high ends up 2 wide and
        /// 100 high.
        /// </summary>
        private void RotateSeparator(object sender, EventArgs e)
        {
            InputSeparator separator = (InputSeparator)Component;
            ISite site = separator.Site;
            IDesignerHost idh = null;

            if (site != null)
            {
                idh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            // Without a site or a designer host there is nothing to record the change in, so the
            // verb does nothing.
            if (idh == null)
            {
                return;
            }

            // When ServiceHolder.InDebugMode reports true for this host, only a message is shown
            // and nothing changes.
            if (ServiceHolder.InDebugMode(idh))
            {
                MessageBox.Show(DesignStrings.Misc.InputPanelFrozen,
                    DesignStrings.Misc.RotateSeparator);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                // The transaction groups all the property writes below into one named undo step.
                transaction = idh.CreateTransaction(
                    string.Format(DesignStrings.Misc.RotateX, site.Name));
            }
            catch (CheckoutException cex)
            {
                // A checkout the user cancelled ends the verb quietly; any other checkout failure
                // propagates.
                if (cex != CheckoutException.Canceled)
                {
                    throw cex;
                }
                return;
            }

            try
            {
                // All six values are read before any write so each swap uses the original values;
                // the effective alignments are written back as explicit ones.
                InputContentAlignment va = separator.EffectiveVerticalAlign;
                InputContentAlignment ha = separator.EffectiveHorizontalAlign;
                int eh = separator.ElementHeight;
                int ew = separator.ElementWidth;
                int h = separator.Height;
                int w = separator.Width;

                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(separator);

                // Writing through property descriptors, rather than setting the properties
                // directly, lets the designer see each change.
                pdc.Find("VerticalAlign", false).SetValue(separator, ha);
                pdc.Find("HorizontalAlign", false).SetValue(separator, va);

                pdc.Find("ElementHeight", false).SetValue(separator, ew);
                pdc.Find("ElementWidth", false).SetValue(separator, eh);

                pdc.Find("Height", false).SetValue(separator, w);
                pdc.Find("Width", false).SetValue(separator, h);

                transaction.Commit();
                // Clearing the reference after Commit keeps the finally block from cancelling; if
                // any earlier step throws, the transaction is cancelled instead.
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
            InputDataNavigator navigator = (InputDataNavigator)Component;
            ISite site = navigator.Site;
            IDesignerHost idh = null;

            if (site != null)
            {
                idh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if (idh == null)
            {
                return;
            }

            if (ServiceHolder.InDebugMode(idh))
            {
                MessageBox.Show(DesignStrings.Misc.InputPanelFrozen,
                    DesignStrings.Misc.ResetImages);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = idh.CreateTransaction(
                    string.Format(DesignStrings.Misc.ResetImagesOfX, site.Name));
            }
            catch (CheckoutException cex)
            {
                if (cex != CheckoutException.Canceled)
                {
                    throw cex;
                }
                return;
            }

            try
            {
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(navigator);

                // Every default image is cut from one resource image: piece 0 of 11 is Move First,
                // up to piece 10 for Reload, in the order of the assignments below.
                Image all = InputUtil.GetImageFromResource("NavigatorImages.png");
                Image imageFirst = InputUtil.ExtractImageH(all, 0, 11);
                Image imagePrevious = InputUtil.ExtractImageH(all, 1, 11);
                Image imageNext = InputUtil.ExtractImageH(all, 2, 11);
                Image imageLast = InputUtil.ExtractImageH(all, 3, 11);
                Image imageNew = InputUtil.ExtractImageH(all, 4, 11);
                Image imageDelete = InputUtil.ExtractImageH(all, 5, 11);
                Image imageEdit = InputUtil.ExtractImageH(all, 6, 11);
                Image imageApply = InputUtil.ExtractImageH(all, 7, 11);
                Image imageCancel = InputUtil.ExtractImageH(all, 8, 11);
                Image imageSave = InputUtil.ExtractImageH(all, 9, 11);
                Image imageReload = InputUtil.ExtractImageH(all, 10, 11);

                pdc.Find("MoveFirstImage", false).SetValue(navigator, imageFirst);
                pdc.Find("MovePreviousImage", false).SetValue(navigator, imagePrevious);
                pdc.Find("MoveNextImage", false).SetValue(navigator, imageNext);
                pdc.Find("MoveLastImage", false).SetValue(navigator, imageLast);
                pdc.Find("AddNewImage", false).SetValue(navigator, imageNew);
                pdc.Find("DeleteImage", false).SetValue(navigator, imageDelete);
                pdc.Find("EditImage", false).SetValue(navigator, imageEdit);
                pdc.Find("ApplyImage", false).SetValue(navigator, imageApply);
                pdc.Find("CancelImage", false).SetValue(navigator, imageCancel);
                pdc.Find("SaveImage", false).SetValue(navigator, imageSave);
                pdc.Find("ReloadImage", false).SetValue(navigator, imageReload);

                // Called after all eleven images are set and before Commit, so it runs inside the
                // transaction.
                navigator.XInputElement.ReapplyTheme();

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
            InputDataNavigator navigator = (InputDataNavigator)Component;
            ISite site = navigator.Site;
            IDesignerHost idh = null;

            if (site != null)
            {
                idh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }
            if (idh == null)
            {
                return;
            }

            if (ServiceHolder.InDebugMode(idh))
            {
                MessageBox.Show(DesignStrings.Misc.InputPanelFrozen,
                    DesignStrings.Misc.ResetToolTips);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = idh.CreateTransaction(
                    string.Format(DesignStrings.Misc.ResetTooltipsOfX, site.Name));
            }
            catch (CheckoutException cex)
            {
                if (cex != CheckoutException.Canceled)
                {
                    throw cex;
                }
                return;
            }

            try
            {
                // Each tool tip gets its localized default text, in one transaction as with the
                // images.
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(navigator);

                pdc.Find("MoveFirstToolTip", false).SetValue(navigator, DesignStrings.Misc.MoveFirst);
                pdc.Find("MovePreviousToolTip", false).SetValue(navigator, DesignStrings.Misc.MovePrevious);
                pdc.Find("MoveNextToolTip", false).SetValue(navigator, DesignStrings.Misc.MoveNext);
                pdc.Find("MoveLastToolTip", false).SetValue(navigator, DesignStrings.Misc.MoveLast);
                pdc.Find("AddNewToolTip", false).SetValue(navigator, DesignStrings.Misc.AddNew);
                pdc.Find("DeleteToolTip", false).SetValue(navigator, DesignStrings.Misc.Delete);
                pdc.Find("EditToolTip", false).SetValue(navigator, DesignStrings.Misc.Edit);
                pdc.Find("ApplyToolTip", false).SetValue(navigator, DesignStrings.Misc.ApplyChanges);
                pdc.Find("CancelToolTip", false).SetValue(navigator, DesignStrings.Misc.CancelChanges);
                pdc.Find("SaveToolTip", false).SetValue(navigator, DesignStrings.Misc.SaveData);
                pdc.Find("ReloadToolTip", false).SetValue(navigator, DesignStrings.Misc.ReloadData);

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

        private void ChooseImage(object sender, EventArgs e)
        {
            // Uses whatever editor is registered for Image, passing this designer as context and
            // service provider so the editor's dialogs open through ShowDialog below.
            UITypeEditor editor = TypeDescriptor.GetEditor(typeof(Image),
                typeof(UITypeEditor)) as UITypeEditor;

            ISite site = Component.Site;
            IDesignerHost idh = null;
            if (site != null)
            {
                idh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            }

            // Nothing happens when no Image editor or no designer host is available.
            if (editor != null && idh != null)
            {
                if (ServiceHolder.InDebugMode(idh))
                {
                    MessageBox.Show(DesignStrings.Misc.InputPanelFrozen,
                        DesignStrings.Misc.ChooseImage);
                    return;
                }

                object current = _pd.GetValue(Component);
                object result = editor.EditValue(this, this, current);
                // Writes back only when the editor returns a different object, so leaving the
                // editor without a new choice records no change.
                if (current != result)
                {
                    _pd.SetValue(Component, result);
                }
            }
        }

        /// <summary>
        /// The collection editor works on the Items collection itself; its return value is not used
        /// here.
        /// </summary>
        private void EditItems(object sender, EventArgs e)
        {
            InputCollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as InputCollectionEditor;
            if (editor != null)
            {
                editor.EditValue(this, this, _pd.GetValue(Component));
            }
        }

        private void ResetSize(object sender, EventArgs e)
        {
            InputComponent component = (InputComponent)Component;
            ISite site = component.Site;
            // ResetSize is called on the component directly, not through a descriptor, so the
            // change notifications must be raised by hand through this service.
            IComponentChangeService componentChangeService = null;

            IDesignerHost idh = null;
            if (site != null)
            {
                idh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                if (idh != null)
                {
                    componentChangeService = (IComponentChangeService)idh.GetService(typeof(IComponentChangeService));
                }
            }

            // The service is only looked up through a host, so past this check idh is not null
            // either.
            if (componentChangeService == null)
            {
                return;
            }

            if (ServiceHolder.InDebugMode(idh))
            {
                MessageBox.Show(DesignStrings.Misc.InputPanelFrozen,
                    DesignStrings.Misc.ResetSize);
                return;
            }

            DesignerTransaction transaction = null;
            try
            {
                transaction = idh.CreateTransaction(
                    string.Format(DesignStrings.Misc.ResetSizeOfX, site.Name));
            }
            catch (CheckoutException cex)
            {
                if (cex != CheckoutException.Canceled)
                {
                    throw cex;
                }
                return;
            }

            try
            {
                // A null member in both calls marks the whole component as changing and changed,
                // rather than one property.
                componentChangeService.OnComponentChanging(component, null);

                component.ResetSize();

                componentChangeService.OnComponentChanged(component,
                    null, null, null);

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

        #region IDesigner interface

        /// <summary>
        /// Lists the children from GetComponents that have a Site; unsited children are left out,
        /// and when none qualify the base list is returned.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                ArrayList components = null;
                InputComponentCollection items = ((IInputComponent)Component).GetComponents();
                if (items != null)
                {
                    foreach (InputComponent component in items)
                    {
                        if (component.Site != null)
                        {
                            if (components == null)
                                components = new ArrayList();
                            components.Add(component);
                        }
                    }
                }
                if (components == null)
                {
                    return base.AssociatedComponents;
                }
                return components;
            }
        }

        #endregion

        #region IServiceProvider interface

        /// <summary>
        /// Returns this designer for IWindowsFormsEditorService so editors opened by the verbs show
        /// their dialogs through it; other services come from the site, or are null when the
        /// component is unsited.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }

            ISite site = Component.Site;
            if (site != null)
            {
                return site.GetService(serviceType);
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region ITypeDescriptorContext interface

        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                ISite s = Component.Site;
                return s != null ? s.Container : null;
            }
        }

        object ITypeDescriptorContext.Instance
        {
            get
            {
                return Component;
            }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get
            {
                return _pd;
            }
        }

        /// <summary>
        /// Returns false when the component is unsited, when no change service exists, or when the
        /// service refuses the change with InvalidOperationException, telling the calling editor
        /// the change was not allowed.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            bool changing = false;
            ISite s = Component.Site;
            if (s != null)
            {
                IComponentChangeService ccs = (IComponentChangeService)s.GetService(typeof(IComponentChangeService));
                if (ccs != null)
                {
                    try
                    {
                        ccs.OnComponentChanging(Component, _pd);
                        changing = true;
                    }
                    catch (InvalidOperationException)
                    {
                        changing = false;
                    }
                }
            }
            return changing;
        }

        /// <summary>
        /// Reports the change against _pd with no old or new value.
        /// </summary>
        void ITypeDescriptorContext.OnComponentChanged()
        {
            ISite s = Component.Site;
            if (s != null)
            {
                IComponentChangeService ccs = (IComponentChangeService)s.GetService(typeof(IComponentChangeService));
                if (ccs != null)
                {
                    ccs.OnComponentChanged(Component, _pd, null, null);
                }
            }
        }

        #endregion

        #region IWindowsFormsEditorService interface

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
        }

        /// <summary>
        /// Shows the editor's dialog modally and hands its result back to the editor.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        #endregion
    }
}
