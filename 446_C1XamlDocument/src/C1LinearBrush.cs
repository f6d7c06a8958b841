/*
 * Defines a linear gradient brush that adds a start point and an end point to the colors and other
 * state kept by its gradient base class. Equality, hashing, copying and serialization all take
 * both points into account. The points default to (0, 0.5) and (1, 0.5), a left-to-right run.
 */
using C1.Xaml.Document.Serialization;
using Windows.Foundation;
using Windows.UI;
#pragma warning disable 612, 618
namespace C1.Xaml.Document
{
	/// <summary>
	/// Linear gradient brush.
	/// </summary>
	public class C1LinearBrush : C1GradientBrush
	{
		private static readonly Point c_DefStartPoint = new Point(0, 0.5);
		private static readonly Point c_DefEndPoint = new Point(1, 0.5);

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal override int GetHashCodeInt()
		{
			// XORs both point hashes into the base hash, so brushes that Compare as equal give the
			// same hash.
			return base.GetHashCodeInt() ^ _startPoint.GetHashCode() ^ _endPoint.GetHashCode();
		}

		internal override VisualPrimitive CreateSame()
		{
			return new C1LinearBrush();
		}

		public override void AssignFrom(VisualPrimitive source)
		{
			base.AssignFrom(source);
			var olg = source as C1LinearBrush;
			if (olg != null)
			{
				_startPoint = olg._startPoint;
				_endPoint = olg._endPoint;
			}
		}

		public override bool Compare(VisualPrimitive v)
		{
			var llg = v as C1LinearBrush;
			// Checks the type and both points first, so a brush of another type or with a
			// different point returns false without calling base.Compare.
			if (llg != null && _startPoint == llg._startPoint && _endPoint == llg._endPoint)
                return base.Compare(v);
			return false;
		}

	    private Point _startPoint = c_DefStartPoint;
		/// <summary>Gets or sets start point. Default value is 0, 0.5 (Left).</summary>
		public Point StartPoint
		{
			get { return _startPoint; }
			set
			{
				// Assigning an equal point returns early, so no change notification is raised.
				if (_startPoint == value)
					return;
				_startPoint = value;
				OnPropertyChanged("StartPoint");
			}
		}

		private Point _endPoint=c_DefEndPoint;
		/// <summary>Gets or sets end point. Default value is 1, 0.5 (Right).</summary>
		public Point EndPoint
		{
			get { return _endPoint; }
			set
			{
				if (_endPoint == value)
					return;
				_endPoint = value;
				OnPropertyChanged("EndPoint");
			}
		}

		/// <summary>Gets or sets start color.</summary>
		public Color StartColor
		{
			// Reads and writes the base Color1, so StartColor and Color1 are the same value.
			get { return Color1; }
			set { Color1 = value; }
		}

		/// <summary>Gets or sets end color.</summary>
		public Color EndColor
		{
			get { return Color2; }
			set { Color2 = value; }
		}

		internal class PropsTable : PropsTable<C1LinearBrush>
		{
			private const string c_StartPoint = "StartPoint";
			private const string c_EndPoint = "EndPoint";

			public PropsTable()
			{
				// The reader lambdas set the fields directly rather than through the setters, so
				// loading raises no change notifications.
				RegisterProp(c_StartPoint, (w, o) => w.WritePoint(c_StartPoint, o._startPoint, c_DefStartPoint), (r, o) => o._startPoint = r.ReadPoint());
				RegisterProp(c_EndPoint, (w, o) => w.WritePoint(c_EndPoint, o._endPoint, c_DefEndPoint), (r, o) => o._endPoint = r.ReadPoint());
			}
		}
		/// <summary>
		/// One shared table, returned by GetPropsTable for every instance.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
	}
}
