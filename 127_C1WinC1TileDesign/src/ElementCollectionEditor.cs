using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Tile.Design
{
    /// <summary>
    /// The editor for the <see cref="Elements"/> property.
    /// </summary>
    public class ElementCollectionEditor : BaseCollectionEditor
   {
      /// <summary>
      /// Set only by CancelChanges and cleared at the end of each EditValue, so it covers just the
      /// current dialog session.
      /// </summary>
      private bool _canceled;
      /// <summary>
      /// Per collection, clones of the items as they were when the dialog opened. They are put back
      /// on cancel and otherwise disposed when EditValue finishes.
      /// </summary>
      private Dictionary<ElementCollection, object[]> _prevItems = new Dictionary<ElementCollection, object[]>();

      /// <summary>
      /// Initializes a new instance of the <see cref="ElementCollectionEditor"/> class.
      /// </summary>
      /// <param name="type">The type of the collection.</param>
      public ElementCollectionEditor(Type type)
         : base(type)
      {
      }

      /// <summary>
      /// Gets the data types that this collection editor can contain.
      /// </summary>
      /// <returns>An array of data types that this collection can contain.</returns>
      protected override Type[] CreateNewItemTypes()
      {
         return new Type[] { typeof(TextElement), typeof(ImageElement), typeof(PanelElement) };
      }

      /// <summary>
      /// Destroys the specified instance.
      /// </summary>
      /// <param name="instance">The instance of the item to be destroyed.</param>
      protected override void DestroyInstance(object instance)
      {
         var element = instance as BaseElement;
         if (element != null)
         {
            element.Dispose();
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
         // The base call runs the dialog, so by the time it returns, _canceled tells whether the
         // user cancelled.
         var result = base.EditValue(context, provider, value);

         // The owning PropertyGrid is notified through its non-public OnPropertyValueChanged so
         // that it raises PropertyValueChanged for this item. If "OwnerGrid" or the method is not
         // found, the notification is skipped without error.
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

         // Reset before the snapshot cleanup so the next session starts uncancelled.
         _canceled = false;

         var coll = value as ElementCollection;
         if (coll != null)
         {
            object[] items;
            // An entry is still present only when nothing was restored. SetItems removes it when
            // it hands the clones to the collection, so only unused clones are disposed here.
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
         var coll = editValue as ElementCollection;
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
            // The snapshot is taken only on the first call per collection in a session and never
            // while cancelling, so repeated calls keep the original state. Every item must
            // implement ICloneable, or the cast throws. For example, 3 items give 3 clones, and an
            // empty collection stores an empty array.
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
         // The flag is set before the base call so that any later SetItems restores the snapshot
         // instead of the edited items.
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
            var coll = editValue as ElementCollection;
            if (coll != null && _prevItems.TryGetValue(coll, out var old))
            {
               // The snapshot clones replace the edited items. The entry is removed so EditValue
               // will not dispose objects the collection now holds.
               coll.Clear(true);
               _prevItems.Remove(coll);
               value = old;
            }
         }

         if (Context != null)
         {
            // Edits to the default template are reported as a change of the tile's DefaultTemplate
            // property, so the designer records them against the tile.
            Template template = Context.Instance as Template;
            if (template != null && template.IsDefault)
            {
               // Defer changes at Template level and raise changing/changed events through one from its property (i.e Template)
               C1TileControl tile = template.TileControl;
               PropertyDescriptor propDesc = TypeDescriptor.GetProperties(tile)["DefaultTemplate"];
               IComponentChangeService changeSvc = null;

               ISite site = tile.Site;
               // The change service is only looked up for a sited tile in design mode. Otherwise
               // the plain SetItems below applies.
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

                     // site is non-null here, because changeSvc could only have been obtained
                     // through it.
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
         BaseElement element = value as BaseElement;
         if (element != null)
         {
            var text = element.GetType().ToString();
            // Keeps the short type name. A TextElement with Description "Title" shows as
            // "TextElement [Title]". If the name has no dot, LastIndexOf gives -1 and the whole
            // name is kept.
            text = text.Substring(text.LastIndexOf('.') + 1);
            if (!string.IsNullOrEmpty(element.Description))
            {
               text = string.Format("{0} [{1}]", text, element.Description);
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
