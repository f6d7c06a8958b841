using System.Linq;
using System.Reflection;
using System.Windows;
using C1.WPF.Input;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides an editor for <b>Height</b> property of <see cref="FrameworkElement"/> type.
    /// </summary>
    public class HeightEditor : NumericEditor
    {
        /// <summary>
        /// Returns true if specified property is supported by the editor; otherwise - false.
        /// </summary>
        /// <param name="property">Property to check.</param>
        public override bool Supports(PropertyInfo property)
        {
            // Only the Height declared on FrameworkElement matches; a Height property declared on
            // another type still falls to NumericEditor.
            return property.Name == nameof(FrameworkElement.Height) && property.DeclaringType == typeof(FrameworkElement);
        }

        /// <summary>
        /// Attaches an editor realization.
        /// This method is called on every editor initialization.
        /// </summary>
        public override void Attach(C1NumericBox numeric, PropertyGroup group, System.Action<C1NumericBox, object> valueChanged)
        {
            base.Attach(numeric, group, valueChanged);
            // The placeholder shows the smallest ActualHeight among the grouped objects, so with
            // several elements selected it shows the one that renders shortest. Min throws on an
            // empty sequence, so this needs at least one FrameworkElement in the group.
            numeric.Placeholder = (group.Properties
                .Select(a => a.SelectedObject)
                .OfType<FrameworkElement>()
                .Min(v => v.ActualHeight)).ToString();
        }
    }
}
