// Stand-in for the LightSwitch application model (Microsoft.LightSwitch.Model): the interfaces of the model's
// types and properties that the extensions read. Written from the callers; the model store is not rebuilt.
using System;
using System.Collections.Generic;

namespace Microsoft.LightSwitch.Model
{
    public interface IModelItem
    {
        string Id { get; }
    }

    public interface IDataType : IModelItem
    {
        string Name { get; }
        IEnumerable<IPropertyDefinition> Properties { get; }
    }

    public interface IEntityType : IDataType
    {
    }

    public interface ISequenceType : IDataType
    {
        IDataType ElementType { get; }
    }

    public interface IEntityPropertyDefinition : IPropertyDefinition
    {
    }

    public interface ISimpleType : IDataType
    {
    }

    public interface IPrimitiveType : ISimpleType
    {
        Type ClrType { get; }
    }

    public interface INullableType : ISimpleType
    {
        ISimpleType UnderlyingType { get; }
    }

    public interface ISemanticType : ISimpleType
    {
        ISimpleType UnderlyingType { get; }
    }

    // a model item with a name (a property, as 517's group-descriptions picker lists them)
    public interface INamedItem : IModelItem
    {
        string Name { get; }
    }

    public interface IPropertyDefinition : INamedItem
    {
        IDataType PropertyType { get; }
    }

    // an entity's key property (the group-descriptions picker does not let it be ungrouped)
    public interface IKeyPropertyDefinition : IPropertyDefinition
    {
    }

    // A module's metadata loader: hands the designer the module's model fragments (.lsml) and the resource
    // manager that the fragments' display strings are read from.
    public interface IModuleDefinitionLoader
    {
        System.Resources.ResourceManager GetModelResourceManager();
        IEnumerable<System.IO.Stream> LoadModelFragments();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleDefinitionLoaderAttribute : Attribute
    {
        public ModuleDefinitionLoaderAttribute(string moduleName) { ModuleName = moduleName; }
        public string ModuleName { get; private set; }
    }

    public interface IContentItemDefinition : IModelItem
    {
        IDataType DataType { get; }
    }
}
