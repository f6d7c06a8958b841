/*
 * Builds fast factories for types with public parameterless constructors by emitting, at run time,
 * a subclass of ObjectCreatorImpl whose CreateObject calls that constructor directly.
 * DynamicCreatorFactory is a lazily created shared instance that owns one run-only dynamic
 * assembly and module and caches one ObjectCreator per Type. GetCreator returns the cached wrapper
 * or builds a new one. ObjectCreator.Create then calls the emitted override, giving a new object
 * on each call.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Collections;
using System.Threading;

namespace C1.Util
{
	internal class DynamicCreatorFactory
	{
		AssemblyBuilder assemblyBuilder;
		ModuleBuilder moduleBuilder;

		private static DynamicCreatorFactory instance;
		public static DynamicCreatorFactory GetInstance()
		{
			lock( typeof( DynamicCreatorFactory ) )
			{
				if( instance == null ) 
				{
					instance = new DynamicCreatorFactory();
				}
			}
			return instance;
		}
		private Hashtable creators = new Hashtable();

		public ObjectCreator GetCreator( Type type )
		{
			ObjectCreator oc = null;
			lock( this )
			{
				// Lookup and build share this lock, so two threads asking for the same uncached
				// type cannot both build it and fail on the duplicate Hashtable key.
				oc = FindCreator( type );
				if( oc == null ) 
					oc = BuildCreator( type );
			}
			return oc;
		}

		private AssemblyBuilder GetAssemblyBuilder()
		{
			lock( this )
			{
				if( assemblyBuilder == null ) 
				{
					AppDomain domain = Thread.GetDomain();
					AssemblyName asmName = new AssemblyName();
					asmName.Name = GetAssemblyName();
					assemblyBuilder = domain.DefineDynamicAssembly( asmName, AssemblyBuilderAccess.Run );
				}
			}
			return assemblyBuilder;
		}

		private ModuleBuilder GetModuleBuilder()
		{
			lock( this )
			{
				if( moduleBuilder == null ) 
					moduleBuilder = GetAssemblyBuilder().DefineDynamicModule( GetModuleName() );
			}
			return moduleBuilder;
		}

		private ObjectCreator FindCreator( Type type )
		{
			ObjectCreator oc = null;
			lock( creators )
			{
				oc = creators[ type ] as ObjectCreator;
			}
			return oc;
		}

		private ObjectCreator BuildCreator( Type type )
		{
			ObjectCreator oc = null;
			lock( this )
			{
				string name = GetTypeName( type );
				Type baseType = typeof( ObjectCreatorImpl );
				Type[] buildCallParTypes = new Type[ 0 ]{};
				TypeBuilder typeBuilder = GetModuleBuilder().DefineType( name, TypeAttributes.Public, baseType );

				// .ctor without args
				ConstructorInfo cinfo = baseType.GetConstructor( buildCallParTypes );
				ConstructorBuilder cb = typeBuilder.DefineConstructor( MethodAttributes.Public,CallingConventions.Standard,buildCallParTypes);
				ILGenerator ilGen = cb.GetILGenerator();
				// Emitted constructors do not call the base constructor on their own, so this
				// loads the instance and calls ObjectCreatorImpl's parameterless constructor.
				ilGen.Emit( OpCodes.Ldarg_0 );
				ilGen.Emit( OpCodes.Call, cinfo );
				ilGen.Emit(OpCodes.Ret);

				// CreateObject
				MethodBuilder mb = typeBuilder.DefineMethod(
					"CreateObject", 
					MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.Virtual, 
					typeof( object ), 
					new Type[ 0 ]{} );
				ilGen = mb.GetILGenerator();

				// type must have a public parameterless constructor; otherwise GetConstructor
				// returns null and Emit throws ArgumentNullException.
				ilGen.Emit( OpCodes.Newobj, type.GetConstructor( new Type[ 0 ] {} ) );
				ilGen.Emit( OpCodes.Ret );

				Type createdType = typeBuilder.CreateType();
				
				ObjectCreatorImpl objCreator = (ObjectCreatorImpl)Activator.CreateInstance( createdType );

				oc = new ObjectCreator( objCreator );
				creators.Add( type, oc );
			}
			return oc;
		}

		private string GetTypeName( Type type )
		{
			return MakeUniqueName( "type" );
		}

		private string GetAssemblyName()
		{
			return MakeUniqueName( "asm" );
		}

		private string GetModuleName()
		{
			return MakeUniqueName( "mdl" );
		}

		private string MakeUniqueName( string prefix )
		{
			if( prefix == null || prefix == string.Empty )
				prefix = "un_";
			// The Guid is formatted as 32 hex digits without hyphens, so GetModuleName yields mdl
			// followed by those digits and each name is fresh.
			return prefix + System.Guid.NewGuid().ToString( "N" );
		}
	}

	internal class ObjectCreator
	{
		ObjectCreatorImpl impl;

		internal ObjectCreator( ObjectCreatorImpl creatorImpl )
		{
			impl = creatorImpl;
		}

		public object Create()
		{
			return impl.CreateObject();
		}
	}

	/// <summary>
	/// Base class for dynamically built creator of object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ObjectCreatorImpl 
	{
		public virtual object CreateObject()
		{
			return null;
		}
	}
}
