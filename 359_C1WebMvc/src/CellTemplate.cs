using System;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides information about cell templates.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    [LicenseProvider]
    public partial class CellTemplate
    {
        #region fields

        /// <summary>
        /// Template id and inline content are mutually exclusive; each setter clears the other
        /// field, so at most one of the pair is non-null.
        /// </summary>
        private string _templateId;
        private string _templateContent;
        /// <summary>
        /// Same pairing rule as the display template: setting the edit id clears the edit content
        /// and the reverse.
        /// </summary>
        private string _editTemplateId;
        private string _editTemplateContent;

        #endregion fields

        #region APIs
        /// <summary>
        /// Gets or sets the template of FlexGrid cell.
        /// </summary>
        [Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use TemplateId instead.")]
        public string Template
        {
            // Forwards to TemplateId, so setting this also clears TemplateContent.
            get { return TemplateId; }
            set { TemplateId = value; }
        }

        /// <summary>
        /// Gets or sets the editing template of FlexGrid cell.
        /// </summary>
        [Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use EditTemplateId instead.")]
        public string EditTemplate
        {
            // Forwards to EditTemplateId, so setting this also clears EditTemplateContent.
            get { return EditTemplateId; }
            set { EditTemplateId = value; }
        }
        #endregion APIs

        #region methods

        private void _SetTemplateId(string id)
        {
            // Clearing the content first keeps the id and content from both being set; setting
            // null here clears both.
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
            // Setting inline content discards any template id, so the last setter called wins.
            _templateId = null;
            _templateContent = content;
        }

        private string _GetEditTemplateId()
        {
            return _editTemplateId;
        }

        private void _SetEditTemplateId(string id)
        {
            // Clears the edit content so only the edit id remains; passing null leaves neither
            // set.
            _editTemplateContent = null;
            _editTemplateId = id;
        }

        private string _GetEditTemplateContent()
        {
            return _editTemplateContent;
        }

        private void _SetEditTemplateContent(string content)
        {
            // Setting inline edit content discards any edit template id.
            _editTemplateId = null;
            _editTemplateContent = content;
        }

        #endregion methods

        #region initialization

        /// <summary>
        /// Internal, so cell templates are created only inside this assembly, lazily by
        /// ColumnBase.CellTemplate.
        /// </summary>
        internal CellTemplate()
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        #endregion initialization

        #region object model
        /// <summary>
        /// Gets or sets the element id or HTML template for cells in this column.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter), true)]
        public string TemplateId
        {
            // The id and content properties share one slot in practice: reading TemplateId after
            // setting TemplateContent returns null.
            get { return _GetTemplateId(); }
            set { _SetTemplateId(value); }
        }

        /// <summary>
        /// Gets or sets the element id or HTML template for cells in this column.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter))]
        public string TemplateContent
        {
            get { return _GetTemplateContent(); }
            set { _SetTemplateContent(value); }
        }

        /// <summary>
        /// Gets or sets an element id or HTML template to use when cells from 
        /// this column are put into edit mode.
        /// </summary>
        /// <remarks>
        /// The HTML from the template is copied into the cell and bound to the 
        /// cell data context, then the inputElement property (if provided) is used
        /// to determine which element should get the focus. Also, this version of the
        /// FlexGrid implements a two-way binding for input elements input, select, 
        /// and textarea, so modifications are preserved. To learn more about templates, 
        /// see the Templates topic.
        /// </remarks>
        [JsonConverter(typeof(TemplateConverter), true)]
        public string EditTemplateId
        {
            get { return _GetEditTemplateId(); }
            set { _SetEditTemplateId(value); }
        }

        /// <summary>
        /// Gets or sets an element id or HTML template to use when cells from 
        /// this column are put into edit mode.
        /// </summary>
        /// <remarks>
        /// The HTML from the template is copied into the cell and bound to the 
        /// cell data context, then the inputElement property (if provided) is used
        /// to determine which element should get the focus. Also, this version of the
        /// FlexGrid implements a two-way binding for input elements input, select, 
        /// and textarea, so modifications are preserved. To learn more about templates, 
        /// see the Templates topic.
        /// </remarks>
        [JsonConverter(typeof(TemplateConverter))]
        public string EditTemplateContent
        {
            get { return _GetEditTemplateContent(); }
            set { _SetEditTemplateContent(value); }
        }
        #endregion object model
    }
}
