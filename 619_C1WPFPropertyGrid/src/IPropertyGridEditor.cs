using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Defines the interface that property grid editors should implement for full integration
    /// with the <see cref="C1PropertyGrid"/> editor manager.
    /// </summary>
    /// 
    public interface IPropertyGridEditor
    {
        /// <summary>
        /// Determines if this editor can handle the specified property.
        /// </summary>
        /// <param name="property">PropertyInfo.</param>
        /// <returns>Bool value, true if editor can handle the property</returns>
        bool Supports(PropertyInfo property);

        /// <summary>
        /// Creates an instance of the editor control. This method is only called once.
        /// </summary>
        /// <returns>FrameworkElement created.</returns>
        /// <param name="parent">Parent PropertyGrid</param>
        FrameworkElement Create(C1PropertyGrid parent);

        /// <summary>
        /// Attaches this editor to an <see cref="PropertyGroup"/>. </summary>
        /// <param name="editor">FrameworkElement editor</param>
        /// <param name="group">PropertyGroup</param>
        /// <param name="valueChanged">Action when data value changed</param>
        void Attach(FrameworkElement editor, PropertyGroup group, Action<FrameworkElement, object> valueChanged);

        /// <summary>
        /// Detaches this editor from the <see cref="PropertyGroup"/> it is attached to.
        /// </summary>
        /// <param name="editor">FrameworkElement editor</param>
        void Detach(FrameworkElement editor);
    }

    /// <summary>
    /// Selects how the grid orders property rows. NoSort is 0, so a default or unset PropertySort
    /// value means NoSort. The other members take the numbers 1 to 5 in declaration order, so
    /// inserting or reordering a member changes the number of every member after it.
    /// </summary>
    public enum PropertySort
    {
        /// <summary>
        /// The rows are displayed in the same order in which they appear in the Rows collection.
        /// </summary>
        NoSort = 0,
        /// <summary>
        /// Displays rows in alphabetical order, overriding the order in which they are returned from the data source view.
        /// </summary>
        Alphabetical,
        /// <summary>
        /// Rows are grouped into categories, with the order of categories as they appear in the data source view. If not specified in the data source view, all rows are placed into a default category. The names of categories are localizable.
        /// </summary>
        Categorized,
        /// <summary>
        /// Rows are grouped into categories and further sorted alphabetically. Categories are sorted in the order in which they appear in the data source view.
        /// </summary>
        CategorizedAlphabetical,
        /// <summary>
        /// CategorizedCustom
        /// </summary>
        CategorizedCustom,
        /// <summary>
        /// Custom
        /// </summary>
        Custom,
    }
}
