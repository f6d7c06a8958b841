/*
 * Keeps a worksheet's shapes in insertion order and matches them by id, not by object reference,
 * for lookup and removal. Adding a shape sets the collection's sheet on it, skips empty shapes,
 * and rejects a shape that already has a sheet when its id is present. CloneForSheet copies the
 * collection for another sheet by cloning each shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.ZenraFen
{
    internal class ShapeCollection : CollectionBase
    {
        private Worksheet sheet;

        internal ShapeCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public GraphicShape this[int index]
        {
            get { return (GraphicShape)base.List[index]; }
        }

        public Worksheet GetSheet()
        {
            return sheet;
        }

        public bool Contains(GraphicShape value)
        {
            return this.ContainsId(value.GetId());
        }


        public bool ContainsId(int id)
        {
            return this.IndexOfId(id) > -1;
        }

        public int IndexOf(GraphicShape value)
        {
            return this.IndexOfId(value.GetId());
        }

        /// <summary>
        /// Linear scan returning the first shape with the id, or -1.
        /// </summary>
        public int IndexOfId(int id)
        {
            for (int i = 0; i < base.Count; i++)
            {
                if (((GraphicShape)base.List[i]).GetId() == id)
                {
                    return i;
                }
            }
            return -1;
        }

        public bool Remove(GraphicShape value)
        {
            return this.RemoveId(value.GetId());
        }

        /// <summary>
        /// Removes only the first match, so any other shape with the same id stays.
        /// </summary>
        public bool RemoveId(int id)
        {
            int num = this.IndexOfId(id);
            if (num < 0)
            {
                return false;
            }
            base.RemoveAt(num);
            return true;
        }

        public GraphicShape Add(GraphicShape shape)
        {
            return this.InsertAt(base.Count, shape);
        }

        /// <summary>
        /// Returns null without inserting when the shape is empty, so callers of Add must expect
        /// null.
        /// </summary>
        public virtual GraphicShape InsertAt(int index, GraphicShape shape)
        {
            if (shape.IsEmpty())
            {
                return null;
            }
            // The duplicate check runs only for a shape that already has a sheet; a shape with no
            // sheet is inserted even if its id is present.
            if (null != shape.GetSheet() && this.Contains(shape))
            {
                string message = "Graphic canvas shape is already a member of this sheet.";
                throw new ArgumentException(message);
            }
            shape.Sheet = sheet;
            base.List.Insert(index, shape);
            return shape;
        }
        
        /// <summary>
        /// Each clone goes through Add, so it gets newSheet, and an empty clone is left out.
        /// </summary>
        internal ShapeCollection CloneForSheet(Worksheet newSheet)
        {
            ShapeCollection others = new ShapeCollection(newSheet);

            foreach (GraphicShape shape in this)
            {
                others.Add(shape.Clone());
            }
            return others;
        }

    }

}
