using System;
using System.Web.UI;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1ToolTip
{
	/// <summary>
	/// Provide data for the ToolTip.GetValue event.
	/// </summary>
	public class C1ToolTipEventArgs : EventArgs
	{
		/// <summary>
		/// All fields start null, so a handler should expect null for any value the raiser did not
		/// set.
		/// </summary>
		private string _targetControlID;
		private string _value;
		private UpdatePanel _updatePanel;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipEventArgs"/> class.
		/// </summary>
		public C1ToolTipEventArgs()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipEventArgs"/> class 
		/// with the specified target control.
		/// </summary>
		/// <param name="targetControlID">The ID of the target control.</param>
		public C1ToolTipEventArgs(string targetControlID)
			: this()
		{
			_targetControlID = targetControlID;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipEventArgs"/> class 
		/// with the specified target control and value.
		/// </summary>
		/// <param name="targetControlID">The ID of the target control.</param>
		/// <param name="value">Value of the ToolTip for the target control.</param>
		public C1ToolTipEventArgs(string targetControlID, string value)
			: this(targetControlID)
		{
			// Chains through the ID constructor so the ID is stored before the value.
			_value = value;
		}

		/// <summary>
		/// Specifies the ID of the target control.
		/// </summary>
		public string TargetControlID
		{
			get
			{
				return _targetControlID;
			}
			set
			{
				_targetControlID = value;
			}
		}

		/// <summary>
		/// Specifies the value of the ToolTip, replacing the value of the 'title' attribute, if any.
		/// </summary>
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

        /// <summary>
		/// Specifies the update panel containing the target controls.
		/// </summary>
		public UpdatePanel UpdatePanel
		{
			get
			{
				return _updatePanel;
			}
			set
			{
				_updatePanel = value;
			}
		}
	}
}
