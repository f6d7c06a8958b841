using System;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides cell content customization by using a template and an edit template.
    /// </summary>
    /// <remarks>
    /// The template value is calculated in the following order:
    /// <list>
    /// <item>If the <see cref="CellTemplate"/> object has a <see cref="TemplateContent"/> value defined, then it is used as the template for the column content.</item>
    /// <item>If TemplateId is defined instead, the template is taken from the client side. It must match the element with "script" tag and its id must match the provided value.</item>
    /// <item>If neither TemplateContent nor TemplateId are defined, but the CellTemplate value is a string, then it is used as the TemplateId.</item>
    /// <item>Otherwise, the standard rendering is used.</item>
    /// </list>
    /// </remarks>
    public class CellTemplate
    {
        /// <summary>
        /// The client template to use for a cell.
        /// </summary>
        /// <remarks>This corresponds to the value of the id attribute for the HTML script element that defines the template.</remarks>
        [JsonConverter(typeof(TemplateConverter), true)]
        public string TemplateId
        {
            get { return _GetTemplateId(); }
            set { _SetTemplateId(value); }
        }

        /// <summary>
        /// The template content to use for a cell.
        /// HTML content that is rendered server-side and  passed to the client when the MVC view is loaded.
        /// The TemplateContent property overrides the TemplateId property.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter))]
        public string TemplateContent
        {
            get { return _GetTemplateContent(); }
            set { _SetTemplateContent(value); }
        }

        /// <summary>
        /// Set TemplateId.
        /// </summary>
        /// <param name="id"><see cref="string"/> value represents the id of the activate template.</param>
        private void _SetTemplateId(string id)
        {
            // Setting an id clears any content, so at most one of the two template sources is set
            // at a time; the last assignment wins.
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
            // Setting content clears the id, the reverse of _SetTemplateId, so assigning
            // TemplateContent after TemplateId discards the id.
            _templateId = null;
            _templateContent = content;
        }

        private string _GetEditTemplateId()
        {
            return _editTemplateId;
        }

        private void _SetEditTemplateId(string id)
        {
            // The edit template follows the same rule: assigning an id drops any edit content set
            // before it.
            _editTemplateContent = null;
            _editTemplateId = id;
        }

        private string _GetEditTemplateContent()
        {
            return _editTemplateContent;
        }

        private void _SetEditTemplateContent(string content)
        {
            // Assigning edit content drops any edit id, so only the most recent of the two is
            // kept.
            _editTemplateId = null;
            _editTemplateContent = content;
        }

        /// <summary>
        /// The client template identified by the id to use for the editing a cell.
        /// This corresponds to the value of the id attribute for the HTML script element that defines the template.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter), true)]
        public string EditTemplateId
        {
            get { return _GetEditTemplateId(); }
            set { _SetEditTemplateId(value); }
        }
        
        /// <summary>
        /// The HTML content that is rendered server-side and  passed to the client when the MVC view is loaded.
        /// The EditTemplateContent property overrides the EditTemplateId property.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter))]
        public string EditTemplateContent
        {
            get { return _GetEditTemplateContent(); }
            set { _SetEditTemplateContent(value); }
        }

        #region Deprecated
        /// <summary>
        /// Deprecated: use <see cref="TemplateId"/> instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use TemplateId instead.")]
        [Ignore]
        public string Template
        {
            // Forwards to TemplateId, so setting Template also clears TemplateContent; [Ignore]
            // keeps this alias out of serialization so the value is not written twice.
            get { return TemplateId; }
            set { TemplateId = value; }
        }

        /// <summary>
        /// Deprecated: use <see cref="EditTemplateId"/> instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use EditTemplateId instead.")]
        [Ignore]
        public string EditTemplate
        {
            // Forwards to EditTemplateId, so it inherits the same clearing of EditTemplateContent.
            get { return EditTemplateId; }
            set { EditTemplateId = value; }
        }

        #endregion Deprecated

        /// <summary>
        /// Both fields start null; an untouched CellTemplate has neither an id nor content.
        /// </summary>
        string _templateId, _templateContent;
        string _editTemplateId, _editTemplateContent;

        /// <summary>
        /// Initializes an instance of <see cref="CellTemplate"/> class. 
        /// </summary>
        internal CellTemplate()
        {
            // Initialize sets nothing, so every template property starts null.
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
        }
    }
}
