/*
 * Keeps a shape's property table as read and writes the same entries back. Shape type and anchor
 * type are set from outside rather than derived.
 */
using System;
using System.Collections;

namespace C1.ZenraFen
{
	internal class RawShape : GraphicShape
	{
		private AnchorType anchorType;
		private System.Collections.Hashtable properties;
		private ShapeType shapeType;
		private System.Collections.Hashtable secondaryProperties;
		private byte[] rawData;

		internal RawShape()
			: this( null )
		{
		}

		internal RawShape( Worksheet sheet )
			: base( sheet )
		{
			properties = new System.Collections.Hashtable();
			secondaryProperties = new System.Collections.Hashtable();
			anchorType = AnchorType.Default;
			shapeType = ShapeType.None;
		}

		/// <summary>
		/// A shape with no properties counts as empty, and ShapeCollection.InsertShape skips it.
		/// </summary>
		public override bool IsEmpty()
		{
			return properties.Count == 0;
		}

		internal System.Collections.Hashtable GetProperties()
		{
			return properties;
		}

		internal override ShapeType GetShapeType()
		{
			return shapeType;
		}

		internal override AnchorType GetAnchorType()
		{
			return anchorType;
		}

		internal override bool CanHoldText()
		{
			switch( this.GetShapeType() )
			{
				case ShapeType.Rectangle :
				case ShapeType.RoundRectangle :
				case ShapeType.TextBox :
					return true;
			}
			return false;
		}

		internal byte[] GetRawData()
		{
			return rawData;
		}

		internal void SetRawData( byte[] value )
		{
			rawData = value;
		}

		internal System.Collections.Hashtable GetSecondaryProperties()
		{
			return secondaryProperties;
		}

		internal void SetShapeType( ShapeType value )
		{
			shapeType = value;
		}

		internal void SetAnchorType( AnchorType value )
		{
			anchorType = value;
		}

		/// <summary>
		/// Replaces the stored table rather than merging into it, and keys must be boxed ushort
		/// values. The base reader is not called, so rotation, colours and line settings stay at
		/// their defaults.
		/// </summary>
		protected internal override void ReadProperties( System.Collections.IDictionary source )
		{
			this.properties.Clear();
			foreach (ushort keys in source.Keys)
			{
				this.properties.Add( (System.UInt16)keys, source[(System.UInt16)keys] );
			}
		}

		/// <summary>
		/// Writes only the stored table, without the base entries. A clone made by CloneShape
		/// shares this Hashtable with its original.
		/// </summary>
		protected internal override void WriteProperties( System.Collections.IDictionary target )
		{
			foreach (ushort keys in this.properties.Keys)
			{
				target.Add( (System.UInt16)keys, this.properties[(System.UInt16)keys] );
			}
		}
	}
}
