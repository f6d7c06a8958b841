using System;
using System.Reflection;
using System.Reflection.Emit;

namespace C1.Data
{
    /// <summary>
    /// Creates rows of a table's custom row class (a C1DataRow subclass) through an emitted call
    /// of its parameterless constructor. Written from its caller BaseTable.CreateRow; no part
    /// declares it.
    /// </summary>
    internal class CustomRowFactory
    {
        private Func<object> create;

        internal CustomRowFactory(Func<object> create)
        {
            this.create = create;
        }

        internal object Create()
        {
            return create();
        }
    }

    /// <summary>
    /// Builds and caches one CustomRowFactory for each row class.
    /// </summary>
    internal class EmitHelper
    {
        private static EmitHelper current = new EmitHelper();
        private System.Collections.Hashtable factories = new System.Collections.Hashtable();

        internal static EmitHelper GetCurrent()
        {
            return current;
        }

        internal CustomRowFactory GenerateCustomRow(Type rowType)
        {
            lock (factories)
            {
                CustomRowFactory factory = (CustomRowFactory)factories[rowType];
                if (factory == null)
                {
                    ConstructorInfo ctor = rowType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (ctor == null)
                        throw new MissingMethodException(rowType.FullName, ".ctor");
                    DynamicMethod method = new DynamicMethod("Create" + rowType.Name, typeof(object), Type.EmptyTypes, rowType, true);
                    ILGenerator il = method.GetILGenerator();
                    il.Emit(OpCodes.Newobj, ctor);
                    il.Emit(OpCodes.Ret);
                    factory = new CustomRowFactory((Func<object>)method.CreateDelegate(typeof(Func<object>)));
                    factories[rowType] = factory;
                }
                return factory;
            }
        }
    }
}
