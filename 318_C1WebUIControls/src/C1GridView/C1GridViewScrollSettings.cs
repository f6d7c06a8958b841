namespace C1.Web.UI.Controls.C1GridView
{
	using System.Collections;
	using System.ComponentModel;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;

	using C1.Web.UI.Controls.C1GridView;
	using C1.Web.UI.Interfaces;

	/// <summary>
	/// Contains properties used to specify the grid's scrolling mode and
	/// the behavior of the grid while scrolling.
	/// </summary>
    public sealed class C1GridViewScrollSettings : IJsonEmptiable, IJsonRestore
    {
		/// <summary>
		/// Default value of the ScrollMode property.
		/// </summary>
		private const C1GridViewScrollMode DEF_SCROLLMODE = C1GridViewScrollMode.None;
		/// <summary>
		/// Default value of the ScrollOrientation property.
		/// </summary>
		private const DOMScrollOrientation DEF_SCROLLORIENTATION = DOMScrollOrientation.Both;

		/// <summary>
		/// Private member, an indicator whether the user can use mouse, keyboards arrows or mouse wheel to scroll or not.
		/// </summary>
		private C1GridViewScrollMode _scrollMode = DEF_SCROLLMODE;
		/// <summary>
		/// Private member, an indicator that shows in which direction the grid will be scrolled using mouse, keyboards arrows or mouse wheel.
		/// </summary>
		private DOMScrollOrientation _scrollOrientation = DEF_SCROLLORIENTATION;

		/// <summary>
		/// Creates a new instance of the <see cref="C1GridViewScrollSettings"/> class.
		/// </summary>
		public C1GridViewScrollSettings()
		{
		}

		#region ** properties

		/// <summary>
		/// Gets or sets whether the user can use mouse, keyboards arrows or mouse wheel to scroll the grid.
		/// </summary>
		[NotifyParentProperty(true)]
		[Json(true, true, C1GridViewScrollMode.None)]
		[DefaultValue(C1GridViewScrollMode.None)]
		public C1GridViewScrollMode ScrollMode
		{
			get
			{
				return _scrollMode;
			}
			set
			{
				_scrollMode = value;
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates in which direction
		/// the grid will be scrolled using mouse, keyboards arrows or mouse wheel.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(DEF_SCROLLORIENTATION)]
		[Json(true, true, DEF_SCROLLORIENTATION)]
		public DOMScrollOrientation ScrollOrientation
		{
			get
			{
				return _scrollOrientation;
			}
			set
			{
				_scrollOrientation = value;
			}
		}

		#endregion

		#region ** IJsonEmptiable interface implementation

		bool IJsonEmptiable.IsEmpty
		{
			get
			{
				// True only when both settings hold their defaults, letting the JSON writer skip
				// the object.
				return 
					ScrollMode == DEF_SCROLLMODE &&
					ScrollOrientation == DEF_SCROLLORIENTATION;
			}
		}
		#endregion

		#region ** IJsonRestore interface impementation

		Hashtable IJsonRestore.InnerState
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Fields are set directly; a null table or a missing key resets that setting to its
		/// default.
		/// </summary>
		void IJsonRestore.RestoreStateFromJson(object state)
		{
			Hashtable stateData = (Hashtable)state;

			object obj;
			// The stored value must be boxed as the exact enum type or the unboxing cast throws.
			_scrollMode = (stateData == null || (obj = stateData["ScrollMode"]) == null) ?
					DEF_SCROLLMODE : (C1GridViewScrollMode)obj;
			_scrollOrientation = (stateData == null || (obj = stateData["ScrollOrientation"]) == null) ?
					DEF_SCROLLORIENTATION : (DOMScrollOrientation)obj;
		}
		#endregion
	}
}
