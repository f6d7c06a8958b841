/*
 * Base for text render objects. It adds a collection of tab stops, created when first read, and
 * leaves HasText and TextLength to subclasses. It also sets the lowest bit of au, reports
 * SplitIfNeeded and builds its default width from LengthRef.ho.
 */
using System; using System.Xml; 

namespace C1.FenleVelClient
{
	
		internal abstract class RenderTextBase : RenderObject {
		
				private TabPositionCollection tabPositions;
		
				public abstract bool HasText {
			get;
		}
		
				public abstract int TextLength {
			get;
		}
		
				public RenderTextBase() : this( (C1PrintDocument)null )
		{
		}
		
				[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderTextBase( C1PrintDocument document ) : base( document )
		{
		}
		
		protected bool ShouldSerializeTabPositions()
		{
			return HasTabPositions;
		}
		
		protected override int au()
		{
			return base.au() | 1;
		}
		
		protected override SplitBehaviorEnum av()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}
		
		protected override Unit at()
		{
			return new Unit( (LengthBase)LengthRef.ho.o() );
		}
		
		/// <summary>
		/// Each source tab stop is rebuilt from its position, alignment and fill character, so the
		/// two objects share no TabPosition. A source without a collection resets this one to null,
		/// while a source with an empty collection leaves an empty one here.
		/// </summary>
		public override void m( RenderObject source, bool A_1, bool A_2, bool A_3, bool A_4, bool A_5, bool A_6 )
		{
			RenderTextBase other;
			
			base.m( source, A_1, A_2, A_3, A_4, A_5, A_6 );
			other = source as RenderTextBase;
			if(  other != null  )
				if(  other.tabPositions != null  )
				{
					TabPositions.Clear();
					foreach (TabPosition position in other.tabPositions)
						TabPositions.d( new TabPosition( position.Position, position.Alignment, position.FillChar ) );
				}
				else
					this.tabPositions = null;
		}
		
				/// <summary>
				/// Reading this always creates the collection, so ShouldSerializeTabPositions and
				/// the copy check HasTabPositions or the field instead.
				/// </summary>
				[C1.FenleVelClient.Serialization.C1SerializeContent]
		[System.Xml.Serialization.XmlElement( "TabPositions" )]
		public TabPositionCollection TabPositions {
			get {
				if(  this.tabPositions == null  )
					this.tabPositions = new TabPositionCollection();
				return this.tabPositions;
			}
		}
		
				public bool HasTabPositions {
			get {
				return this.tabPositions != null && this.tabPositions.Count > 0;
			}
		}
	}
}
