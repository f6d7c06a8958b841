/*
 * Base for line shapes that keeps their points as a serialized array and copies them from another
 * shape.
 */
using System; using System.Xml; 
namespace C1.FenleVelClient
{
	internal abstract class LinePropsBase : ShapeProps {
		private static Type[] supportedLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
		
		[System.Xml.Serialization.XmlElement("Points")]
		[C1.FenleVelClient.Serialization.C1SerializeContent]
		private UnitPoint[] points;
		
				public LinePropsBase()
		{
		}
		
				internal UnitPoint[] Points {
			get {
				return points;
			}
			set {
				points = value;
			}
		}
		
		/// <summary>
		/// Clone gives this shape its own array rather than sharing the source's. A null source
		/// array clears this one, and a source that is not a line leaves the points as they are
		/// before the base copy runs.
		/// </summary>
		public override void p( ShapeProps source )
		{
			LinePropsBase other;
			
			other = source as LinePropsBase;
			if(  other != null  )
				if(  other.points == null  )
					points = null;
				else
					points = (UnitPoint[])other.points.Clone();
			base.p( source );
		}
	}
}
