namespace C1.Win.C1TrueDBGrid
{
	using System;
	using System.Reflection;
	using System.Collections;

	/// <summary>
	/// Helper class for finding types defined in a referenced assembly by its name.
	/// </summary>
	public class FindTypeByName
	{
		/// <summary>
		/// Finds a type using only a string.
		/// </summary>
		/// <param name="typeName">The name of the type to find.</param>
		/// <returns>The Type object for the type.</returns>
		public static Type Find(string typeName)
		{
			// Try to find it in any of the assemblies we know about;
			Type ret = Type.GetType(typeName, false);
			if (ret != null)
				{
					return ret;
				}
				else
				{
					// Now find it in whatever assemblies are currently loaded in the domain
					Assembly[] list = System.Threading.Thread.GetDomain().GetAssemblies();
					for(int i = 0; i < list.Length; i++)
					{
						ret = list[i].GetType(typeName,false);
						if (ret != null)
							{
								return ret;
							}
					}

				// Only reached when neither Type.GetType nor any loaded assembly knows the name;
				// the search then walks references starting from this library's own assembly.
				Assembly executing = Assembly.GetExecutingAssembly();

				if (executing == null)
					return null;

				return FindTypeRecursively(typeName, executing);
			}
		}

		/// <summary>
		/// Breadth first: loads and checks every direct reference not yet in the domain, then
		/// recurses into those newly loaded ones. References already loaded are skipped, since the
		/// caller already searched them.
		/// </summary>
		private static Type FindTypeRecursively(string typeName, Assembly assembly)
		{
			AssemblyName[] references	= assembly.GetReferencedAssemblies();
			Assembly[]	domainAssemblies= System.Threading.Thread.GetDomain().GetAssemblies();

			ArrayList	refAssemList	= new ArrayList();

			for(int i = 0; i < references.Length; i++)
			{
				string refFullName	= references[i].FullName;
				bool foundRef		= false;

				for(int j = 0; j < domainAssemblies.Length; j++)
				{
					// Compares full names, so a different version of an assembly that is already
					// loaded still counts as not found and gets loaded.
					if(refFullName == domainAssemblies[j].FullName)
					{
						foundRef = true;
						break;
					}
				}

				if(!foundRef)
				{
					// Assembly.Load throws if the reference cannot be resolved, and the exception
					// reaches the caller of Find.
					Assembly a	= Assembly.Load(references[i]);
					refAssemList.Add(a);

					Type result = a.GetType(typeName, false);

					if (result != null)
					{
						return result;
					}
				}
			}

			for(int i = 0; i < refAssemList.Count; i++)
			{
				Type result = FindTypeRecursively(typeName, (Assembly)refAssemList[i]);

				if (result != null)
				{
					return result;
				}
			}

			return null;
		}
	}
}
