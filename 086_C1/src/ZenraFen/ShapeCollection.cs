/*
 * Holds the shapes of one worksheet in list order and finds them by ObjectId with a linear scan.
 * Adding a shape sets its owner sheet. It refuses empty shapes, and for shapes already attached to
 * a sheet it also refuses an id that is already present. CloneToSheet builds a collection for
 * another sheet from shallow duplicates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace C1.ZenraFen
{
	internal class ShapeCollection : IEnumerable
	{
        private Worksheet sheet;
        private List<Shape> list;
        internal ShapeCollection(Worksheet sheet)
        {
            this.list = new List<Shape>();
            this.sheet = sheet;
		}
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
        public Shape GetShape(int index)
		{
            return this.list[index];
		}
        public int Count()
		{
            return this.list.Count;
		}
		public Worksheet Sheet()
		{
            return this.sheet;
		}
        public bool Contains(Shape shape)
		{
            // Matching is by id only, so distinct shapes that share an id, such as two still
            // holding the starting id -1, count as the same shape.
            return this.ContainsId(shape.Id());
		}
        public bool ContainsId(int id)
		{
            return this.IndexOfId(id) != -1;
		}
        public int IndexOf(Shape shape)
		{
            return this.IndexOfId(shape.Id());
		}
        public int IndexOfId(int id)
		{
            for (int i = 0; i < this.list.Count; i++)
			{
                if (this.GetShape(i).Id() == id)
				{
                    return i;
				}
			}
            return -1;
		}
        public bool Exists(Shape shape)
		{
            // Removes the shape with the same id and reports whether one was removed; a null shape
            // gives false.
            return shape != null && this.RemoveById(shape.Id());
		}
        public bool RemoveById(int id)
		{
            int num = this.IndexOfId(id);
            if (num < 0)
            {
                return false;
            }
            this.list.RemoveAt(num);
            return true;
        }
        public Shape Add(Shape shape)
		{
            return this.InsertAt(this.list.Count, shape);
		}
        public virtual Shape InsertAt(int index, Shape shape)
		{
            // Shapes that report HasNoProperties are not inserted, and null is returned instead of
            // an exception being thrown.
            if (shape.HasNoProperties())
            {
                return null;
			}
            // The duplicate check applies only to shapes attached to a sheet, so a detached shape
            // is inserted even if its id already occurs.
            if (shape.Sheet() != null && this.Contains(shape))
			{
                string message = Strings.ShapeAlreadyInSheet;
                throw new ArgumentException(message);
			}
            shape.OwnerSheet = this.sheet;
            this.list.Insert(index, shape);
            return shape;
		}
        internal void RemoveAt(int index)
        {
            this.list.RemoveAt(index);
        }
        internal ShapeCollection CloneToSheet(Worksheet sheet)
		{
            ShapeCollection shapeCollection = new ShapeCollection(sheet);
            foreach (Shape shape in this)
			{
                // Duplicate detaches each copy, so Add skips the id check and attaches the copy to
                // the new sheet. Copies that report no properties are dropped.
                shapeCollection.Add(shape.Duplicate());
			}
            return shapeCollection;
		}
	}
}
