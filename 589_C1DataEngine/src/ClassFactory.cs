using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using System.Reflection.Emit;

namespace C1.DataEngine
{
    /// <summary>
    /// Builds plain objects at runtime from query rows; every generated type lives in one shared
    /// module created on first use, with no locking around that step.
    /// </summary>
    public static class ClassFactory
    {
        //declarations
        static AssemblyBuilder _assembly;
        static ModuleBuilder _module;

        // creates a class based on a compatible object list
        public static List<Object> CreateFromDataList(IDataList list, String className = null)
        {
            // A null list gives null, not an empty list.
            if (list == null) return null;

            // initialize result
            List<Object> recs = new List<Object>((int) ((ICollection) list).Count);

            // get list records
            PropertyDescriptorCollection pdc = ((ITypedList) list).GetItemProperties(null);
            // Each row gets its own dictionary, so each row goes through the type lookup below;
            // with the default name, all rows share one generated type.
            foreach(IDataRecord rec in (IEnumerable) list)
            {
                // and collect content values
                Dictionary<String, Object> dict = new Dictionary<string, object>(rec.FieldCount);
                for (int k = 0; k < rec.FieldCount; k++)
                {
                    string name = rec.GetName(k);
                    // Values are read through the list's property descriptors by column name; a
                    // column with no matching descriptor makes pd null and the read throws.
                    var pd = pdc.Find(name, false);
                    // Add throws on a repeated column name, so column names must be unique within
                    // a row.
                    dict.Add(name, pd.GetValue(rec));
                }

                // add the new record to the list
                recs.Add(CreateFromDictionary(dict, className));
            }
            return recs;
            // done
        }

        // creates a class based on a dictionary
        public static Object CreateFromDictionary(Dictionary<String, Object> dict, String className = null)
        {
            // The module is created lazily on the first call.
            if (_module == null)
            {
                // initialization
                InitFactory();
            }

            // Every call with no name maps to the same type, so dictionaries with different keys
            // or value types cannot share the default name: the type is built once, from the first
            // dictionary seen.
            if (className == null)
            {
                // default name for class
                // any name is fine, but it must be consistent for runtime comparisons
                className = "DynamicObject";
            }

            // is the class already declared?
            Type declaredClass = _module.GetType(className, false, true);
            // A type found by name is reused as is, even if this dictionary has other keys or
            // value types, so the setter below can fail for a key the type lacks or a value of
            // another type.
            if (declaredClass == null)
            {
                // declare the class
                declaredClass = DeclareClass(className, dict);
            }

            // create the initializer class, with its properties
            var initializer = Activator.CreateInstance(declaredClass);

            // Each key needs a matching property; names are matched without regard to case, just
            // as in the lookup above.
            foreach (String key in dict.Keys)
            {
                object[] args = new object[] { dict[key] };
                // A null value cannot be set on a property whose type is a value type, so this
                // call fails for it.
                declaredClass.InvokeMember(key, BindingFlags.SetProperty, null, initializer, args);
            }

            // done
            return initializer;
        }

        // initialization routine
        internal static void InitFactory()
        {
            // create assembly and module
            AssemblyName assemblyName = new AssemblyName("C1.Emit");
            // Run-only access: the generated types live in memory and are never saved to disk.
            _assembly = AssemblyBuilder.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            _module = _assembly.DefineDynamicModule("C1ClassFactory");
        }

        // generates the object initializer
        internal static Type DeclareClass(String className, Dictionary<String, Object> dict)
        {
            // create class builder
            TypeBuilder classBuilder = _module.DefineType(className, TypeAttributes.Public);

            // create constructor
            ConstructorBuilder ctor = classBuilder.DefineDefaultConstructor(MethodAttributes.Public);

            // for each key in dictionary
            foreach (String key in dict.Keys)
            {
                // find type
                Object val = dict[key];
                // A null value gives an Object property, so whatever type a later value has, it
                // still fits.
                Type type = (val != null) ? val.GetType() : typeof(Object);

                // add property and corresponding setter
                AddProperty(classBuilder, key, type, false);
            }

            // return created type
            return classBuilder.CreateTypeInfo().AsType();
        }

        // emits code to initialize and error check member variable
        internal static void EmitPropertyInit(ILGenerator ilgen, short index, string xname, MethodBuilder setter,
            MethodInfo xnameMethod, MethodInfo elementMethod, MethodInfo valueMethod )
        {
            // String overload: the value is set as is and never parsed.
            EmitPropertyInit(ilgen, index, xname, setter, xnameMethod, elementMethod, valueMethod, typeof(String));
        }

