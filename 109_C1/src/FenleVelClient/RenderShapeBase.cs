/*
 * Base for shape render objects. az creates the ShapeProps through the subclass's aq, m copies the
 * source's properties into it with p, and Clip is stored as flag 16.
 */
using System; using System.Xml; 

namespace C1.FenleVelClient
{
	
		internal abstract class RenderShapeBase : RenderObject {
		internal const int alf = 16;
		
		internal const int b = 32;
		
		[C1.FenleVelClient.Serialization.C1SerializeContent]
		[System.Xml.Serialization.XmlElement( "Properties" )]
		private ShapeProps shape;
		
		protected abstract ShapeProps aq();
		
				public RenderShapeBase() : this( (C1PrintDocument)null )
		{
		}
		
				public RenderShapeBase( C1PrintDocument document ) : base( document )
		{
		}
		
		protected override void az()
		{
			base.az();
			shape = aq();
		}
		
		public override void m( RenderObject source, bool A_1, bool A_2, bool A_3, bool A_4, bool A_5, bool A_6 )
		{
			RenderShapeBase other;
			
			base.m( source, A_1, A_2, A_3, A_4, A_5, A_6 );
			other = source as RenderShapeBase;
			if(  other != null  )
				shape.p( other.shape );
		}
		
				public bool Clip {
			get {
				return ac( 16 );
			}
			set {
				v( 16, value );
			}
		}
		
				public ShapeProps Shape {
			get {
				return shape;
			}
		}
	}
}
