using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Tile.Design
{
    /// <summary>
    /// The editor for the <see cref="Slides"/> property.
    /// </summary>
    public class SlideCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Raised by CancelChanges and lowered at the end of every EditValue, so it never outlives
        /// one dialog session.
        /// </summary>
        private bool _canceled;
        /// <summary>
        /// Clones of each slide collection's items taken when editing starts. On cancel they become
        /// the collection's content; otherwise EditValue disposes them.
        /// </summary>
        private Dictionary<SlideCollection, object[]> _prevItems = new Dictionary<SlideCollection, object[]>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SlideCollectionEditor"/> class.
        /// </summary>
        /// <param name="type">The type of the collection.</param>
        public SlideCollectionEditor(Type type)
           : base(type)
        {
        }

        /// <summary>
        /// Gets the data types that this collection editor can contain.
        /// </summary>
        /// <returns>An array of data types that this collection can contain.</returns>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Slide) };
        }

        /// <summary>
        /// Destroys the specified instance.
        /// </summary>
        /// <param name="instance">The instance of the item to be destroyed.</param>
        protected override void DestroyInstance(object instance)
        {
            var slide = instance as Slide;
            if (slide != null)
            {
                // Only Slide instances are disposed; any other object is left untouched.
                slide.Dispose();
            }
        }

        /// <summary>
        /// Edits the value of the specified object using the editor style indicated by the <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="T:System.IServiceProvider"/> that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The dialog runs inside the base call, and _canceled reflects the user's choice once
            // it returns.
            var result = base.EditValue(context, provider, value);

            // Reflection reaches the grid's non-public OnPropertyValueChanged so it raises
            // PropertyValueChanged for this grid item. A missing "OwnerGrid" property or method
            // silently skips the notification.
            if (!_canceled && context is GridItem)
            {
                var prop = TypeDescriptor.GetProperties(context).Find("OwnerGrid", false);
                if (prop != null)
                {
                    var propertyGrid = prop.GetValue(context) as PropertyGrid;
                    if (propertyGrid != null)
                    {
                        var args = new PropertyValueChangedEventArgs((GridItem)context, null);
                        var method = propertyGrid.GetType().GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        if (method != null)
                        {
                            method.Invoke(propertyGrid, new object[] { args });
                        }
                    }
                }
            }

            // Cleared here so that the following cleanup and the next dialog session start from a
            // non-cancelled state.
            _canceled = false;

            var coll = value as SlideCollection;
            if (coll != null)
            {
                object[] items;
                // After a restore, SetItems has already removed this entry and the clones belong
                // to the collection. So only clones left over from an accepted edit reach this
                // loop.
                if (_prevItems.TryGetValue(coll, out items))
                {
                    for (int i = 0; i < items.Length; i++)
                    {
                        DestroyInstance(items[i]);
                    }

                    _prevItems.Remove(coll);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the collection of items to edit.
        /// </summary>
        /// <param name="editValue">The value to edit.</param>
        /// <returns>
        /// An array of objects representing the collection items.
        /// </returns>
        protected override object[] GetItems(object editValue)
        {
            var coll = editValue as SlideCollection;
            if (coll == null)
            {
                return base.GetItems(editValue);
            }
            else
            {
                var items = new object[coll.Count];
                for (int i = 0; i < coll.Count; i++)
                {
                    items[i] = coll[i];
                }
                // Only the first call per collection in a session records the original slides, and
                // none is recorded during cancel. Each slide must implement ICloneable, or the
                // cast throws. For example, 4 slides produce 4 clones, and no slides store an
                // empty array.
                if (!_canceled && !_prevItems.TryGetValue(coll, out var previousItems))
                {
                    previousItems = new object[items.Length];
                    for (int i = 0; i < items.Length; i++)
                    {
                        previousItems[i] = ((ICloneable)items[i]).Clone();
                    }

                    _prevItems[coll] = previousItems;
                }
                return items;
            }
        }

        /// <summary>
        /// Cancels changes to the collection.
        /// </summary>
        protected override void CancelChanges()
        {
            // Setting the flag first means any SetItems that follows restores the snapshot.
            _canceled = true;
            base.CancelChanges();
        }

        /// <summary>
        /// Sets the items.
        /// </summary>
        /// <param name="editValue">The value to edit.  This should be the same as that originally passed to <see cref="M:System.ComponentModel.Design.CollectionEditor.EditValue"/>.</param>
        /// <param name="value">An array of objects to set as the collection items.</param>
        /// <returns>The new value of the collection</returns>
        protected override object SetItems(object editValue, object[] value)
        {
            object result = null;

            if (_canceled)
            {
                var coll = editValue as SlideCollection;
                if (coll != null && _prevItems.TryGetValue(coll, out var old))
                {
                    // The edited slides are cleared and the clones take their place. Dropping the
                    // entry keeps EditValue from disposing slides the collection now owns.
                    coll.Clear(true);
                    _prevItems.Remove(coll);
                    value = old;
                }
            }

            if (Context != null)
            {
                // For the default template, the change is announced on the tile's DefaultTemplate
                // property, so designer undo and serialization see it as a change of the tile.
                Template template = Context.Instance as Template;
                if (template != null && template.IsDefault)
                {
                    // Defer changes at Template level and raise changing/changed events through one from its property (i.e Template)
                    C1TileControl tile = template.TileControl;
                    PropertyDescriptor propDesc = TypeDescriptor.GetProperties(tile)["DefaultTemplate"];
                    IComponentChangeService changeSvc = null;

                    ISite site = tile.Site;
                    // Without a site in design mode there is no change service, and the undeferred
                    // SetItems at the end is used.
                    if (site != null && site.DesignMode)
                        changeSvc = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));

                    if (propDesc != null && changeSvc != null)
                    {
                        bool validation = false;

                        try
                        {
                            changeSvc.OnComponentChanging(tile, propDesc);
                        }
                        catch (Exception ex)
                        {
                            validation = true; // Indicate that a exception has been raised during validation.

                            // site cannot be null here, since changeSvc was obtained from it.
                            IUIService uiSvc = (IUIService)site.GetService(typeof(IUIService));
                            if (uiSvc != null)
                                uiSvc.ShowError(ex);
                        }

                        if (!validation) // To avoid to perform change if a exception has been raised during validation.
                        {
                            result = base.SetItems(editValue, value);
                            changeSvc.OnComponentChanged(tile, propDesc, null, null);
                        }
                    }
                }
            }

            if (result == null) // Fallback if not deferred.
                result = base.SetItems(editValue, value);

            return result;
        }

        /// <summary>
        /// Gets the display text for the specified list item.
        /// </summary>
        /// <param name="value">The list item for which to retrieve the display text.</param>
        /// <returns>The display text for the specified list item.</returns>
        protected override string GetDisplayText(object value)
        {
            Slide slide = value as Slide;
            if (slide != null)
            {
                var text = slide.GetType().ToString();
                // Strips the namespace. A Slide with Description "Intro" shows as "Slide [Intro]".
                // A name without a dot gives LastIndexOf -1, keeping it whole.
                text = text.Substring(text.LastIndexOf('.') + 1);
                if (!string.IsNullOrEmpty(slide.Description))
                {
                    text = string.Format("{0} [{1}]", text, slide.Description);
                }
                return text;
            }
            return base.GetDisplayText(value);
        }

        /// <summary>
        /// Gets a value indicating whether this editor supports item duplication.
        /// </summary>
        /// <returns>
        /// This method always return true.
        /// </returns>
        protected override bool SupportsItemDuplication()
        {
            return true;
        }
    }
}
