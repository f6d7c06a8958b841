using System;
using C1.Xaml.Document.Serialization;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;
using Windows.Foundation;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Paints an area with a radial gradient.
	/// The colors of a radial gradient emanate from the <see cref="Center"/>.
	/// The brush uses the combination of <see cref="C1GradientBrush.Color1"/> and <see cref="C1GradientBrush.Color2"/>
	/// to change the radius.
	/// This brush paints start color in the center and end color in the corners,
	/// creating an ellipse.
	/// </summary>
	public class C1RadialBrush : C1GradientBrush
	{
		/// <summary>
		/// Gets a <see cref="C1PropsTable"/> for the element. Used for serialization.
		/// </summary>
		/// <returns>Table of serializable properties.</returns>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal override int GetHashCodeInt()
		{
			// Adds the center to the stop hash, in step with Compare, which checks both.
			return base.GetHashCodeInt() ^ _center.GetHashCode();
		}

		internal override VisualPrimitive CreateSame()
		{
			return new C1RadialBrush();
		}

		/// <summary>
		/// Copies the properties of the specified <see cref="VisualPrimitive"/> 
		/// to the current object.
		/// </summary>
		/// <param name="source"><see cref="VisualPrimitive"/> object to copy properties from.</param>
		public override void AssignFrom(VisualPrimitive source)
		{
			// The base call copies the stops from any gradient brush. The center is copied only
			// from another radial brush.
			base.AssignFrom(source);
			var radial = source as C1RadialBrush;
			if (radial != null)
			{
				_center = radial._center;
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> 
		/// is equal to the current <see cref="VisualPrimitive"/>.
		/// </summary>
		/// <param name="v"><see cref="VisualPrimitive"/> object to compare.</param>
		/// <returns>Value indicating whether the objects are equal.</returns>
		public override bool Compare(VisualPrimitive v)
		{
			var radial = v as C1RadialBrush;
			// The center is checked first as the cheaper test before the stop-by-stop comparison.
			return radial != null
				&& _center == radial._center
				&& base.Compare(v);
		}

		/// <summary>
		/// Gets or sets the center position of the gradient.
		/// This is a value relative to the brush's geometry bounds:
		/// e.g. to place gradient center to the geometry center,
		/// this value should be set to (0.5, 0.5).
		/// </summary>
		public Windows.Foundation.Point Center
		{
			get { return _center; }
			set
			{
				if ( _center != value )
				{
					_center = value;
					// Raises the "Color" property name, not "Center".
					OnPropertyChanged( "Color" );
				}
			}
		}

		/// <summary>
		/// Sets the centre color for the brush.
		/// </summary>
		public Windows.UI.Color CenterColor { get { return Color1; } set { Color1 = value; } }
		/// <summary>
		/// Sets the surround color for the brush.
		/// </summary>
		public Windows.UI.Color SurroundColor { get { return Color2; } set { Color2 = value; } }


		/// <summary>
		/// The center is given in units relative to the bounds, and its default of (0.5, 0.5) is
		/// the center of the shape.
		/// </summary>
		private Windows.Foundation.Point _center = c_DefCenter;
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public C1RadialBrush()
		{
		}

		private static readonly Windows.Foundation.Point c_DefCenter = new Windows.Foundation.Point(0.5, 0.5);


		#region PropsTable
		private readonly static PropsTable s_PropsTable = new PropsTable();

		internal class PropsTable : PropsTable<C1RadialBrush>
		{
			private const string c_Center = "Center";

			public PropsTable()
			{
				RegisterProp(c_Center, delegate(C1WriterBase w, C1RadialBrush o)
					{
						// The center is written only when it differs from c_DefCenter. The read
						// assigns the field directly, without a change notification.
						w.WritePoint(PropsTable.c_Center, o._center, c_DefCenter);
					},
					delegate(C1ReaderBase r, C1RadialBrush o)
					{
						o._center = r.ReadPoint();
					});
			}
		}
		#endregion
	}

}
