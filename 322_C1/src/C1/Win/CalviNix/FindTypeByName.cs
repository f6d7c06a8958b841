using System;
using System.Collections;
using System.Reflection;
using System.Threading;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Used to find a specific Type or Enum at runtime.
    /// </summary>
    public class FindTypeByName
    {
        /// <summary>
        /// Searches all loaded Assemblies and referenced Assemblies for the specified Type name.
        /// </summary>
        /// <param name="typeName">Full Type Name.</param>
        /// <returns>System.Type</returns>
        static public Type Find(string typeName)
        {
            // See if the assembly is loaded into our AppDomain
            Type t = Type.GetType(typeName, false);

            // Type.GetType without an assembly-qualified name only looks in the calling assembly
            // and mscorlib.
            if (t != null) return t;

            // Then search all currently loaded assemblies
            foreach (Assembly currAssembly in Thread.GetDomain().GetAssemblies())
            {
                t = currAssembly.GetType(typeName, false);
                if (t != null) return t;
            }

            // Finally, search all assemblies referenced by the current executing assembly; load as necessary, and search.
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            if (myAssembly != null)
            {
                return LoadRefAssembliesForType(typeName, myAssembly);
            }

            return null;
        }

        /// <summary>
        /// Depth-first over references. Only assemblies loaded during this walk are searched and
        /// then recursed into, and each is searched for the type as soon as it loads. Assembly.Load
        /// throws if a reference cannot be resolved.
        /// </summary>
        static private Type LoadRefAssembliesForType(string typeName, Assembly myAssembly)
        {
            // Walk through all referenced Assemblies (Dynamic Load if necessary)
            AssemblyName[] referenced = myAssembly.GetReferencedAssemblies();
            Assembly[] currAssemblies = Thread.GetDomain().GetAssemblies();
            ArrayList arDynaAssembly = new ArrayList();

            // Walk the referenced assemblies.
            for (int i = 0; i < referenced.Length; i++)
            {
                string nameOfReferencedAssemblyInstance = referenced[i].FullName;

                // Compare the Full Name to the Full Name of all loaded Assemblies to see if we can find a match
                bool foundMatch = false;
                for (int j = 0; j < currAssemblies.Length; j++)
                {
                    // The exact full name is compared, so a loaded copy with a different version
                    // or key does not count as loaded.
                    if (nameOfReferencedAssemblyInstance == currAssemblies[j].FullName)
                    {
                        // The reference assembly has already been loaded no need to continue searching for a match.
                        foundMatch = true;
                        break;
                    }
                }

                if (!foundMatch)
                {
                    // Not already loaded so dynamically load the missing assembly & search it for the specified type
                    Assembly dyn = Assembly.Load(referenced[i]);
                    arDynaAssembly.Add(dyn);
                    Type t = dyn.GetType(typeName, false);
                    if (t != null) return t;
                }
            }

            // Didn't find the match in the current set of assemblies.  Need to recursively search the set of dynamically loaded assemblies
            for (int i = 0; i < arDynaAssembly.Count; i++)
            {
                Type t = LoadRefAssembliesForType(typeName, (Assembly)arDynaAssembly[i]);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
