/*
 * Resolves a type from its name by widening the search in three steps: Type.GetType, then each
 * assembly already loaded in the current application domain, then assemblies reachable through the
 * executing assembly's references, loading them as needed. The first match ends the search, and
 * null means no step found it.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Threading;

namespace C1.Win.Command {
    ///<exclude/>
    public class FindTypeByName {
		public static Type Find(string typeName)
		{
			Type tmpType = Type.GetType(typeName, false);

			if(tmpType != null) { return tmpType; }

			foreach(Assembly tmpAssembly in Thread.GetDomain().GetAssemblies()) {
				tmpType = tmpAssembly.GetType(typeName, false);

				if( tmpType != null ) {
					return tmpType; }
			}

			var toplevel = Assembly.GetExecutingAssembly();
			if (toplevel == null) {
				return null;
			}

			return FindInReferencedAssemblies( typeName, toplevel );
		}

		/// <summary>
		/// Loads each reference not yet loaded, matched by full name, and checks it for the type.
		/// It then recurses into just those newly loaded assemblies, so already loaded ones, which
		/// Find has searched, are skipped.
		/// </summary>
		private static Type FindInReferencedAssemblies( string typeName, Assembly parent )
		{
			AssemblyName[] childRefs = parent.GetReferencedAssemblies();
			Assembly[] assemblies = Thread.GetDomain().GetAssemblies();
			ArrayList newAssemblies = new ArrayList();

			string fullName;
			Assembly asm = null;
			bool loaded;
			Type tmpType = null;

			for( int i=0; i<childRefs.Length; i++ ) {
				fullName = childRefs[i].FullName;
				loaded = false;

				for( int j=0; j<assemblies.Length; j++ ) {
					if( fullName == assemblies[j].FullName ) {
						loaded = true;
						break;
					}
				}

				if( !loaded ) {
					asm = Assembly.Load( childRefs[i] );
					newAssemblies.Add( asm );

					tmpType = asm.GetType( typeName, false );

					if( tmpType != null ) {
						return tmpType;
					}
				}
			}

			for( int i=0; i<newAssemblies.Count; i++ ) {
				tmpType = FindInReferencedAssemblies( typeName, (Assembly) newAssemblies[i] );

				if( tmpType != null ) {
					return tmpType;
				}
			}

			return null; // not found.
		}
	}
}
