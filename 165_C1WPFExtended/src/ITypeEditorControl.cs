using System.ComponentModel;
namespace C1.WPF.Extended
{
	/// <summary>
	/// Represents an editor control for a property type.
	/// </summary>
	public interface ITypeEditorControl
	{
		/// <summary>
		/// Determines whether the editor supports the specified property.
		/// </summary>
		/// <param name="Property">The property.</param>
		/// <returns>true if the property is supported; otherwise, false.</returns>
		bool Supports(PropertyAttribute Property);
		/// <summary>
		/// Attaches the editor to the specified property.
		/// </summary>
		/// <param name="property">The property.</param>
		void Attach(PropertyAttribute property);
		/// <summary>
		/// Detaches the editor from the specified property.
		/// </summary>
		/// <param name="property">The property.</param>
		void Detach(PropertyAttribute property);
		/// <summary>
		/// Creates a new editor.
		/// </summary>
		/// <returns>The new editor.</returns>
		ITypeEditorControl Create();

		/// <summary>
		/// Occurs when the value of a child property changes.
		/// </summary>
		event PropertyChangedEventHandler ValueChanged;
	}

	/// <summary>
	/// Represents an editor control for a group of properties.
	/// </summary>
	public interface ITypeMutipleEditorControl : ITypeEditorControl
	{
		/// <summary>
		/// Attaches the editor to the specified group.
		/// </summary>
		/// <param name="group">The group.</param>
		void Attach(PropertyGroup group);
		/// <summary>
		/// Sets the default value.
		/// </summary>
		void SetDefaultValue();
	}
}
