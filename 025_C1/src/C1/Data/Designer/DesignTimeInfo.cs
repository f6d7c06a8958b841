/*
 * Stores where a diagram element sits in the visual diagram and reports position and size edits to
 * its owner.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Data;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DesignTimeInfo
	{
		private Rectangle bounds;	// a bounding rectangle in the Visual Diagram
		private object owner;		// a pointer to the objects TableView/ViewRelation owner

		/// <summary>
		/// Writes all four values directly, without clamping Left and Top or marking the owner
		/// modified.
		/// </summary>
		public void SetBounds(int left, int top, int width, int height)
		{
			bounds.X = left;
			bounds.Y = top;
			bounds.Width = width;
			bounds.Height = height;
		}

		internal object Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		#region properties

		public int Left
		{
			get { return bounds.X; }
			set { 
				// Left and Top are clamped to -32768..32768, so setting Left to 40000 stores
				// 32768; Width and Height are not clamped.
				if (value > 32768) value = 32768;
				if (value < -32768) value = -32768;
				bounds.X = value; 
				SchemaManager.MarkOwnerModified(owner); 
			}
		}
		public int Top
		{
			get { return bounds.Y; }
			set { 
				if (value > 32768) value = 32768;
				if (value < -32768) value = -32768;
				bounds.Y = value;
				SchemaManager.MarkOwnerModified(owner); 
			}
		}
		public int Width
		{
			get { return bounds.Width; }
			set { bounds.Width = value; SchemaManager.MarkOwnerModified(owner); }
		}
		public int Height
		{
			get { return bounds.Height; }
			set { bounds.Height = value; SchemaManager.MarkOwnerModified(owner); }
		}
		public int Right
		{
			// Derived from the rectangle: Left 10 with Width 100 gives Right 110.
			get { return bounds.Right; }
		}
		public int Bottom
		{
			get { return bounds.Bottom; }
		}
		#endregion
	}
}
