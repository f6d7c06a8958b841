/*
 * Base for line render objects. Line casts the held shape to LinePropsBase, so the subclass's aq
 * must return one.
 */
using System; using System.Xml; 

namespace C1.FenleVelClient
{
		
		internal abstract class RenderLineBase : RenderShapeBase 
	{
		
				public RenderLineBase() : this( (C1PrintDocument)null )
		{
		}
		
				[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderLineBase( C1PrintDocument document ) : base( document )
		{
		}
		
				public LinePropsBase Line {
			get {
				return (LinePropsBase)Shape;
			}
		}
	}
}
