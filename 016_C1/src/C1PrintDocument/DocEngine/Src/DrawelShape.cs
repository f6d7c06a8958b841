using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;

using C1.C1PrintDocument.DocEngine.Formats;
using C1.Util;

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>
	/// Base class for shape drawels, which draw inside their own rectangle.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DrawelShape : Drawel
	{
		public DrawelShape(string name) : base(name)
		{
		}
		public DrawelShape() : base("shape")
		{
		}
		/// <summary>
		/// Moves the origin to the rectangle and draws the shape there.
		/// </summary>
		public override void Draw(Graphics graphics, long pageId, int pageNo, int pageCount, System.Drawing.RectangleF rect, C1.C1PrintDocument.DocumentDrawMode drawMode)
		{
			// Shapes draw in coordinates local to their rectangle, so the origin is moved to its
			// top left corner first.
			graphics.TranslateTransform(rect.X, rect.Y);
			this.InternalDraw(graphics, pageId, pageNo, pageCount, rect);
			// Undoes the translation so that later drawing on the same Graphics is not offset.
			graphics.TranslateTransform(-rect.X, -rect.Y);
		}
		/// <summary>
		/// Draws the shape with the origin at the top left corner of the rectangle.
		/// </summary>
		public abstract void InternalDraw(Graphics graphics, long pageId, int pageNo, int pageCount, System.Drawing.RectangleF rect);
		/// <summary>
		///		Implemented by the derived shape classes.
		/// </summary>
		protected abstract override bool HasSelfContent
		{
			get;
		}
		/// <summary>
		///		Returns the automatic width of the shape.
		/// </summary>
		public override abstract RelLength/*!*/ GetAutoWidth(PageInfo/*!*/ pi);

		/// <summary>
		/// Returns the automatic height of the shape.
		/// </summary>
		public override abstract RelLength/*!*/ GetAutoHeight(PageInfo/*!*/ pi);

	}

}
