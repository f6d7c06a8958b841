using System;
using Windows.UI;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Abstract class that serves as the base for classes that paint with a gradient.
	/// </summary>
	public abstract class C1GradientBrush : C1Brush
	{
		private GradientStopCollection _gradientStops;

		#region ctor

		/// <summary>
		/// Constructor.
		/// </summary>
		public C1GradientBrush()
		{
            // The collection is created once and never replaced. The subscription below therefore
            // covers every change for the brush's lifetime.
            this._gradientStops = new GradientStopCollection();
            this._gradientStops.CollectionChanged += new NotifyCollectionEventHandler(GradientStopsChanged);
		}
        private void GradientStopsChanged(object sender, NotifyCollectionEventArgs e)
        {
            // Fires once per collection change. AssignFrom with 3 stops raises 4 notifications:
            // one for the clear and one for each add.
            OnPropertyChanged("GradientStops");
        }
		#endregion

		#region Internal

		internal override bool IsSimple
		{
			get { return false; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Hash code used to improve performance.
		/// </summary>
		public override int GetHashCodeInt()
		{
			int hashCode = 0;
            for (int i = 0; i < _gradientStops.Count; ++i)
                hashCode ^= _gradientStops[i].GetHashCode();
			return hashCode;
		}

		/// <summary>
		/// Copies all the properties from the source object.
		/// </summary>
		/// <param name="source">The source object to copy the properties from.</param>
		public override void AssignFrom(VisualPrimitive source)
		{
			C1GradientBrush stops = source as C1GradientBrush;
			if (stops != null)
			{
                // Non-gradient sources leave the stops unchanged.
                this._gradientStops.Clear();
                foreach (GradientStop gs in stops._gradientStops)
                    this._gradientStops.Add(gs);
			}
		}

		/// <summary>
		/// Determines whether two <see cref="C1GradientBrush"/> objects are the same.
		/// </summary>
		public override bool Compare(VisualPrimitive v)
		{
			C1GradientBrush stops = v as C1GradientBrush;
			if (stops == null || stops._gradientStops.Count != this._gradientStops.Count)
				return false;
            // Stops are compared pairwise, so the same stops in a different order make the brushes
            // different.
            for (int i = 0; i < _gradientStops.Count; ++i)
                if (!_gradientStops[i].Equals(stops._gradientStops[i]))
					return false;
			return true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the collection of gradient stops.
		/// </summary>
        public GradientStopCollection GradientStops
        {
            get { return _gradientStops; }
        }

        /// <summary>
        /// Gets or sets the color at the first stop.
        /// </summary>
        public Color Color1
        {
            get 
            { 
                // An empty collection reads as transparent.
                return _gradientStops.Count >= 1 ? _gradientStops[0].Color : C1Colors.Transparent; 
            }
            set
            {
                // A first stop that is not at position 0 is kept, and a new stop is inserted ahead
                // of it. For example, [0.2 red, 1 blue] with Color1 = green becomes [0 green, 0.2
                // red, 1 blue].
                if (_gradientStops.Count < 1 || _gradientStops[0].Position != 0)
                    _gradientStops.Insert(0, new GradientStop(0, value));
                else
                    _gradientStops[0] = new GradientStop(0, value);
            }
        }

        /// <summary>
        /// Gets or sets the color at the last stop.
        /// </summary>
        public Color Color2
        {
            get 
            {
                // At least two stops are needed. With a single stop, Color2 reads transparent
                // while Color1 reads that stop.
                return _gradientStops.Count >= 2 ? _gradientStops[_gradientStops.Count - 1].Color : C1Colors.Transparent; 
            }
            set 
            {
                // Setting Color2 on an empty collection gives [1 blue]. Color1 then reads blue and
                // Color2 reads transparent.
                if (_gradientStops.Count < 2 || _gradientStops[_gradientStops.Count - 1].Position != 1)
                    _gradientStops.Add(new GradientStop(1, value));
                else
                    _gradientStops[_gradientStops.Count - 1] = new GradientStop(1, value);
            }
        }
        #endregion

        #region PropTable

        internal class PropsTable<T> : VisualPrimitive.PropsTable<T> where T : C1GradientBrush
        {
            /// <summary>Name of the gradient stops collection property.</summary>
            protected const string c_GradientStops = "GradientStops";

            public PropsTable()
            {
                RegisterProp(c_GradientStops, delegate(C1WriterBase w, T o) {
                w.WriteCollection(c_GradientStops, o._gradientStops, false, false, false, true );
            }, delegate(C1ReaderBase r, T o) {
                // Reads into the existing collection, so the CollectionChanged subscription made
                // in the constructor stays attached.
                r.ReadCollection(o._gradientStops, null);
            });
        }
    }
        #endregion
	}
}
