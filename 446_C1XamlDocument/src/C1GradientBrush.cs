using System;
using C1.Xaml.Document.Serialization;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents a brush that paints an area with a gradient.
	/// </summary>
	/// <remarks>
	/// <para><see cref="C1GradientBrush"/> is an abstract class. At run time, 
	/// use one of its derived classes
	/// (<see cref="C1LinearBrush"/> or <see cref="C1RadialBrush"/>) to create
	/// a brush object.</para>
	/// </remarks>
	public abstract class C1GradientBrush : C1Brush
	{
		private GradientStopCollection _gradientStops;

		public C1GradientBrush()
		{
			_gradientStops = new GradientStopCollection();
			// Subscribed once for the life of the brush. AssignFrom reuses the same collection, so
			// the subscription is never lost.
			_gradientStops.CollectionChanged += GradientStopsChanged;
		}

		private void GradientStopsChanged(object sender, NotifyCollectionEventArgs e)
		{
			OnPropertyChanged( "GradientStops" );
		}

		internal override int GetHashCodeInt()
		{
			int hc = 0;
			// XOR makes the hash independent of stop order, but Compare is order-sensitive. Equal
			// brushes still hash equally.
			for ( int i = 0; i < _gradientStops.Count; ++i )
				hc ^= _gradientStops[ i ].GetHashCode();
			return hc;
		}

		internal override bool IsSimple
		{
			get { return false; }
		}

		public override void AssignFrom(VisualPrimitive source)
		{
			var gr = source as C1GradientBrush;
			if ( gr != null )
			{
				// Copies stop references. Sharing them is possible because GradientStop has no
				// setters. Each Clear and Add raises its own change notification.
				_gradientStops.Clear();
				foreach ( GradientStop stop in gr._gradientStops )
					_gradientStops.Add( stop );
			}
		}

		public override bool Compare(VisualPrimitive v)
		{
			var gr = v as C1GradientBrush;
			if ( gr == null || gr._gradientStops.Count != _gradientStops.Count )
				return false;

			for ( int i = 0; i < _gradientStops.Count; ++i )
			{
				// Stops are compared by position and order, so reordered but identical stops are
				// unequal.
				if ( !_gradientStops[ i ].Equals( gr._gradientStops[ i ] ) )
					return false;
			}
			return true;
		}


		/// <summary>
		/// Gets the collection of gradient stops of the brush.
		/// </summary>
		public GradientStopCollection GradientStops
		{
			get { return _gradientStops; }
		}

		/// <summary>
		/// Gets or sets the first color of the gradient.
		/// </summary>
		public Windows.UI.Color Color1
		{
			get { return _gradientStops.Count < 1 ? C1Colors.Transparent : _gradientStops[ 0 ].Color; }
			set
			{
				// Replaces the first stop only when it sits at position 0. Otherwise a new stop is
				// inserted at the front, so the count grows.
				if ( _gradientStops.Count < 1
				  || _gradientStops[ 0 ].Position != 0 )
					_gradientStops.Insert( 0, new GradientStop( 0, value ) );
				else
					_gradientStops[ 0 ] = new GradientStop( 0, value );
			}
		}

		/// <summary>
		/// Gets or sets the second color of the gradient.
		/// </summary>
		public Windows.UI.Color Color2
		{
			// Color2 reads the last stop but needs at least two stops. With a single stop it
			// returns transparent, not that stop's color.
			get { return _gradientStops.Count < 2 ? C1Colors.Transparent : _gradientStops[ _gradientStops.Count - 1 ].Color; }
			set
			{
				// Replaces the last stop only when two or more exist and the last is at 1.
				// Otherwise a stop at 1 is appended.
				if ( _gradientStops.Count < 2
				  || _gradientStops[ _gradientStops.Count - 1 ].Position != 1 )
					_gradientStops.Add( new GradientStop( 1, value ) );
				else
					_gradientStops[ _gradientStops.Count - 1 ] = new GradientStop( 1, value );
			}
		}




		internal class PropsTable<T> : VisualPrimitive.PropsTable<T>
			where T : C1GradientBrush
		{
			const string c_GradientStops = "GradientStops";

			public PropsTable()
			{
				RegisterProp(c_GradientStops, WriteGradientStops, ReadGradientStops);
			}

			private static void WriteGradientStops(C1WriterBase w, T o)
			{
				// Only the stops are written. Reading fills the existing collection, which raises
				// change notifications.
				w.WriteCollection( c_GradientStops, o._gradientStops, false, false, false, true );
			}

			private static void ReadGradientStops(C1ReaderBase r, T o)
			{
				r.ReadCollection( o._gradientStops, null );
			}
		}
	}
}
