/*
 * Wraps a ribbon text box so a ribbon preview can edit its label and key tip as properties. The
 * constructor records the item's current label and key tip as defaults. Each property reads and
 * writes the live item, ShouldSerialize compares it with the default, and Reset writes the default
 * back. Setting a ...Default property stores it, with null turned into an empty string, and then
 * immediately resets the live value to it.
 */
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
    /// Class providing access to properties and methods of RibbonTextBox.
    /// </summary>
    public class TextBoxPreviewElement : BasePreviewElement
    {
        /// <summary>
        /// These empty-string initializers are replaced in the constructor by the item's own label
        /// and key tip, which are stored as given.
        /// </summary>
        private string _labelDefault = string.Empty;
        private string _keyTipDefault = string.Empty;

        /// <summary>
        /// Initializes new instance of the <see cref="TextBoxPreviewElement"/> class.
        /// </summary>
        /// <param name="rpc">Ribbon preview.</param>
        /// <param name="ribbonTextBox">RibbonItem of the element.</param>
        /// <param name="action">Handled action of the element.</param>
        /// <param name="forMinimizedRibbon">Whether the element is shown in minimized ribbon.</param>
        public TextBoxPreviewElement(C1RibbonPreview rpc, RibbonTextBox ribbonTextBox, RibbonPreviewAction action, bool forMinimizedRibbon = false)
            : base(rpc, ribbonTextBox, action, forMinimizedRibbon)
        {
            _labelDefault = ribbonTextBox.Label;
            _keyTipDefault = ribbonTextBox.KeyTip;
        }

        /// <summary>
        /// Gets or sets the label text for the text box.
        /// </summary>
        [C1Description("TextBoxPreviewElement.Label", "Gets or sets the label text.")]
        public string Label
        {
            get
            {
                return ((RibbonTextBox)RibbonItem).Label;
            }
            set
            {
                ((RibbonTextBox)RibbonItem).Label = value;
            }
        }

        /// <summary>
        /// Strings compare by value: the label is persisted only when its text differs from the
        /// default.
        /// </summary>
        internal protected bool ShouldSerializeLabel()
        {
            return (Label != LabelDefault);
        }

        internal protected void ResetLabel()
        {
            Label = LabelDefault;
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        public string LabelDefault
        {
            get
            {
                return _labelDefault;
            }
            set
            {
                // Null becomes empty before ResetLabel copies the default onto the text box, so
                // changing the default overwrites the current label.
                _labelDefault = value == null ? string.Empty : value;
                ResetLabel();
            }
        }

        /// <summary>
        /// Gets or sets the KeyTip text.
        /// </summary>
        [C1Description("TextBoxPreviewElement.KeyTip", "Gets or sets the KeyTip text.")]
        public string KeyTip
        {
            get
            {
                return ((RibbonTextBox)RibbonItem).KeyTip;
            }
            set
            {
                ((RibbonTextBox)RibbonItem).KeyTip = value;
            }
        }

        /// <summary>
        /// Same rule as ShouldSerializeLabel, applied to the key tip.
        /// </summary>
        internal protected bool ShouldSerializeKeyTip()
        {
            return KeyTip != KeyTipDefault;
        }

        internal protected void ResetKeyTip()
        {
            KeyTip = KeyTipDefault;
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        ]
        public string KeyTipDefault
        {
            get { return _keyTipDefault; }
            set
            {
                // Null becomes empty, and the new default immediately replaces the text box's
                // current key tip.
                _keyTipDefault = value == null ? string.Empty : value;
                ResetKeyTip();
            }
        }


    }
}
