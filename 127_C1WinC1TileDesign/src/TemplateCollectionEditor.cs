using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace C1.Win.C1Tile.Design
{
    /// <summary>
    /// Represents a template collection editor.
    /// </summary>
    public class TemplateCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateCollectionEditor"/> class using the specified collection type.
        /// </summary>
        /// <param name="type">A <see cref="Type"/> representing the collection of tile templates.</param>
        public TemplateCollectionEditor(Type type)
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
            // Only Template is offered when adding, so CreateInstance and GetDisplayText can cast
            // to Template.
            return new Type[] { typeof(Template) };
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
            // Unlike groups and tiles, templates are never marked with InCollectionEditor; only
            // their Description is filled in.
            Template template = (Template)base.CreateInstance(itemType);
            if (template != null)
            {
                // A name ending in digits gives a numbered description, e.g. "template2" gives
                // TemplateX formatted with "2".
                String ending = ExtractNumber(template.Name);
                if (ending.Length > 0)
                {
                    template.Description = String.Format(Localization.DesignStrings.Strings.TemplateX, ending);
                }
                else
                {
                    // If the name has no number, the fixed NewTemplate description is used.
                    template.Description = C1.Win.C1Tile.Localization.DesignStrings.Strings.NewTemplate;
                }
            }

            return template;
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
                Template template = (Template)value;
                // The list shows the name with the description in brackets, so two templates that
                // share a description can still be told apart by name.
                return String.Format("{0} [{1}]", template.Name, template.Description);
            }
            return base.GetDisplayText(value);
        }
        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether editor supports dublication of the items.
        /// </summary>
        /// <returns>
        /// true if editor supports dublication of items; otherwise, false.
        /// </returns>
        protected override bool SupportsItemDuplication()
        {
            // Allows the editor to offer duplicating an existing template.
            return true;
        }
        #endregion
    }
}
