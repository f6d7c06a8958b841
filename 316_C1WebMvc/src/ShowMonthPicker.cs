using C1.Json;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Determines If the month selector is to be rendered and if the month is to be rendered as text or selector.
	/// </summary>
	public enum ShowMonthPicker
	{
		/// <summary>
		/// Calendar header has no month element.
		/// </summary>
		None = 0,
		/// <summary>
		/// The month field of the first visible month is replaced by a combo box for navigating between months.
		/// </summary>
		FirstMonth = 1,
		/// <summary>
		/// The month field of the last visible month is replaced by a combo box for navigating between months.
		/// </summary>
		LastMonth = 2,
		/// <summary>
		/// The months fields of the first and last visible month is replaced by a combo box for navigating between months.
		/// </summary>
		FirstAndLastMonths = 3,
		/// <summary>
		/// The month fields of all visible months are replaced by a combo box for navigating between months.
		/// </summary>
		AllMonths = 4,
		/// <summary>
		/// Month picker only render at the first and last position, the others position just show month value.
		/// </summary>
		Outside = 5
	}

}
