/*
 * Generates and caches at run time a proxy type for an entity type. The proxy exposes the entity's
 * public properties, and each accessor forwards to a TransactionProxyHelper held in a private
 * field. The generated constructor takes the real entity and an ITransaction and creates the
 * helper from them. Setters therefore write to the real entity inside a transaction scope, while
 * getters read through without one. Each entity type is emitted once and the resulting type is
 * reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using C1.Data.Transactions;
using C1.LiveLinq;
using C1.LiveLinq.TypeGeneration;

internal static class ProxyTypeFactory
{
  private static Dictionary<Type, Type> proxies = new Dictionary<Type, Type>();

  internal static Type GetProxyType(Type entityType)
  {
    Type proxy;
    // The first request emits and stores the proxy; later requests for the same entity type return
    // the stored type.
    if (!proxies.TryGetValue(entityType, out proxy))
      proxies[entityType] = proxy = new ProxyEmitter().CreateProxy(entityType);
    return proxy;
  }

  private class ProxyEmitter
  {
    private Type _entityType;
    private TypeBuilder _proxy;
    private FieldInfo _helperField;

    internal Type CreateProxy(Type entityType)
    {
      _entityType = entityType;
      // DefineType gets no parent type, so the proxy derives from object, not from the entity. It
      // copies the entity type's attributes and is named after ProxyTypeFactory and the entity,
      // e.g. Customer becomes ...ProxyTypeFactory.CustomerProxy.
      _proxy = C1.LiveLinq.TypeGeneration.Module.DefineType(typeof(ProxyTypeFactory).FullName + "." + entityType.Name + "Proxy", entityType.Attributes);
      _helperField = _proxy.DefineField("___helper", typeof(TransactionProxyHelper), FieldAttributes.Private);
      DefineConstructor();
      // Uses the same public-property list as the helper, so every generated accessor name is a
      // key the helper can resolve.
      foreach (var prop in TransactionProxyHelper.GetPublicProperties(entityType))
        DefineProperty(prop);
      return _proxy.CreateType();
    }

    private void DefineConstructor()
    {
      var ctor = _proxy.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { _entityType, typeof(ITransaction) });
      ctor.DefineParameter(1, ParameterAttributes.None, "real");
      ctor.DefineParameter(2, ParameterAttributes.None, "tran");
      var il = ctor.GetILGenerator();
      // Emits this.___helper = new TransactionProxyHelper(real, tran) after calling object's
      // constructor; the helper's constructor is taken with Single(), which assumes that type has
      // exactly one public constructor.
      il.Emit(OpCodes.Ldarg_0);
      il.Emit(OpCodes.Call, typeof(object).GetConstructor(Type.EmptyTypes));
      il.Emit(OpCodes.Ldarg_0);
      il.Emit(OpCodes.Ldarg_1);
      il.Emit(OpCodes.Ldarg_2);
      il.Emit(OpCodes.Newobj, typeof(TransactionProxyHelper).GetConstructors().Single());
      il.Emit(OpCodes.Stfld, _helperField);
      il.Emit(OpCodes.Ret);
    }

    private void DefineProperty(PropertyDescriptor p)
    {
      var propType = p.PropertyType;
      var prop = _proxy.DefineProperty(p.Name, PropertyAttributes.None, propType, null);

      var commonMethodAttribs = MethodAttributes.Public | MethodAttributes.HideBySig;

      var getAttribs = commonMethodAttribs | MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.SpecialName;
      // The getter body is helper.Get<propType>(name), where name is the property name embedded as
      // a string literal.
      var getter = _proxy.DefineMethod("get_" + prop.Name, getAttribs, CallingConventions.Standard, propType, null);
      var il = getter.GetILGenerator();
      il.Emit(OpCodes.Ldarg_0);
      il.Emit(OpCodes.Ldfld, _helperField);
      il.Emit(OpCodes.Ldstr, p.Name);
      il.Emit(OpCodes.Callvirt, typeof(TransactionProxyHelper).GetMethod("Get").MakeGenericMethod(propType));
      il.Emit(OpCodes.Ret);
      prop.SetGetMethod(getter);

      // The setter reuses the getter's attributes and emits helper.Set<propType>(name, value), so
      // each assignment runs in the transaction scope.
      var setter = _proxy.DefineMethod("set_" + prop.Name, getAttribs, CallingConventions.Standard, typeof(void), new[] { propType });
      setter.DefineParameter(1, ParameterAttributes.None, "value");
      il = setter.GetILGenerator();
      il.Emit(OpCodes.Ldarg_0);
      il.Emit(OpCodes.Ldfld, _helperField);
      il.Emit(OpCodes.Ldstr, p.Name);
      il.Emit(OpCodes.Ldarg_1);
      il.Emit(OpCodes.Callvirt, typeof(TransactionProxyHelper).GetMethod("Set").MakeGenericMethod(propType));
      il.Emit(OpCodes.Ret);
      prop.SetSetMethod(setter);
    }
  }
}
