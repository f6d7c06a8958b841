using System.Linq;
using System.Reflection;
using System.Windows;
using C1.WPF.Input;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides an editor for <b>Width</b> property of <see cref="FrameworkElement"/> type.
    /// </summary>
    public class WidthEditor : NumericEditor
    {
        /// <summary>
        /// Returns true if specified property is supported by the editor; otherwise - false.
        /// </summary>
        /// <param name="property">Property to check.</param>
        public override bool Supports(PropertyInfo property)
        {
            // Only the Width declared on FrameworkElement matches; a Width property declared
            // elsewhere is handled by NumericEditor.
            return property.Name == nameof(FrameworkElement.Width) && property.DeclaringType == typeof(FrameworkElement);
        }

        /// <summary>
        /// Attaches an editor realization.
        /// This method is called on every editor initialization.
        /// </summary>
        public override void Attach(C1NumericBox numeric, PropertyGroup group, System.Action<C1NumericBox, object> valueChanged)
        {
            base.Attach(numeric, group, valueChanged);
            // The placeholder shows the smallest ActualWidth among the grouped objects. Min throws
            // when the group has no FrameworkElement.
            numeric.Placeholder = (group.Properties
                .Select(a => a.SelectedObject)
                .OfType<FrameworkElement>()
                .Min(v => v.ActualWidth)).ToString();
        }
    }
}
