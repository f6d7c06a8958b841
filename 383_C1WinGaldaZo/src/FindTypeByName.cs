/*
 * Resolves a type from its name string by searching wider and wider sets of assemblies. Find tries
 * Type.GetType first, then each assembly already loaded in the current application domain. It
 * finally calls FindInReferencedAssemblies, which loads the executing assembly's references that
 * are not loaded yet and recurses into their references. Each search returns the first match, or
 * null when none is found.
 */
using System.Collections;
using System.Threading;
using System.Reflection;
using System;


namespace C1.Win.GaldaZo
{
	public class FindTypeByName
	{
        public static Type Find(string typeName)
        {
            Type tp;
            tp = Type.GetType(typeName, false);
            if (tp != null) return tp;
            foreach (Assembly a in System.Threading.Thread.GetDomain().GetAssemblies())
            {
                tp = a.GetType(typeName, false);
                if (tp != null) return tp;
            }
            Assembly currEx = Assembly.GetExecutingAssembly(); 
            if (currEx ==  null)
                return null;
            else 
                return FindInReferencedAssemblies(typeName, currEx);
        }

        private static Type FindInReferencedAssemblies(string typeName, Assembly parent)
        {
            AssemblyName [] refAssemblies = parent.GetReferencedAssemblies();
            Assembly [] currentAssemblies = System.Threading.Thread.GetDomain().GetAssemblies();
            ArrayList  addedAssemblies = new ArrayList();
            string asmName;
            Assembly asm = null;
            bool fnd;
            Type tp = null;
            // Each reference that is not already in the domain is loaded and checked. Only after
            // all direct references fail are the newly loaded ones searched recursively, so the
            // search goes breadth first, one level at a time.
            for (int i = 0; i <refAssemblies.Length; i++)
            {
                asmName = refAssemblies[i].FullName;
                fnd = false;
                for (int j = 0; j < currentAssemblies.Length; j++)
                {
                    // Compared by full name, so a reference loaded at another version counts as
                    // missing and is loaded.
                    if (asmName == currentAssemblies[j].FullName)
                    {
                        fnd = true;
                        break;
                    }
                }
                if (!fnd)
                { 
                    asm =  Assembly.Load(refAssemblies[i]);
                    addedAssemblies.Add(asm); 
                    tp = asm.GetType(typeName, false);
                    if ( tp != null) return tp;
                }
            }
            for (int i = 0; i < addedAssemblies.Count; i++)
            {
                tp = FindInReferencedAssemblies(typeName, (Assembly)addedAssemblies[i]);
                if ( tp != null) 
                    return tp;
            }
            return null;
        }

	}
}
