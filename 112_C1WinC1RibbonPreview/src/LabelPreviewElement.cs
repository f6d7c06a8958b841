using C1.Win.C1Ribbon;
using Ribbon = C1.Win.C1Ribbon.C1Ribbon;
using Button = C1.Win.C1Ribbon.RibbonButton;
using Group = C1.Win.C1Ribbon.RibbonGroup;
using Label = C1.Win.C1Ribbon.RibbonLabel;
using Tab = C1.Win.C1Ribbon.RibbonTab;
using TextBox = C1.Win.C1Ribbon.RibbonTextBox;
using ComboBox = C1.Win.C1Ribbon.RibbonComboBox;
using System.ComponentModel;
using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
    /// <summary>
    /// Class providing access to properties and methods of RibbonLabel.
    /// </summary>
    public class LabelPreviewElement : BasePreviewElement
    {
        /// <summary>
        /// Cached text snapshot handed out by GetTextFormat; it is cleared whenever Text is set.
        /// </summary>
        private string _textFormat;
        private string _textDefault;

        /// <summary>
        /// Initializes new instance of the <see cref="LabelPreviewElement"/> class.
        /// </summary>
        /// <param name="rpc">Ribbon preview.</param>
        /// <param name="ribbonLabel">RibbonItem of the element.</param>
        /// <param name="action">Handled action of the element.</param>
        /// <param name="forMinimizedRibbon">Whether the element is shown in minimized ribbon.</param>
        public LabelPreviewElement(C1RibbonPreview rpc, RibbonLabel ribbonLabel, RibbonPreviewAction action, bool forMinimizedRibbon = false)
            : base(rpc, ribbonLabel, action, forMinimizedRibbon)
        {
            _textDefault = ribbonLabel.Text;
        }

        /// <summary>
        /// Gets or sets the label text.
        /// </summary>
        [C1Description("LabelPreviewElement.Text", "Gets or sets the label text.")]
        public string Text
        {
            get
            {
                return ((RibbonLabel)RibbonItem).Text;
            }
            set
            {
                ((RibbonLabel)RibbonItem).Text = value;
                // Clearing the cache makes GetTextFormat capture this new text on its next call.
                _textFormat = null;
            }
        }

        /// <summary>
        /// Captures the text on first call and keeps returning it until Text is set again.
        /// </summary>
        internal string GetTextFormat()
        {
            if (_textFormat == null)
            {
                _textFormat = Text;
            }
            return _textFormat;
        }

        internal protected bool ShouldSerializeText()
        {
            return (Text != TextDefault);
        }

        internal protected void ResetText()
        {
            Text = TextDefault;
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public string TextDefault
        {
            get { return _textDefault; }
            set
            {
                // A null default is stored as an empty string, then applied at once to the label
                // text.
                _textDefault = value == null ? string.Empty : value;
                ResetText();
            }
        }
    }
}
