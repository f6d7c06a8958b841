// Stand-in for the editing model of Visual Studio's newer XAML designer (Microsoft.VisualStudio.DesignTools.
// Extensibility.Model), which no registry serves: the model item that stands for an element of the edited XAML,
// its properties (set, cleared, read), its parent and its content collection, the editing scope that commits a
// change, the editing context with its items (the project's assembly references), the factory that makes new
// items by type name, and the initializer feature. Called members only, written from the rich text box's design
// tools (475_C1). The model holds the values it is given; it creates no instance of the type it names.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Model
{
    /// <summary>A type of the edited XAML, by its full name.</summary>
    public sealed class TypeIdentifier
    {
        public TypeIdentifier(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>An element of the edited XAML.</summary>
    public class ModelItem
    {
        private readonly Dictionary<string, ModelProperty> _properties = new Dictionary<string, ModelProperty>();

        public ModelItem(EditingContext context, TypeIdentifier itemType)
        {
            Context = context;
            ItemType = itemType;
            Properties = new ModelPropertyCollection(this);
        }

        public EditingContext Context { get; private set; }

        public TypeIdentifier ItemType { get; private set; }

        /// <summary>Gets the element that holds this one in its content; null for the root.</summary>
        public ModelItem Parent { get; internal set; }

        public ModelPropertyCollection Properties { get; private set; }

        /// <summary>Gets the content property (a panel's children).</summary>
        public ModelProperty Content
        {
            get { return Properties["Content"]; }
        }

        /// <summary>Starts a change that <see cref="ModelEditingScope.Complete"/> commits.</summary>
        public ModelEditingScope BeginEdit()
        {
            return new ModelEditingScope(Context);
        }

        internal ModelProperty GetProperty(string name)
        {
            ModelProperty property;
            if (!_properties.TryGetValue(name, out property))
                _properties[name] = property = new ModelProperty(this, name);
            return property;
        }
    }

    /// <summary>The properties of a model item, by name.</summary>
    public sealed class ModelPropertyCollection
    {
        private readonly ModelItem _item;

        internal ModelPropertyCollection(ModelItem item)
        {
            _item = item;
        }

        public ModelProperty this[string name]
        {
            get { return _item.GetProperty(name); }
        }
    }

    /// <summary>A property of a model item: its value in the XAML (set or cleared), and its items when it is a collection.</summary>
    public sealed class ModelProperty
    {
        private ModelItemCollection _collection;

        internal ModelProperty(ModelItem parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public ModelItem Parent { get; private set; }

        public string Name { get; private set; }

        public bool IsSet { get; private set; }

        /// <summary>Gets the value set in the XAML, null when none is.</summary>
        public object ComputedValue { get; private set; }

        public void SetValue(object value)
        {
            ComputedValue = value;
            IsSet = true;
        }

        public void ClearValue()
        {
            ComputedValue = null;
            IsSet = false;
        }

        /// <summary>Gets the items of a collection property (a panel's children).</summary>
        public ModelItemCollection Collection
        {
            get { return _collection ?? (_collection = new ModelItemCollection(Parent)); }
        }
    }

    /// <summary>The items of a collection property; an item added gets the owner as its parent.</summary>
    public sealed class ModelItemCollection : List<ModelItem>
    {
        private readonly ModelItem _owner;

        internal ModelItemCollection(ModelItem owner)
        {
            _owner = owner;
        }

        public new void Add(ModelItem item)
        {
            item.Parent = _owner;
            base.Add(item);
        }
    }

    /// <summary>A change of the model; counted in the context's completed changes once completed.</summary>
    public sealed class ModelEditingScope : IDisposable
    {
        private readonly EditingContext _context;

        internal ModelEditingScope(EditingContext context)
        {
            _context = context;
        }

        public bool IsCompleted { get; private set; }

        public void Complete()
        {
            if (IsCompleted) return;
            IsCompleted = true;
            _context.CompletedChanges++;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Makes new model items by type name.</summary>
    public static class ModelFactory
    {
        public static ModelItem CreateItem(EditingContext context, TypeIdentifier typeIdentifier)
        {
            return new ModelItem(context, typeIdentifier);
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

namespace Microsoft.VisualStudio.DesignTools.Extensibility
{
    using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

    /// <summary>The designer's state that features share: its items, one of each type.</summary>
    public class EditingContext
    {
        public EditingContext()
        {
            Items = new ContextItemManager();
        }

        public ContextItemManager Items { get; private set; }

        /// <summary>Gets the number of editing scopes completed in this context.</summary>
        public int CompletedChanges { get; internal set; }
    }

    /// <summary>A state item of the editing context.</summary>
    public abstract class ContextItem
    {
    }

    /// <summary>The items of an editing context, one of each type; a type not set yet reads as a new empty item.</summary>
    public sealed class ContextItemManager
    {
        private readonly Dictionary<Type, ContextItem> _items = new Dictionary<Type, ContextItem>();

        public T GetValue<T>() where T : ContextItem, new()
        {
            ContextItem item;
            if (!_items.TryGetValue(typeof(T), out item))
                _items[typeof(T)] = item = new T();
            return (T)item;
        }

        public void SetValue(ContextItem value)
        {
            _items[value.GetType()] = value;
        }
    }

    /// <summary>An assembly the edited project references.</summary>
    public sealed class AssemblyIdentifier
    {
        public AssemblyIdentifier(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; private set; }

        public string Path { get; private set; }
    }

    /// <summary>The assemblies the edited project references.</summary>
    public sealed class AssemblyReferences : ContextItem
    {
        public AssemblyReferences()
            : this(Enumerable.Empty<AssemblyIdentifier>())
        {
        }

        public AssemblyReferences(IEnumerable<AssemblyIdentifier> referencedAssemblies)
        {
            ReferencedAssemblies = referencedAssemblies.ToList().AsReadOnly();
        }

        public IEnumerable<AssemblyIdentifier> ReferencedAssemblies { get; private set; }
    }
}
