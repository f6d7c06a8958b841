/*
 * Keeps a shape's drawing properties as a raw table of 16-bit keys to int values instead of
 * decoding them into fields, and also holds a shape kind set from outside plus blip and byte-array
 * stores. ParseProperties fills the table from the read dictionary and WriteProperties copies it
 * back out, so the values pass through unchanged; neither method calls the base-class decoding. An
 * empty table makes HasNoProperties true, and ShapeCollection.InsertAt then declines the shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
namespace C1.ZenraFen
{
	internal class GenericShape : Shape
	{
        public override bool HasNoProperties()
		{
            return this.propertyTable.Count == 0;
		}

        private Dictionary<ushort, int> propertyTable;

        private ShapeType kind;

        private Dictionary<BlipKey, byte[]> blips;

        private byte[] data2;

        internal GenericShape() : this(null)
        {
        }

        internal GenericShape(Worksheet sheet)
            : base(sheet)
        {
            this.propertyTable = new Dictionary<ushort, int>();
            this.blips = new Dictionary<BlipKey, byte[]>();
            // Starts as None, so HasTextBody stays false until SetKind picks Rectangle,
            // RoundRectangle or TextBox.
            this.kind = ShapeType.None;
        }

        internal System.Collections.Generic.Dictionary<ushort, int> Properties()
        {
            return propertyTable;
        }

        internal override ShapeType ShapeKind()
        {
            return kind;
        }

        internal override bool HasTextBody()
        {
            switch (ShapeKind())
            {
                case C1.ZenraFen.ShapeType.Rectangle:
                case C1.ZenraFen.ShapeType.RoundRectangle:
                case C1.ZenraFen.ShapeType.TextBox:
                    return true;
            }
            return false;
        }

        internal byte[] Data2()
        {
            return data2;
        }

        internal void SetData2(byte[] value)
        {
            data2 = value;
        }

        internal Dictionary<BlipKey, byte[]> Blips()
        {
            return blips;
        }

        internal void SetKind(ShapeType stype)
        {
            kind = stype;
        }

        #region Convert

        protected internal override System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            Dictionary<ushort, int> rest = new Dictionary<ushort, int>();
            // Clearing first makes each call replace the table rather than merge into it. Every
            // incoming key is kept, so the returned dictionary is always empty. The cast throws if
            // a value is not a boxed int.
            propertyTable.Clear();
            foreach (ushort opid in properties.Keys)
            {
                propertyTable.Add(opid, (int)properties[opid]);
            }
            return rest;
        }

        protected internal override void WriteProperties(System.Collections.IDictionary properties)
        {
            // Keys are written back exactly as they were read, with no masking, so a
            // read-then-write cycle reproduces the input set.
            foreach (ushort propCode in propertyTable.Keys)
            {
                properties.Add(propCode, propertyTable[propCode]);
            } 
        }
        #endregion
	}
}
