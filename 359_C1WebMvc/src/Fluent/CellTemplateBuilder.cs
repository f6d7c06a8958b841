using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder class for <see cref="C1.Web.Mvc.Grid.CellTemplate"/>.
    /// </summary>
    public class CellTemplateBuilder : BaseBuilder<CellTemplate, CellTemplateBuilder>
    {
        /// <summary>
        /// Sets the <see cref="CellTemplate.Template"/> property ">
        /// that gets or sets the view for displaying the data in the Cell.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use TemplateId instead.")]
        public CellTemplateBuilder Template(string value)
        {
            // Obsolete: this writes Template, which is a different property from TemplateId.
            // Setting one does not clear the other.
            this.Object.Template = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="CellTemplate.EditTemplate"/> property ">
        /// that gets or sets the view for displaying the data in the Cell edit mode.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use EditTemplateId instead.")]
        public CellTemplateBuilder EditTemplate(string value)
        {
            // Obsolete: this writes EditTemplate, separately from EditTemplateId.
            this.Object.EditTemplate = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellTemplateBuilder"/> class.
        /// </summary>
        /// <param name="obj">The object to be configured.</param>
        public CellTemplateBuilder(CellTemplate obj) :
            base(obj)
        {
        }

        /// <summary>
        /// Sets the <see cref="CellTemplate.TemplateId"/> property.
        /// Specifies the id of the Cell template.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public CellTemplateBuilder TemplateId(string value)
        {
            // The id and the inline content are independent properties; the builder does not
            // choose between them.
            this.Object.TemplateId = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="CellTemplate.TemplateContent"/> property.
        /// Specifies the Cell template content.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public CellTemplateBuilder TemplateContent(string value)
        {
            // Setting the content leaves any TemplateId untouched.
            this.Object.TemplateContent = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="CellTemplate.EditTemplateId"/> property.
        /// Specifies the id of the Cell edit template.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public CellTemplateBuilder EditTemplateId(string value)
        {
            // The edit-mode id is independent of the display TemplateId.
            this.Object.EditTemplateId = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="CellTemplate.EditTemplateContent"/> property.
        /// Specifies the Cell edit template content.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public CellTemplateBuilder EditTemplateContent(string value)
        {
            // Setting the edit content leaves any EditTemplateId untouched.
            this.Object.EditTemplateContent = value;
            return this;
        }
    }
}
