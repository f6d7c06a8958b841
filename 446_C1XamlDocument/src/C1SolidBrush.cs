using System;
using C1.Xaml.Document.Serialization;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Paints an area with a solid color.
	/// </summary>
	public class C1SolidBrush : C1Brush
	{
		/// <summary>
		/// Defaults to transparent, and this matches the default that the serializer compares
		/// against, so a default brush writes no Color.
		/// </summary>
		private Windows.UI.Color _color = c_DefColor;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public C1SolidBrush()
		{
		}

		/// <summary>
		/// Initializes a new instance and sets the specified color.
		/// </summary>
		/// <param name="color">Color of the brush.</param>
		public C1SolidBrush(Windows.UI.Color color)
		{
			_color = color;
		}

		/// <summary>
		/// Gets a <see cref="C1PropsTable"/> for the element. Used for serialization.
		/// </summary>
		/// <returns>Table of serializable properties.</returns>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Sets the color without raising PropertyChanged, unlike the Color setter.
		/// </summary>
		internal void SetColor(Windows.UI.Color value)
		{
			_color = value;
		}

		/// <summary>
		/// Must agree with Compare: equal colors give equal hash codes.
		/// </summary>
		internal override int GetHashCodeInt()
		{
			return _color.GetHashCode();
		}

		internal override VisualPrimitive CreateSame()
		{
			// Creates an empty instance. Callers copy state into it with AssignFrom.
			return new C1SolidBrush();
		}

		internal override bool IsSimple
		{
			get { return true; }
		}

		/// <summary>
		/// Copies the properties of the specified <see cref="VisualPrimitive"/> 
		/// to the current object.
		/// </summary>
		/// <param name="source"><see cref="VisualPrimitive"/> object to copy properties from.</param>
		public override void AssignFrom(VisualPrimitive source)
		{
			// A source of another brush type is ignored and leaves the color unchanged.
			var solidBrush = source as C1SolidBrush;
			if (solidBrush != null)
			{
				_color = solidBrush._color;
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
			var solidBrush = v as C1SolidBrush;
			// Comparison uses C1Colors.AreColorsEqual rather than the == operator.
			return solidBrush != null && C1Colors.AreColorsEqual(_color, solidBrush._color);
		}

		/// <summary>
		/// Gets or sets the color of the brush.
		/// </summary>
		public Windows.UI.Color Color
		{
			get { return _color; }
			set
			{
				// Notifies only on an actual change, so setting the same color raises nothing.
				if ( _color != value )
				{
					_color = value;
					OnPropertyChanged( "Color" );
				}
			}
		}


		private static Windows.UI.Color c_DefColor = C1Colors.Transparent;


		#region PropsTable
		private readonly static PropsTable s_PropsTable = new PropsTable();

		internal class PropsTable : PropsTable<C1SolidBrush>
		{
			private const string c_Color = "Color";

			public PropsTable()
			{
				// The write passes c_DefColor as the default, and the read assigns the field
				// directly, so no change notification is raised while loading.
				RegisterProp(c_Color, delegate(C1WriterBase w, C1SolidBrush o)
					{
						w.WriteColor(PropsTable.c_Color, o._color, c_DefColor);
					},
					delegate(C1ReaderBase r, C1SolidBrush o)
					{
						o._color = r.ReadColor();
					});
			}
		}
		#endregion
	}
}
