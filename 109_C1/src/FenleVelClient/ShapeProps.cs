/*
 * Base for shape property sets. o throws unless length is an instance of a listed type, so a null
 * length throws. p is the copy hook that subclasses extend.
 */
using System; using System.Xml; 

namespace C1.FenleVelClient
{
	
		[C1.FenleVelClient.Serialization.C1ClassSerialization( true )]
	internal abstract class ShapeProps {
		
				public ShapeProps()
		{
		}
		
		protected void o( LengthBase length, Type[] supportedTypes )
		{
			foreach (Type type in supportedTypes)
				if(  type.IsInstanceOfType( length )  )
					return;
			
			throw new Exception(  "The coordinate of specified type is not supported."  );
		}
		
		public virtual void p( ShapeProps source )
		{
		}
	}
}
