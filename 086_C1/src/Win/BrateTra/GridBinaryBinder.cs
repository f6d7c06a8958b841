using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Binds only the types the grid writes into the binary entries of its layout files: images and
	/// data or image maps (the collections, their comparers, plain values, DBNull, enums and images); any other
	/// type is refused with a <see cref="SerializationException"/>.
	/// </summary>
	internal sealed class GridBinaryBinder : SerializationBinder
	{
		public override Type BindToType( string assemblyName, string typeName )
		{
			Type type = Type.GetType( typeName + ", " + assemblyName );
			if ( type == null || !IsAllowed( type ) )
				throw new SerializationException( "Type not allowed: " + typeName );
			return type;
		}

		private static bool IsAllowed( Type type )
		{
			if ( type.IsArray )
				return IsAllowed( type.GetElementType() );
			if ( type.IsPrimitive || type.IsEnum || type == typeof( string ) || type == typeof( decimal ) ||
				type == typeof( DateTime ) || type == typeof( TimeSpan ) || type == typeof( Guid ) || type == typeof( CompareInfo ) )
				return true;
			if ( type.IsGenericType )
			{
				foreach ( Type arg in type.GetGenericArguments() )
				{
					if ( !IsAllowed( arg ) )
						return false;
				}
			}
			string ns = type.Namespace;
			return type.FullName == "System.UnitySerializationHolder" ||	// how a DBNull key or value is written
				ns == "System.Collections" || ns == "System.Collections.Generic" || ns == "System.Collections.Specialized" ||
				ns == "System.Drawing" || ns == "System.Drawing.Imaging";
		}
	}
}
