/*
 * Finds types among the assemblies loaded in the current AppDomain by running a TypeFilter over
 * each one. The filter's return value decides whether a type is collected, and its exit flag stops
 * both the type loop and the assembly loop. FindType stops at its first match, while FindSubtypes
 * never sets exit and so scans everything. GetAssemblyTypes keeps whatever types can be loaded
 * when an assembly fails partway.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
#region Using directives (editor-generated)
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Soap;
#endregion Using directives (editor-generated)

internal static class TypeLocator
{
    /// <summary>
    /// Attempts to resolve unqualified or partly qualified type name relative to assemblies that are 
    /// currently loaded into the AppDomain. Assemblies are enumerated in AppDomain.CurrentDomain.GetAssemblies() 
    /// order which will yield the type name in the first assembly in which it is found.
    /// </summary>
    public static Type FindType( string typeName, bool ignoreCase, Type subclassOf )
    {
        // A dotted name is compared with Type.FullName and any other name with Type.Name. So
        // "Form" can match System.Windows.Forms.Form, but "Forms.Form" matches only a type whose
        // full name is exactly that, ignoring case if requested.
        if( StringHelper.IsEmpty( typeName ) )
            return null;
        typeName = typeName.Trim();

        bool includeFullName = typeName.Contains( "." );

        TypeFilter handler = delegate( Type t, out bool exit )
        {
            string candidate = ( includeFullName ? t.FullName : t.Name );
            bool match = string.Compare( candidate, typeName, ignoreCase, System.Globalization.CultureInfo.InvariantCulture ) == 0;
            // IsSubclassOf is false for subclassOf itself and for interfaces it implements, so
            // only derived classes pass.
            if( match && subclassOf != null )
                match = t.IsSubclassOf( subclassOf );

            // Exit on the first match, so the list holds at most one type and types[0] comes from
            // the earliest assembly in GetAssemblies order.
            exit = match;
            return match;
        };
        var types = ResolveInternal( handler );

        if( types.Count > 0 )
            return types[0];
        return null;
    }

    public static Type[] FindSubtypes( Type subclassOf )
    {
        if( subclassOf == null )
            return new Type[0];

        TypeFilter handler = delegate( Type t, out bool exit )
        {
            // Never exits early, so every loaded assembly is scanned.
            exit = false;
            return t.IsSubclassOf( subclassOf );
        };
        var types = ResolveInternal( handler );

        var ret = new Type[types.Count];
        types.CopyTo( ret );
        return ret;
    }


    public static IList<Type> GetAssemblyTypes( Assembly assembly, bool importedTypesOnly )
    {
        if( assembly == null )
            return new Type[0];
        try
        {
            // GetExportedTypes yields only publicly visible types. ResolveInternal passes false,
            // so lookups also see non-public types.
            var types = ( importedTypesOnly ? assembly.GetExportedTypes() : assembly.GetTypes() );
            return types;
        }
        catch( ReflectionTypeLoadException ex )
        {
            // ex.Types holds null for each type that failed to load. Only the non-null entries are
            // kept, so one bad type does not hide the rest of the assembly.
            var types = new List<Type>( ex.Types.Length );
            foreach( var t in ex.Types )
                if( t != null )
                    types.Add( t );
            return types;
        }
        catch
        {
            // Any other failure is treated as an assembly with no types.
            return new Type[0];
        }
    }

    private static List<Type> ResolveInternal( TypeFilter handler )
    {
        List<Type> types = new List<Type>();

        bool exit = false;
        var assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach( var assembly in assemblies )
        {
            types.AddRange( GetTypesFromAssembly( assembly, false, handler, out exit ) );
            if( exit )
                break;
        }

        return types;
    }

    private static List<Type> GetTypesFromAssembly( Assembly assembly, bool importedTypesOnly, TypeFilter handler, out bool exit )
    {
        var types = new List<Type>();
        exit = false;

        var allTypes = GetAssemblyTypes( assembly, importedTypesOnly );
        foreach( var t in allTypes )
        {
            // The handler overwrites exit on every call, so only its value for the latest type
            // decides whether to stop.
            if( handler( t, out exit ) )
                types.Add( t );

            if( exit )
                break;
        }

        return types;
    }

    /// <summary>
    /// Returns true to collect the candidate; setting exit to true ends the whole search after this
    /// type.
    /// </summary>
    private delegate bool TypeFilter( Type candidate, out bool exit );
}
