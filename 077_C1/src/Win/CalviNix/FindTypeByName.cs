using System;
using System.Reflection;
using System.Threading;
using System.Collections;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Class used to find a type by name.
	/// </summary>
	public class FindTypeByName
	{
		/// <summary>
		/// Returns System.Type specified by 'typeName' string. 
		/// If no System.Type available with the specified name then 
		/// attempts will be made to load the target assembly in turn checking
		/// for availability of the System.Type by name.
		/// </summary>
		/// <param name="typeName">The name of the System.Type to find.</param>
		/// <returns>The System.Type instance matching the 'typeName' string, or null if the System.Type cannot be resolved.</returns>
		public static Type Find(string typeName)
		{
			// Check mscorlib.
			Type type = Type.GetType(typeName, false);
			if (type != null)
				return type;

			// Check existing assemblies in the current application domain.
			Assembly[] assemblies = Thread.GetDomain().GetAssemblies();
			foreach (Assembly a in assemblies)
			{
				type = a.GetType(typeName, false);
				if (type != null)
					return type;
			}

			// Look through the assemblies referenced by the executing assembly, loading those
			// not yet loaded. GetEntryAssembly does not work under designer mode.
			Assembly assembly = Assembly.GetExecutingAssembly();
			if(assembly == null)
				return null;
			return FindAssemblies(typeName, assembly);
		}
			
		/// <summary>
		/// Loads each referenced assembly not yet in the domain, compared by full name, and checks
		/// it for the type. Only assemblies loaded by this call are searched recursively for their
		/// own references, so ones already present are not searched again. Assembly.Load throws if
		/// a reference cannot be resolved, and that exception is not caught here.
		/// </summary>
		private static Type FindAssemblies(string typeName, Assembly assembly)
		{
			AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();
			System.Reflection.Assembly[] assemblies = Thread.GetDomain().GetAssemblies();
			// For each referenced assembly, try to retrieve the specified type. Will not load an assembly if it is already loaded.
			ArrayList LoadedAssemblies = new ArrayList();
			string strAsmName;
			Assembly loadedassembly = null;
			bool assemblyLoaded;
			Type foundType = null;
			for(int i=0; i < referencedAssemblies.Length; i++)
			{
				strAsmName = referencedAssemblies[i].FullName;
				assemblyLoaded = false;
				for(int k=0; k < assemblies.Length; k++)
				{	
					if(strAsmName == assemblies[k].FullName)
					{
						assemblyLoaded = true;
						break;
					}
				}
				if(assemblyLoaded == false)
				{
					loadedassembly = Assembly.Load(referencedAssemblies[i]);
					LoadedAssemblies.Add(loadedassembly);
					foundType = loadedassembly.GetType(typeName, false);
					if(foundType != null)
						return foundType;
				}
			}
			// The search is breadth-first: every direct reference is checked before the references
			// of the newly loaded ones.
			for(int k=0; k < LoadedAssemblies.Count; k++)
			{
				foundType = FindAssemblies(typeName, (Assembly)LoadedAssemblies[k]);
				if(foundType != null)
					return foundType;
			}
			return null;

		}
	}
}
