using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="CellTemplate"/> object.
    /// </summary>
    public class CellTemplateBuilder : BaseBuilder<CellTemplate, CellTemplateBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CellTemplateBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="CellTemplate"/> object to be extended.</param>
        public CellTemplateBuilder(CellTemplate obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets the value of the <see cref="CellTemplateBuilder.TemplateId"/> property for the <see cref="CellTemplate"/> object being constructed.
        /// </summary>
        /// <param name="value">The identifier of HTML markup that specifies the template.</param>
        public CellTemplateBuilder TemplateId(string value)
        {
            // Both an id and inline content can be set; this builder does not make them exclusive.
            Object.TemplateId = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="CellTemplateBuilder.TemplateContent"/> property for the <see cref="CellTemplate"/> object being constructed.
        /// </summary>
        /// <param name="value">The content of HTML markup that specifies the template.</param>
        public CellTemplateBuilder TemplateContent(string value)
        {
            Object.TemplateContent = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="CellTemplateBuilder.EditTemplateId"/> property for the <see cref="CellTemplate"/> object being constructed.
        /// </summary>
        /// <param name="value">The identifier of HTML markup that specifies the edit template.</param>
        public CellTemplateBuilder EditTemplateId(string value)
        {
            Object.EditTemplateId = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="CellTemplateBuilder.EditTemplateContent"/> property for the <see cref="CellTemplate"/> object being constructed.
        /// </summary>
        /// <param name="value">The content of HTML markup that specifies the edit template.</param>
        public CellTemplateBuilder EditTemplateContent(string value)
        {
            // As with the template pair, setting the edit content does not clear EditTemplateId.
            Object.EditTemplateContent = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="CellTemplateBuilder.Template"/> property for the <see cref="CellTemplate"/> object being constructed.
        /// </summary>
        /// <param name="value">The identifier of HTML markup that specifies the template.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use TemplateId instead.")]
        public CellTemplateBuilder Template(string value)
        {
            // This obsolete setter writes to Template, a separate property from TemplateId.
            Object.Template = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="CellTemplateBuilder.EditTemplate"/> property for the <see cref="CellTemplate"/> object being constructed.
        /// </summary>
        /// <param name="value">The identifier of HTML markup that specifies the edit template.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use EditTemplateId instead.")]
        public CellTemplateBuilder EditTemplate(string value)
        {
            // This obsolete setter writes to EditTemplate, a separate property from
            // EditTemplateId.
            Object.EditTemplate = value;
            return this;
        }
    }
}
