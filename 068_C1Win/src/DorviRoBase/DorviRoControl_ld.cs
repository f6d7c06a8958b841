/*
 * LeaderLine models a label box tied to a point. It draws a marker at the point, the box, and a
 * line from the point to the box center, and it offers overlap tests, ordering by X and the spot
 * where that line leaves the box. Bounds are recomputed through UpdateBounds only in the
 * constructors and when Kind changes. AutoLabelArrangement holds label-arrangement settings whose
 * setters call an overridable NotifyChanges hook when a value actually changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Localization;

namespace C1.Win.DorviRoBase
{
	internal partial class LeaderLine : IComparable
	{
		//比较图标标签的X坐标位置
		int IComparable.CompareTo(object obj)
		{
			// Orders labels by the X of their point only; points with equal X compare as equal
			// whatever their Y.
			LeaderLine other = obj as LeaderLine;
			if (location.X < other.location.X)
			{
				return -1;
			}
			else if (location.X > other.location.X)
			{
				return 1;
			}
			return 0;
		}


		private Point location = Point.Empty;
		private Size size = Size.Empty;
		private int halfWidth = 0;
		private int halfHeight = 0;
		private Rectangle bounds = Rectangle.Empty;
		private Placement kind = Placement.Slot0;
		/// <summary>
		/// Any value above zero makes Draw outline the box in red instead of the system text color.
		/// </summary>
		internal bool isVisible = true;
		internal int highlightLevel = 0;

      
		internal object tag = null;
		internal int priority = 10;
		private bool selected = false;
		private string text = null;

		public bool IsSelected
		{
			get
			{
				return this.selected;
			}
			set
			{
				this.selected = value;
			}
		}

		public object Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		//线Label的Location
		public LeaderLine(Point location, Size size, int priority)
		{
			this.location = location;
			// Goes through the Size setter so the half sizes exist before UpdateBounds runs.
			this.Size = size;
			this.priority = priority;
			this.UpdateBounds(this.kind);
		}

		public LeaderLine(Point location, Size size, string text)
		{
			this.location = location;
			this.Size = size;
			this.text = text;
			this.UpdateBounds(this.kind);
		}

		public Point Location
		{
			get
			{
				return this.location;
			}
			set
			{
				this.location = value;
			}
		}

        
        //图标的Size
		public Size Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
				// Halves by shifting, rounding down: a width of 25 gives 12.
				this.halfWidth = this.size.Width >> 1;
				this.halfHeight = this.size.Height >> 1;
			}
		}

		public Rectangle Bounds
		{
			get
			{
				return this.bounds;
			}
			set
			{
				this.bounds = value;
			}
		}

		public Placement Kind
		{
			get
			{
				return this.kind;
			}
			set
			{
				// Bounds are recomputed only on a real change; setting Location alone leaves
				// Bounds as they were.
				if (this.kind != value)
				{
					this.kind = value;
					this.UpdateBounds(this.kind);
				}
			}
		}

		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		
		public void Draw(Graphics g)
		{
			g.DrawEllipse(SystemPens.ControlText, this.location.X - 2, this.location.Y - 2, 4, 4);
			if (this.highlightLevel > 0)
			{
				Pen pen = new Pen(Color.Red);
				g.DrawRectangle(pen, this.bounds);
				pen.Dispose();
			}
			else
			{
				g.DrawRectangle(SystemPens.ControlText, this.bounds);
			}
			g.DrawLine(SystemPens.ControlText, this.location.X, this.location.Y, this.bounds.X + this.halfWidth, this.bounds.Y + this.halfHeight);
		}

		// label矩型有无碰撞点

		public bool Intersects(LeaderLine other)
		{
			return other.Bounds.IntersectsWith(this.Bounds);
		}

		//判断点是否在label
		public bool Contains2(LeaderLine other)
		{
			// True when either label's point lies inside the other label's box.
			return other.Bounds.Contains(this.Location) || this.Bounds.Contains(other.Location);
		}

		//获取矩型和点的交点
		internal Point GetAnchorPoint()
		{
			// The center uses integer division before conversion, so a box from 0 to 5 has center
			// X 2.
			PointF p = new PointF((float)((this.bounds.Left + this.bounds.Right) / 2), (float)((this.bounds.Top + this.bounds.Bottom) / 2));
			PointF[] crossings = new PointF[4];
			// Crosses the line from the point through the box center with all four edges. A
			// vertical line gives an infinite slope, and its inverse of 0 puts the top and bottom
			// crossings at the center's X.
			float slope = (p.Y - (float)this.location.Y) / (p.X - (float)this.location.X);
			crossings[0].X = (float)this.bounds.Left;
			crossings[0].Y = slope * (crossings[0].X - p.X) + p.Y;
			crossings[1].X = (float)this.bounds.Right;
			crossings[1].Y = slope * (crossings[1].X - p.X) + p.Y;
			slope = 1f / slope;
			crossings[2].Y = (float)this.bounds.Top;
			crossings[2].X = slope * (crossings[2].Y - p.Y) + p.X;
			crossings[3].Y = (float)this.bounds.Bottom;
			crossings[3].X = slope * (crossings[3].Y - p.Y) + p.X;

			float nearestDistance = float.MaxValue;
			int nearest = 0;
			RectangleF rectangleF = (RectangleF)this.bounds;
			// Grown by 2 pixels so crossings on an edge still count as inside despite rounding.
			rectangleF.Inflate(2f, 2f);
			// Keeps the in-box crossing nearest the point, falling back to index 0. For bounds
			// (0,0,20,10) and point (30,5), the left and right crossings are (0,5) and (20,5), at
			// squared distances 900 and 100, so (20,5) is returned.
			for (int i = 0; i < 4; i++)
			{
				if (rectangleF.Contains(crossings[i]))
				{
					float dx = (float)this.location.X - crossings[i].X;
					float dy = (float)this.location.Y - crossings[i].Y;
					float distance = dx * dx + dy * dy;
					if (distance < nearestDistance)
					{
						nearestDistance = distance;
						nearest = i;
					}
				}
			}
			return Point.Round(crossings[nearest]);
		}
	}

    //自动分配Label
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class AutoLabelArrangement
	{
		internal ChartFlags placement = ChartFlags.None;

		internal int maxIterations = 500;

		internal int offsetValue = 10;

		internal Orientation2 strategy = Orientation2.Horizontal;

		/// <summary>
		/// Called by the setters only when the stored value really changes.
		/// </summary>
		protected virtual void NotifyChanges()
		{
		}


        [Localized("Gets or sets the maximum number of iterations.")]
        [System.Xml.Serialization.XmlAttributeAttribute]
		[DefaultValue(500)]        
        public int MaxIterations
        {
            get
            {
                return maxIterations;
            }
            set
            {
                if (maxIterations != value)
                {
                    maxIterations = value;
                    NotifyChanges();
                }
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute]
		[DefaultValue(10)]		
        [Localized("Gets or sets the maximum offset distance in pixels from an associated point.")]
        public int Offset
        {
            get
            {
                return offsetValue;
            }
            set
            {
                if (offsetValue != value)
                {
                    offsetValue = value;
                    NotifyChanges();
                }
            }
        }


		/// <summary>
		/// True only when all four settings still hold their initial values, the same 500 and 10
		/// given in the DefaultValue attributes.
		/// </summary>
		internal bool IsDefault()
		{
			return this.placement == ChartFlags.None && this.maxIterations == 500 && this.offsetValue == 10 && this.strategy == Orientation2.Horizontal;
		}
	}
}
