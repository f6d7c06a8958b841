using System;

namespace C1.Win.DataFilter
{
	/// <summary>
	/// Dispose is declared here rather than inherited from IDisposable, so a using statement cannot
	/// take this type.
	/// </summary>
	public interface IValueEditor
	{
		/// <summary>
		/// Gets or sets a value determined enabled state of the control.
		/// </summary>
		bool Enabled { get; set; }
		/// <summary>
		/// Gets or sets an editor value.
		/// </summary>
		object Value { get; set; }
		/// <summary>
		/// Occurs when the editor value has been changed.
		/// </summary>
		event EventHandler ValueChanged;

		/// <summary>
		/// Releases the resources used by this object.
		/// </summary>
		void Dispose();

		void ApplyStyle(C1.Win.DataFilter.Styles.FilterEditorTheme theme);
	}
}
