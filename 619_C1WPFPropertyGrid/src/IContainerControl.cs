using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Interface used by any controls attaching to the <see cref="CategoryContainerBase" /> classes while editing Property Controls.
    /// </summary>
    public interface ITypeEditorControl
    {
        /// <summary>
        /// Determines whether any editors supports editing PropertyInfo type.
        /// </summary>
        bool Supports(PropertyAttribute Property);

        /// <summary>
        /// Assign PropertyInfo to Editor
        /// </summary>
        void Attach(PropertyAttribute property);

        /// <summary>
        /// Unassign PropertyInfo
        /// </summary>
        void Detach(PropertyAttribute property);

        /// <summary>
        /// Creates new instances of editor.
        /// </summary>
        ITypeEditorControl Create();

        /// <summary>
        /// Occurs when the editor value changed.
        /// </summary>
        event PropertyChangedEventHandler ValueChanged;
    }
    /// <summary>
    ///  Interface used by any controls need mutiple selected object containers 
    /// </summary>
    public interface ITypeMutipleEditorControl : ITypeEditorControl
    {
        /// <summary>
        /// Assign Multiple Selected Object
        /// </summary>
        /// <param name="group"></param>
        void Attach(PropertyGroup group);
        /// <summary>
        /// Set UI to Default Value
        /// </summary>
        void SetDefaultValue();
    }
}
