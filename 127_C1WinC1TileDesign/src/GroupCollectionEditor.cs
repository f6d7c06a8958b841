using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace C1.Win.C1Tile.Design
{
    /// <summary>
    /// Represents a group collection editor.
    /// </summary>
    public class GroupCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupCollectionEditor" /> class using the specified collection type.
        /// </summary>
        /// <param name="type">A <see cref="Type"/> representing the collection of groups.</param>
        public GroupCollectionEditor(Type type)
            : base(type)
        {
        }

        #region Overrides

        /// <summary>
        /// Gets the data types that this collection editor can contain.
        /// </summary>
        /// <returns>
        /// An array of data types that this collection can contain.
        /// </returns>
        protected override Type[] CreateNewItemTypes()
        {
            // Only Group is offered when adding, so every item this editor creates is a Group,
            // which CreateInstance and GetDisplayText cast to without checking.
            return new Type[] { typeof(Group) };
        }
        /// <summary>
        /// Edits the value of the specified object using the editor style indicated by the <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">A service provider object through which editing services can be obtained.</param>
        /// <param name="value">An instance of the value being edited.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The flags are cleared only after the editor has closed, so every group in the
            // returned collection, whether kept, added or reordered, leaves with
            // InCollectionEditor false.
            object result = base.EditValue(context, provider, value);
            // If the result is not a GroupCollection, no flag is reset and the value is passed
            // back unchanged.
            GroupCollection col = result as GroupCollection;
            if (col != null)
            {
                foreach (Group group in col)
                {
                    group.InCollectionEditor = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets an array of objects that represent the members of the collection.
        /// </summary>
        /// <param name="editValue">An instance of the collection to retrieve the members from.</param>
        /// <returns>
        /// An array of objects to which this editor can set the values.
        /// </returns>
        protected override object[] GetItems(object editValue)
        {
            GroupCollection groups = editValue as GroupCollection;
            if (groups != null)
            {
                // Each group of the edited collection is marked before the base class builds the
                // item list, so the mark is already set on every item the editor shows.
                foreach (Group group in groups)
                {
                    group.InCollectionEditor = true;
                }
            }
            return base.GetItems(editValue);
        }
        /// <summary>
        /// Sets the specified array of items as the items of the collection.
        /// </summary>
        /// <param name="editValue">An instance of the collection to set the objects on.</param>
        /// <param name="value">The array of objects to set as the collection items.</param>
        /// <returns>
        /// The newly created collection object or, otherwise, the collection to edit that existed already.
        /// </returns>
        protected override object SetItems(object editValue, object[] value)
        {
            // Every element of value is cast to Group; any other type throws InvalidCastException
            // here before the base class sees the array.
            foreach (Group group in value)
            {
                // Groups added during the edit are marked too, so they stay marked until EditValue
                // clears them.
                group.InCollectionEditor = true;
            }
            return base.SetItems(editValue, value);
        }

        /// <summary>
        /// Creates a new instance of given data type.
        /// </summary>
        /// <param name="itemType">Type of the data.</param>
        /// <returns>
        /// A new object of provided type.
        /// </returns>
        protected override object CreateInstance(Type itemType)
        {
            Group group = (Group)base.CreateInstance(itemType);
            if (group != null)
            {
                // The number comes from the generated name, so a new group called "group3" would
                // get the caption GroupX formatted with "3".
                String ending = ExtractNumber(group.Name);
                if (ending.Length > 0)
                {
                    group.Text = String.Format(Localization.DesignStrings.Strings.GroupX, ending);
                }
                else
                {
                    // With no number in the name, the fixed NewGroup caption is used instead.
                    group.Text = C1.Win.C1Tile.Localization.DesignStrings.Strings.NewGroup;
                }
            }

            return group;
        }
        /// <summary>
        /// Gets the display text for the specified list item.
        ///  </summary>
        /// <param name="value">The list item to be displayed.</param>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the list item.
        /// </returns>
        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                // The cast throws if a non-Group item reaches the list; CreateNewItemTypes offers
                // only Group.
                Group group = (Group)value;
                // Name comes first and the caption is bracketed, e.g. "group3 [Group 3]".
                return String.Format("{0} [{1}]", group.Name, group.Text);
            }
            return base.GetDisplayText(value);
        }
        #endregion
    }
}
