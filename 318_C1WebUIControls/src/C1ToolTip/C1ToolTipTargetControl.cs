using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1ToolTip
{
	/// <summary>
	/// Represents a target control of a <see cref="C1ToolTip"/> control.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The C1ToolTip control on the client detects a ToolTip though its <var>title</var> attribute
	/// (using <see cref="P:TargetControlID"/>) and shows its text over the target control.
	/// </para>
	/// <para>
	/// If <see cref="IsAjaxUpdate"/> is <var>true</var>, an Ajax call is initiated to update the
	/// <see cref="P:Value"/>. The Ajax call invokes the <see cref="C1ToolTip.GetValue"/> event
	/// on the server.
	/// </para>
	/// </remarks>
	public class C1ToolTipTargetControl
	{
		private string _targetControlID;
		private string _value;
		private bool _isAjaxUpdate;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipTargetControl"/>, empty.
		/// </summary>
		public C1ToolTipTargetControl()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipTargetControl"/>.
		/// </summary>
		/// <param name="targetControlID">
		/// The <see cref="P:TargetControlID"/>.
		/// </param>
		public C1ToolTipTargetControl(string targetControlID)
			:
			this()
		{
			// Value stays null and IsAjaxUpdate stays false unless a wider overload or a setter
			// assigns them.
			_targetControlID = targetControlID;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipTargetControl"/>.
		/// </summary>
		/// <param name="targetControlID">
		/// The <see cref="P:TargetControlID"/>.
		/// </param>
		/// <param name="isAjaxUpdate">
		/// Flag to indicate if ajax update should be performed or not.
		/// </param>
		public C1ToolTipTargetControl(string targetControlID, bool isAjaxUpdate)
			:
			this(targetControlID)
		{
			// Chains through the one-argument constructor so the ID is always set before the flag.
			_isAjaxUpdate = isAjaxUpdate;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipTargetControl"/>.
		/// </summary>
		/// <param name="targetControlID">
		/// The <see cref="P:TargetControlID"/>.
		/// </param>
		/// <param name="value">
		/// Value
		/// </param>
		public C1ToolTipTargetControl(string targetControlID, string value)
			:
			this(targetControlID)
		{
			// Value is stored as given, including null, and no check ties it to the ID.
			_value = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipTargetControl"/>.
		/// </summary>
		/// <param name="targetControlID">
		/// The <see cref="P:TargetControlID"/>.
		/// </param>
		/// <param name="value">
		/// Value
		/// </param>
		/// <param name="isAjaxUpdate">
		/// Flag to indicate if ajax update should be performed or not.
		/// </param>
		public C1ToolTipTargetControl(string targetControlID, string value, bool isAjaxUpdate)
			:
			this(targetControlID, value)
		{
			// Chains through the (ID, value) constructor, so all three fields are set in one place
			// each and never assigned twice.
			_isAjaxUpdate = isAjaxUpdate;
		}


		/// <summary>
		/// Specifies the target control's unique identifier used by the 
		/// <see cref="C1ToolTip"/> control.
		/// </summary>
		/// <remarks>
		/// The C1ToolTip control on the client (browser) will detect a ToolTip via the (HTML) <var>title</var> attribute
		/// of the target control with this ID.
		/// </remarks>
		[C1Description("C1ToolTipTargetControl.TargetControlID")]
		[Json(true, true, "")]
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
		/// Specifies the value shown by the <see cref="C1ToolTip"/> control (overriding the 
		/// <var>title</var> attribute of the targetControl).
		/// </summary>
		[Json(true, true, "")]
		[C1Description("C1ToolTipTargetControl.Value")]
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
		/// Flag to indicate the C1ToolTip control's value needs to be updated via Ajax or not.
		/// </summary>
		/// <remarks>
		/// Note that if <var>IsAjaxUpdate</var> is <var>False</var>, the C1ToolTip control 
		/// shows a ToolTip if found through its <var>title</var> attribute.
		/// </remarks>
		[C1Description("C1ToolTipTargetControl.IsAjaxUpdate")]
		[Json(true, true, "")]
		public bool IsAjaxUpdate
		{
			get
			{
				return _isAjaxUpdate;
			}
			set
			{
				_isAjaxUpdate = value;
			}
		}
	}
}
