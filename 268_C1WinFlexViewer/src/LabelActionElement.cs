/*
 * Binds a ribbon label to an action and keeps a format text for it that is separate from the
 * label's displayed text. The constructor takes the label's initial text as both the default and
 * the starting format. Setting Text stores the new format and, unless the viewer is in the middle
 * of an action-state change, asks the viewer to update that action's text.
 */
using System;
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
    /// Represents the ribbon label element.
    /// </summary>
    public class LabelActionElement : BaseActionElement
    {
        #region Fields
        string _textFormat;
        string _textDefault; 
        #endregion

        #region Constructor
        public LabelActionElement(C1FlexViewer fv, RibbonLabel ribbonLabel,
            FlexViewerAction action, bool forMinimizedRibbon = false, bool visibleDefault = true)
            : base(fv, ribbonLabel, action, forMinimizedRibbon, visibleDefault)
        {
            _textDefault = ribbonLabel.Text;
            _textFormat = _textDefault;
        }
        #endregion

        #region Properties
        /// <summary>Gets or sets the label format text.</summary>
        [C1Description("LabelActionElement.Text", "Gets or sets the label format text.")]
        public string Text
        {
            // Returns the stored format, not the ribbon label's current text.
            get { return _textFormat; }
            set
            {
                // Setting an equal value does nothing. The InActionStateChange check keeps a set
                // made during the viewer's own state change from triggering another
                // UpdateActionText call.
                if (_textFormat != value)
                {
                    _textFormat = value;
                    if (!FlexViewer.InActionStateChange)
                    {
                        FlexViewer.UpdateActionText(Action);
                    }
                }
            }
        }

        protected internal bool ShouldSerializeText()
        {
            return Text != TextDefault;
        }
        protected internal void ResetText()
        {
            Text = TextDefault;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TextDefault
        {
            get { return _textDefault; }
            set
            {
                // Null becomes an empty string, and resetting Text notifies the viewer only if the
                // format actually changes.
                _textDefault = value ?? string.Empty;
                ResetText();
            }
        }
        #endregion
    }
}
