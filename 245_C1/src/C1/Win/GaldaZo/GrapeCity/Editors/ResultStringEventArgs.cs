using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	/// <summary>
	/// Represents the arguments passed to <see cref="C1CharacterTable.ResultStringChanged"/>
	/// or <see cref="C1.Win.GaldaZo.GrapeCity.Editors.ResultString.ResultStringChanged"/> event.
	/// </summary>
	public class ResultStringEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are set only by the constructor and are read-only afterwards.
        /// </summary>
        private string _readString;
        private Control _sourceControl;

        /// <summary>
        /// Gets a <see cref="Control"/> instance that originates the event.
        /// </summary>
        /// <value>
        /// A control instance that originates the event.
        /// </value>
        public Control SourceControl
        {
            get
            {
                return _sourceControl;
            }
        }
        /// <summary>
        /// Gets a result string referred to in the selected text in IME window.
        /// </summary>
        /// <value>
        /// A string that contains the result string referred to in the selected text in IME window.
        /// </value>
        public string ReadString
        {
            get
            {
                return _readString;
            }
        }

		/// <summary>
		/// Initializes a new instance of the ResultStringEventArgs class.
		/// </summary>
		/// <param name="sourceControl">A control instance that originates the event.</param>
		/// <param name="readString">The result string referred to in the selected text in IME window.</param>
		public ResultStringEventArgs(Control sourceControl, string readString)
		{
            _sourceControl = sourceControl;
            this._readString = readString;
        }
	}
}