        // emits code to initialize and error check member variable
        internal static void EmitPropertyInit(ILGenerator ilgen, short index, string xname, MethodBuilder setter, 
            MethodInfo xnameMethod, MethodInfo elementMethod, MethodInfo valueMethod, Type xnameType)
        {
            // declare label
            Label donelabel = ilgen.DefineLabel();

            // if (ContainsKeystr(xname))
            ilgen.Emit(OpCodes.Ldarg_0);
            // Pushes the first argument, then the name, for the lookup call below.
            ilgen.Emit(OpCodes.Ldarg_1); 
            ilgen.Emit(OpCodes.Ldstr, xname);
            // Static call on the name, then a virtual call on its result; a local slot at index
            // holds the element.
            ilgen.Emit(OpCodes.Call, xnameMethod); 
            ilgen.Emit(OpCodes.Callvirt, elementMethod);
            ilgen.Emit(OpCodes.Stloc, index);
            ilgen.Emit(OpCodes.Ldloc, index);
            // When no element is found, the property is left at its default.
            ilgen.Emit(OpCodes.Brfalse_S, donelabel);
            // { m_xname = (type)object[xname];... }
            ilgen.Emit(OpCodes.Ldarg_0);
            ilgen.Emit(OpCodes.Ldloc, index);
            ilgen.Emit(OpCodes.Callvirt, valueMethod);
            // Value types are set by calling their static Parse(String), so the value method must
            // return a string; a type with no such Parse gives a null method here.
            if(xnameType.IsValueType) {
                // convert to value by parsing string
                MethodInfo parseMethod = xnameType.GetMethod("Parse", new Type[] { typeof(String) });
                ilgen.Emit(OpCodes.Call, parseMethod);
            }
            ilgen.Emit(OpCodes.Call, setter);
            ilgen.MarkLabel(donelabel);
        }

        // generates a property with no type (creates string)
        internal static MethodBuilder AddProperty(TypeBuilder classBuilder, String name)
        {
            return AddProperty(classBuilder, name, typeof(String), false);
        }

        // generates a property with fields and accessor methods
        internal static MethodBuilder AddProperty(TypeBuilder classBuilder, String name, Type type, Boolean readOnly)
        {
            // declare (private) field
            FieldBuilder field = classBuilder.DefineField(
                "m_" + name, 
                type, 
                FieldAttributes.Private);

            // declare property with same name (instead of suffixing with "Property")
            PropertyBuilder prop = classBuilder.DefineProperty(
                name, 
                System.Reflection.PropertyAttributes.HasDefault, 
                type, 
                null);

            // declare get accessor
            MethodAttributes getSetAttr = 
                MethodAttributes.FamANDAssem | MethodAttributes.Family | 
                MethodAttributes.HideBySig | MethodAttributes.SpecialName;
            // Without Family, a read-only setter is visible only to code that is both derived and
            // in the same assembly.
            MethodAttributes getOnlyAttr = 
                MethodAttributes.FamANDAssem | 
                MethodAttributes.HideBySig | MethodAttributes.SpecialName;
            // Getter and setter carry FamANDAssem|Family; they are not Public, so they cannot be
            // reached as public members from outside.
            MethodBuilder getter = classBuilder.DefineMethod(
                "get_" + name, getSetAttr, type, Type.EmptyTypes);
 
            ILGenerator ilgen = getter.GetILGenerator();
            ilgen.Emit(OpCodes.Ldarg_0);
            ilgen.Emit(OpCodes.Ldfld, field);
            ilgen.Emit(OpCodes.Ret);

            // declare set accessor
            MethodAttributes setAttr = (readOnly) ? getOnlyAttr : getSetAttr;
            MethodBuilder setter = classBuilder.DefineMethod(
                "set_" + name, 
                setAttr, 
                null, 
                new Type[] { type });
 
            ilgen = setter.GetILGenerator();
            ilgen.Emit(OpCodes.Ldarg_0);
            ilgen.Emit(OpCodes.Ldarg_1);
            ilgen.Emit(OpCodes.Stfld, field);
            ilgen.Emit(OpCodes.Ret);
 
            // bind accessor methods to property
            prop.SetGetMethod(getter);
            prop.SetSetMethod(setter);

            // The setter is returned so emitted code can call it directly.
            return setter;
        }
    }
}
