/*
 * Binds a ribbon text box to an action and exposes its label and key tip as designer properties.
 * The constructor records the text box's initial label and key tip as defaults. The Label and
 * KeyTip properties then read and write the text box directly, and each ShouldSerialize/Reset pair
 * compares against or restores those defaults.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.FlexViewer;
using C1.Win.FlexViewer.Localization;
using C1.Win.C1Ribbon;
using C1.Framework;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents the ribbon textbox element.
    /// </summary>
    public class TextBoxActionElement : BaseActionElement
    {
        #region Fields
        /// <summary>
        /// The empty-string initializers are overwritten in the constructor by the text box's own
        /// values, which may be null. Only the Default setters turn null into an empty string.
        /// </summary>
        string _labelDefault = string.Empty;
        string _keyTipDefault = string.Empty; 
        #endregion

        #region Constructor
        public TextBoxActionElement(C1FlexViewer fv, RibbonTextBox ribbonTextBox, 
            FlexViewerAction action, bool forMinimizedRibbon = false, bool visibleDefault = true)
            : base(fv, ribbonTextBox, action, forMinimizedRibbon, visibleDefault)
        {
            _labelDefault = ribbonTextBox.Label;
            _keyTipDefault = ribbonTextBox.KeyTip;
        }
        #endregion

        #region Properties
        /// <summary>Gets or sets the label text.</summary>
        [C1Description("TextBoxActionElement.Label", "Gets or sets the label text.")]
        public string Label
        {
            // The cast always succeeds, because the base ribbon item is set only from the
            // RibbonTextBox constructor argument.
            get { return ((RibbonTextBox)RibbonItem).Label; }
            set { ((RibbonTextBox)RibbonItem).Label = value; }
        }

        protected internal bool ShouldSerializeLabel()
        {
            return Label != LabelDefault;
        }
        protected internal void ResetLabel()
        {
            Label = LabelDefault;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string LabelDefault
        {
            get { return _labelDefault; }
            set
            {
                // Reassigning the default resets the live label to it at once, discarding any
                // customized label.
                _labelDefault = value ?? string.Empty;
                ResetLabel();
            }
        }

        /// <summary>Gets or sets the KeyTip text.</summary>
        [C1Description("TextBoxActionElement.KeyTip", "Gets or sets the KeyTip text.")]
        public string KeyTip
        {
            get { return ((RibbonTextBox)RibbonItem).KeyTip; }
            set { ((RibbonTextBox)RibbonItem).KeyTip = value; }
        }
        protected internal bool ShouldSerializeKeyTip()
        {
            return KeyTip != KeyTipDefault;
        }
        protected internal void ResetKeyTip()
        {
            KeyTip = KeyTipDefault;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string KeyTipDefault
        {
            get { return _keyTipDefault; }
            // Reassigning the default likewise resets the live key tip to it.
            set
            {
                _keyTipDefault = value ?? string.Empty;
                ResetKeyTip();
            }
        }
        #endregion
    }
}
