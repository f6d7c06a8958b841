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
        IEnumerable<IPropertyDefinition> Properties { get; }
    }

    public interface IEntityType : IDataType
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

    public interface IPropertyDefinition : IModelItem
    {
        string Name { get; }
        IDataType PropertyType { get; }
    }

    public interface IContentItemDefinition : IModelItem
    {
        IDataType DataType { get; }
    }
}
