using System;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc;
using C1.Web.Mvc.Serialization;
using System.Resources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the cell template of C1DataGrid.
    /// </summary>
    public class CellTemplate
    {
        #region Nested
        private string _templateId;
        private string _templateContent;

        private string _editTemplateId;
        private string _editTemplateContent;
        #endregion


        /// <summary>
        /// Gets the identity of the data cell template.
        /// </summary>
        /// <remarks>A template is a string value with the following format: "{expression}".
        /// It can contain any text and one or more expression that is delimited by the braces.
        /// The expression can contains one or more data fields, literal values and format for an object.
        /// Required valid expression syntax, otherwise, will throw exceptions. 
        /// </remarks>
        [Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use TemplateId instead.")]
        public string Template { get { return TemplateId; } set { TemplateId = value; } }

        /// <summary>
        /// Gets the identity of the edit template.
        /// </summary>
        /// <remarks>A template is a string value with the following format: "{expression}".
        /// It can contain any text and one or more expression that is delimited by the braces.
        /// The expression can contains one or more data fields, literal values and format for an object.
        /// Required valid expression syntax, otherwise, will throw exceptions. 
        /// </remarks>
        [Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use EditTemplateId instead.")]
        public string EditTemplate { get { return EditTemplateId; } set { EditTemplateId = value; } }


        #region non-serialized

        private void _SetTemplateId(string id)
        {
            // The id and the content are mutually exclusive. Setting one clears the other, so at
            // most one template source is ever set.
            _templateContent = null;
            _templateId = id;
        }

        private string _GetTemplateId()
        {
            return _templateId;
        }

        private string _GetTemplateContent()
        {
            return _templateContent;
        }

        private void _SetTemplateContent(string content)
        {
            _templateId = null;
            _templateContent = content;
        }

        private string _GetEditTemplateId()
        {
            return _editTemplateId;
        }

        private void _SetEditTemplateId(string id)
        {
            // The edit template follows the same rule: setting the id clears the inline content.
            _editTemplateContent = null;
            _editTemplateId = id;
        }

        private string _GetEditTemplateContent()
        {
            return _editTemplateContent;
        }

        private void _SetEditTemplateContent(string content)
        {
            // Setting the edit content clears the edit id. Null values are assigned as well, so
            // setting either one to null leaves both null.
            _editTemplateId = null;
            _editTemplateContent = content;
        }
        #endregion non-serialized

        /// <summary>
        /// The constructor is internal, so templates are created only by their owning column model.
        /// </summary>
        internal CellTemplate()
        {
            Initialize();
        }

        private void Initialize()
        {

        }
        #region Designer-Browsable
        /// <summary>
        /// Gets or sets the identity of the data cell template.
        /// </summary>
        /// <value>A String value that is the id of the template.
        /// </value>
        /// <remarks>A template is a string value with the following format: "{expression}".
        /// It can contain any text and one or more expression that is delimited by the braces.
        /// The expression can contains one or more data fields, literal values and format for an object.
        /// Required valid expression syntax, otherwise, will throw exceptions. 
        /// </remarks>
        [C1Ignore]
        public string TemplateId
        {
            get
            {
                return _GetTemplateId();
            }
            set
            {
                _SetTemplateId(value);
            }
        }

        /// <summary>
        /// Gets or sets the data cell template.
        /// </summary>
        /// <value>A String value that is the content of the template.
        /// </value>
        /// <remarks>A template is a string value with the following format: "{expression}".
        /// It can contain any text and one or more expression that is delimited by the braces.
        /// The expression can contains one or more data fields, literal values and format for an object.
        /// Required valid expression syntax, otherwise, will throw exceptions. 
        /// </remarks>
        [C1Ignore]
        public string TemplateContent
        {
            get
            {
                return _GetTemplateContent();
            }
            set
            {
                _SetTemplateContent(value);
            }
        }

        /// <summary>
        /// Gets or sets the identity of the edit template.
        /// </summary>
        /// <value>A String value that is the id of the template.
        /// </value>
        /// <remarks>A template is a string value with the following format: "{expression}".
        /// It can contain any text and one or more expression that is delimited by the braces.
        /// The expression can contains one or more data fields, literal values and format for an object.
        /// Required valid expression syntax, otherwise, will throw exceptions. 
        /// </remarks>
        [C1Ignore]
        public string EditTemplateId
        {
            get
            {
                return _GetEditTemplateId();
            }
            set
            {
                _SetEditTemplateId(value);
            }
        }
        /// <summary>
        /// Gets or sets the edit template.
        /// </summary>
        /// <value>A String value that is the content of the template.
        /// </value>
        /// <remarks>A template is a string value with the following format: "{expression}".
        /// It can contain any text and one or more expression that is delimited by the braces.
        /// The expression can contains one or more data fields, literal values and format for an object.
        /// Required valid expression syntax, otherwise, will throw exceptions. 
        /// </remarks>
        [C1Ignore]
        public string EditTemplateContent
        {
            get
            {
                return _GetEditTemplateContent();
            }
            set
            {
                _SetEditTemplateContent(value);
            }
        }
        #endregion
    }
}
