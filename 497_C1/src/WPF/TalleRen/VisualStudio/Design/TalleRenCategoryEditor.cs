using System.ComponentModel;
using System.Windows;
using Microsoft.Windows.Design.PropertyEditing;

namespace C1.WPF.TalleRen.VisualStudio.Design
{
    /// <summary>
    /// Provides a category of properties in property browser.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TalleRenCategoryEditor : CategoryEditor
    {
        /// <summary>
        /// One resource set per editor instance supplies the category template.
        /// </summary>
        EditorResources res = new EditorResources();

        /// <summary>
        /// Initializes an instance of the <see cref="TalleRenCategoryEditor"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TalleRenCategoryEditor()
        { }

        /// <summary>
        /// Returns a value that indicates whether the category editor is intended to customize the name and value of the specified property.
        /// </summary>
        /// <param name="property">The property to consume or ignore.</param>
        /// <returns>true to customize the name or value; otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ConsumesProperty(PropertyEntry property)
        {
            // Every property in the target category is shown through this editor's template.
            return true;
        }

        /// <summary>
        /// Gets the template for editing the category. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override DataTemplate EditorTemplate
        {
            get
            {
                return res["TalleRenCategoryEditorTemplate"] as DataTemplate;
            }
        }

        /// <summary>
        /// Gets the image for the category. 
        /// </summary>
        /// <param name="desiredSize">The preferred maximum width and the preferred maximum height of the image.</param>
        /// <returns>Always null.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetImage(Size desiredSize)
        {
            return null;
        }

        /// <summary>
        /// Gets the name of the category for which the editor is intended.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string TargetCategory
        {
            get
            {
                // Must match the category name the viewer's properties are placed in, or this
                // editor is not used.
                return "TalleRen";
            }
        }
    }
}
