/*
 * Holds the shapes of one worksheet, matches shapes by Id rather than by reference, and attaches
 * each inserted shape to that worksheet.
 */
using System;
using System.Collections;

namespace C1.ZenraFen
{
	[
		System.Reflection.DefaultMember("Item")
	]
	internal class ShapeCollection : System.Collections.CollectionBase
	{
		private Worksheet sheet;
		internal ShapeCollection( Worksheet owner )
		{
			sheet = owner;
		}

		public GraphicShape GetShapeAt( int index )
		{
			return ( GraphicShape )this.List[index];
		}

		public Worksheet GetSheet()
		{
			return sheet;
		}

		public bool ContainsShape( GraphicShape shape )
		{
			return this.ContainsId( shape.GetId() );
		}

		public bool ContainsId( int id )
		{
			return this.IndexOfId( id ) != -1;
		}

		public int IndexOfShape( GraphicShape shape )
		{
			return this.IndexOfId( shape.GetId() );
		}

		/// <summary>
		/// A linear scan that returns the first match. Shapes whose Id is still -1 all match the
		/// first such entry.
		/// </summary>
		public int IndexOfId( int id )
		{
			for( int i = 0; i < this.Count; i++ )
			{
				if( this.GetShapeAt( i ).GetId() == id )
				{
					return i;
				}
			}
			return -1;
		}

		public bool RemoveShape( GraphicShape shape )
		{
			return shape != null && this.RemoveId( shape.GetId() );
		}

		public bool RemoveId( int id )
		{
			int index = this.IndexOfId( id );
			if( index < 0 )
			{
				return false;
			}
			this.RemoveAt( index );
			return true;
		}

		public GraphicShape AddShape( GraphicShape shape )
		{
			return this.InsertShape( this.Count, shape );
		}

		/// <summary>
		/// Empty shapes are skipped and null is returned. A shape that already has a sheet is
		/// rejected when a shape with the same Id is in this collection; a detached shape is
		/// accepted even then.
		/// </summary>
		public virtual GraphicShape InsertShape( int index, GraphicShape shape )
		{
			if( shape.IsEmpty() )
			{
				return null;
			}
			if( shape.GetSheet() != null && this.ContainsShape( shape ) )
			{
				string message = "Graphic canvas shape is already a member of this sheet.";
				throw new System.ArgumentException( message );
			}
			shape.Sheet = sheet;
			this.List.Insert( index, shape );
			return shape;
		}

		/// <summary>
		/// Each copy comes from CloneShape, so it starts detached and AddShape attaches it to the
		/// new owner. Empty shapes are dropped.
		/// </summary>
		internal ShapeCollection CloneForSheet( Worksheet owner )
		{
			ShapeCollection result = new ShapeCollection( owner );
			IEnumerator enumerator = this.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				GraphicShape shape = ( GraphicShape )enumerator.Current;
				result.AddShape( shape.CloneShape() );
			}
			return result;
		}
	}
}
