// Stand-in for the editing model of Visual Studio's XAML designer API (Microsoft.Windows.Design.Model), which no
// registry serves: the model item that stands for an element of the edited XAML, its properties (set, cleared,
// read), the factory that makes an item for a type, and the initializer feature that sets a dropped element's
// properties. Called members only, written from the UWP schedule's design metadata (536_C1XamlScheduleDesign). The
// model holds the values it is given; it creates no instance of the type it names.
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design
{
    /// <summary>The designer's state that features share.</summary>
    public class EditingContext
    {
    }
}

namespace Microsoft.Windows.Design.Model
{
    /// <summary>An element of the edited XAML.</summary>
    public class ModelItem
    {
        internal ModelItem(EditingContext context, Type itemType)
        {
            Context = context;
            ItemType = itemType;
            Properties = new ModelPropertyCollection();
        }

        public EditingContext Context { get; private set; }

        public Type ItemType { get; private set; }

        public ModelPropertyCollection Properties { get; private set; }
    }

    /// <summary>The properties of a model item, by name; a property is made when first named.</summary>
    public sealed class ModelPropertyCollection
    {
        private readonly Dictionary<string, ModelProperty> _byName = new Dictionary<string, ModelProperty>();

        public ModelProperty this[string name]
        {
            get
            {
                ModelProperty found;
                if (!_byName.TryGetValue(name, out found))
                    _byName.Add(name, found = new ModelProperty(name));
                return found;
            }
        }
    }

    /// <summary>A property of a model item: its value in the XAML, set or cleared.</summary>
    public sealed class ModelProperty
    {
        private static readonly object NotSet = new object();
        private object _value = NotSet;

        internal ModelProperty(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsSet
        {
            get { return _value != NotSet; }
        }

        /// <summary>Gets the value set in the XAML, null when none is.</summary>
        public object ComputedValue
        {
            get { return IsSet ? _value : null; }
        }

        public void SetValue(object value)
        {
            _value = value;
        }

        public void ClearValue()
        {
            _value = NotSet;
        }
    }

    /// <summary>Makes the model item of a new element.</summary>
    public static class ModelFactory
    {
        public static ModelItem CreateItem(EditingContext context, Type itemType)
        {
            return new ModelItem(context, itemType);
        }
    }

    /// <summary>The initializer feature: sets an element's properties when it is dropped on the design surface.</summary>
    public class DefaultInitializer
    {
        public virtual void InitializeDefaults(ModelItem item)
        {
        }
    }
}
