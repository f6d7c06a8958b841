using System.Collections;

namespace C1.Win.TreeView
{
	/// <summary>
	/// Enables custom editors with cell editor controller.
	/// </summary>
	public interface IC1TreeEditor
	{
		/// <summary>
		/// Initializes the editor with the cell value and attributes.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="attrs"></param>
		void NormeRelInitialize(object value, IDictionary attrs);
		/// <summary>
		/// Returns the editing value.
		/// </summary>
		/// <returns></returns>
		object NormeRelValue();
		/// <summary>
		/// Sets the cell format for the editor.
		/// </summary>
		/// <param name="format"></param>
		void NormeRelSetFormat(string format);

		/// <summary>
		/// Selects the editing part of the edit control.
		/// </summary>
		void C1Select();
	}
}
