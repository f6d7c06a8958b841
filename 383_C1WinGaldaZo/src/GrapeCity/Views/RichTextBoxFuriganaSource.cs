/*
 * Feeds a RichTextBox into the furigana source base class through cached copies of its text and
 * selection. The cached selection is refreshed on each SelectionChanged event and the cached text
 * on each text change, so the overridden Text, SelectionStart and SelectionLength return the last
 * values seen from the control and do not read it live.
 */
namespace C1.Win.GaldaZo.GrapeCity.Views
{
    using System;
    using System.Windows.Forms;

    internal class RichTextBoxFuriganaSource : BaseFuriganaSource
	{
        RichTextBox _textbox;
        string _text;
        int _selectionStart;
        int _selectionLength;

		public RichTextBoxFuriganaSource(RichTextBox hostControl)
			: base(hostControl)
		{
			_textbox = hostControl;
			_textbox.SelectionChanged += new EventHandler(_textbox_SelectionChanged);
            _text = _textbox.Text;
            _selectionStart = _textbox.SelectionStart;
            _selectionLength = _textbox.SelectionLength;
        }

		#region Properties
		RichTextBox RichTextBox
		{
			get
			{
				if (_textbox == null)
					_textbox = Target as RichTextBox;
				return _textbox;
			}
		}

		protected override string Text
		{
			get
			{
                return _text;
            }
		}

        protected override int SelectionStart
		{
			get
			{
				return _selectionStart;
			}
		}

        protected override int SelectionLength
		{
			get
			{
                return _selectionLength; 
            }
		}

        #endregion

        #region event
        /// <summary>
        /// The cache is refreshed before the base handler runs, so Text already returns the new
        /// value there.
        /// </summary>
        protected override void _hostControl_TextChanged(object sender, EventArgs e)
        {
            _text = Target.Text;
            base._hostControl_TextChanged(sender, e);
        }

        void _textbox_SelectionChanged(object sender, EventArgs e)
        {
            _selectionStart = RichTextBox.SelectionStart;
            _selectionLength = RichTextBox.SelectionLength;
        }
        #endregion
    }
}
