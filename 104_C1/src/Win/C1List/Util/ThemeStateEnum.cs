
namespace C1.Win.C1List.Util
{
	/// <summary>
	/// Non-public class used exclusively by the <see cref="C1.Win.C1List"/> class.
	/// </summary>
	enum ThemeStateEnum
	{
		/// <summary>
		/// Normal.
		/// </summary>
		Normal = 1,
		/// <summary>
		/// Hot.
		/// </summary>
		Hot = 2,
		/// <summary>
		/// Pressed.
		/// </summary>
		Pressed = 3,
		/// <summary>
		/// Disabled.
		/// </summary>
		Disabled = 4,
		/// <summary>
		/// Focused.
		/// </summary>
		Focused = 5
	}
}
