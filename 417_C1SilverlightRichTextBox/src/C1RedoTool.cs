using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Provider;
using C1.Silverlight;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
#endregion

namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
    /// <summary>
    /// Represents a redo tool with medium icon
    /// </summary>
    public class C1RedoTool : C1ButtonTool, IUpdateableTool
    {
        DocumentHistory _documentHistory;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RedoTool"/> class.
        /// </summary>
        public C1RedoTool()
            : base()
        {
            // set default style
            DefaultStyleKey = typeof(C1RedoTool);

            // Prevent this op to trim runs.
            TrimRuns = false;

            // set tooltip
            this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Redo);
        }

        /// <summary>
        /// Updates this tool
        /// </summary>
        public void Update()
        {
            if (RichTextBox == null)
            {
                if (_documentHistory != null)
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                return;
            }

            if (RichTextBox.DocumentHistory != _documentHistory)
            {
                if (_documentHistory != null)
                    _documentHistory.HistoryChanged -= OnHistoryChanged;

                _documentHistory = RichTextBox.DocumentHistory;
                _documentHistory.HistoryChanged += OnHistoryChanged;
            }

            IsEnabled = RichTextBox.DocumentHistory.CanRedo && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        void OnHistoryChanged(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Handles changes to the text in the current range
        /// </summary>
        /// <param name="range">The text range</param>
        protected override void Do(C1.Silverlight.RichTextBox.Documents.C1TextRange range)
        {
            RichTextBox.DocumentHistory.Redo(); 
        }
    }
}
