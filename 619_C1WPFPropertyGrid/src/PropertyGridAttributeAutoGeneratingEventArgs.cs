using C1.WPF.Grid;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides information for the <see cref="C1PropertyGrid.AttributeAutoGenerating"/> event.
    /// </summary>
	/// <summary>
	/// 为<see cref = "C1PropertyGrid.AttributeAutoGenerating" />事件提供信息。
	/// </summary>
    public class PropertyGridAttributeAutoGeneratingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The cancellable flag is passed to the base class, which decides whether setting Cancel
        /// has any effect.
        /// </summary>
        internal PropertyGridAttributeAutoGeneratingEventArgs(bool cancellable, PropertyAttribute propertyAttribute) : base(cancellable)
        {
            // The attribute object is shared with the handler, so changes the handler makes to it
            // are applied.
            this.PropertyAttribute = propertyAttribute;
        }

        /// <summary>
        /// Represents the result information of property retrieved by reflection.
        /// </summary>
		/// <summary>
		/// 表示通过反射检索的属性的结果信息。
		/// </summary>
        public PropertyAttribute PropertyAttribute { get; }

        /// <summary>
        /// Returns generated <see cref="C1PropertyGrid"/>'s property by reflection
        /// </summary>
		/// <summary>
		/// 返回由<see cref="C1PropertyGrid"/>'的通过反射生成的特性。
		/// </summary>
        public PropertyInfo Property => this.PropertyAttribute.PropertyInfo;
    }
}
