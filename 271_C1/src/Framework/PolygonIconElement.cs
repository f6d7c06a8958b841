/*
 * A vector icon drawn from an array of points: closed polygons are filled and open ones stroked.
 * Changing Points or IsClosed marks the path dirty, and CreatePath turns the points into a polygon
 * figure.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Framework
{
	public class PolygonIconElement : VectorIconElement
    {
        private PointF[] _points;
        private bool _isClosed = true;

		public PolygonIconElement()
            : base()
        {
        }

		public PolygonIconElement(string key)
			: base(key)
		{
		}

		public PolygonIconElement(C1PolygonIcon icon)
			: base(icon)
		{
		}

		public PolygonIconElement(C1PolygonIcon icon, Style style)
			: base(icon, style)
		{
		}

        #region object model

        public PointF[] Points
        {
            get
            {
                return _points;
            }
            set
            {
                // Only a different array reference counts as a change. Editing the current array
                // in place does not rebuild the path; assign a new array instead.
                if ( _points != value )
                {
                    _points = value;
					SetPathDirty(true);
                }
            }
        }

        public bool IsClosed
        {
            get
            {
                return _isClosed;
            }
            set
            {
                if ( _isClosed != value )
                {
                    _isClosed = value;
					SetPathDirty(true);
                }
            }
        }

		protected override void OnIconChanged(C1Icon icon, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnIconChanged(icon, e);
            C1PolygonIcon pIcon = icon as C1PolygonIcon;
            Points = pIcon.Points;
            // The field is set directly, skipping the setter's dirty flag, because the base call
            // has already marked the path dirty.
            _isClosed = pIcon.IsClosed;
		}

		/// <summary>
		/// IsClosed decides fill or outline, so an open polygon is drawn only as an outline in the
		/// fore color.
		/// </summary>
		internal override bool IsFilled
		{
			get
			{
				return this.IsClosed;
			}
		}

		protected override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			// Null points give an empty path and leave the dirty flags unchanged.
			if ( _points != null )
			{
				// AddPolygon always closes the figure, whatever IsClosed is. IsClosed only selects
				// fill or stroke.
				// An empty array has nothing to add; AddPolygon would throw.
				if ( _points.Length > 0 )
					path.AddPolygon(_points);
				// setting this value afterwards in case 
				// somebody resets the points inside other
				// eventhandlers
				SetPathDirty(false);
				SetIconDirty(true);
			}
			return path;
		}

		#endregion
	}
}
