using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The C1LinearBrush class provides the ability to paint an area with a linear gradient.
    /// A linear gradient is defined along a line.
    /// </summary>
    public class C1LinearBrush : C1GradientBrush
    {
        /// <summary>
        /// Serialization table mapping each property name to a writer and a reader delegate. A
        /// single static instance serves every brush.
        /// </summary>
        internal class PropsTable : PropsTable<C1LinearBrush>
        {
            const string c_StartPoint = "StartPoint";
            const string c_EndPoint = "EndPoint";

            public PropsTable()
            {
                RegisterProp(c_StartPoint,
                    delegate(C1WriterBase w, C1LinearBrush o)
                    {
                        // The writer receives the default point alongside the current value.
                        w.WritePoint(c_StartPoint, o._startPoint, c_DefStartPoint);
                    },
                    delegate(C1ReaderBase r, C1LinearBrush o)
                    {
                        o._startPoint = r.ReadPoint();
                    });
                RegisterProp(c_EndPoint,
                    delegate(C1WriterBase w, C1LinearBrush o)
                    {
                        w.WritePoint(c_EndPoint, o._endPoint, c_DefEndPoint);
                    },
                    delegate(C1ReaderBase r, C1LinearBrush o)
                    {
                        o._endPoint = r.ReadPoint();
                    });
            }
        }
        /// <summary>
        /// Shared by all instances, so registration runs only once, when the type is initialized.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// By default the gradient runs left to right along y = 0.5, from x = 0 to x = 1.
        /// </summary>
        static readonly Point c_DefStartPoint = new Point(0.0, 0.5);
        static readonly Point c_DefEndPoint = new Point(1.0, 0.5);
        Point _startPoint = c_DefStartPoint;
        Point _endPoint = c_DefEndPoint;

        /// <summary>Returns the hash code for the current instance.</summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCodeInt()
        {
            // XOR mixes the base state with both points. Swapping start and end gives the same
            // hash, which is allowed because Compare still tells the two apart.
            return base.GetHashCodeInt() ^ _startPoint.GetHashCode() ^ _endPoint.GetHashCode();
        }

        /// <summary>
        /// Returns new instance of the same type and with the same properties values.
        /// </summary>
        /// <returns>New instance of the same time as the current.</returns>
        public override VisualPrimitive CreateSame()
        {
            return new C1LinearBrush();
        }

        /// <summary>
        /// Assigns properties of <paramref name="source"/> to this instance.
        /// </summary>
        /// <param name="source">Source instance to assign properties from.</param>
        public override void AssignFrom(VisualPrimitive source)
        {
            base.AssignFrom(source);

            // Base properties are copied from any source. The points are copied only from another
            // linear brush; otherwise they keep their current values.
            var brush = source as C1LinearBrush;
            if (brush != null)
            {
                _startPoint = brush._startPoint;
                _endPoint = brush._endPoint;
            }
        }

        /// <summary>
        /// Compares this instance to <paramref name="v"/>.
        /// </summary>
        /// <param name="v">Object to compare with.</param>
        /// <returns>True if <paramref name="v"/> is not NULL and all its properties 
        /// columns are equal to the respective properties of this instance, false otherwise.</returns>
        public override bool Compare(VisualPrimitive v)
        {
            var brush = v as C1LinearBrush;
            // Both points must match as well as the base properties. A null or non-linear brush
            // compares as false.
            return brush != null && this._startPoint == brush._startPoint && this._endPoint == brush._endPoint 
                && base.Compare(v);
        }

        /// <summary>
        /// Gets or sets the gradient start point.
        /// </summary>
        public Point StartPoint
        {
            get { return _startPoint; }
            set
            {
                // Assigning an equal value raises no change notification.
                if (_startPoint == value)
                    return;
                _startPoint = value;
                OnPropertyChanged(nameof(StartPoint));
            }
        }
        /// <summary>
        /// Gets or sets the gradient end point.
        /// </summary>
        public Point EndPoint
        {
            get { return _endPoint; }
            set
            {
                if (_endPoint == value)
                    return;
                _endPoint = value;
                OnPropertyChanged(nameof(EndPoint));
            }
        }
        /// <summary>
        /// Gets or sets the gradient color of start point.
        /// </summary>
        public Color StartColor
        {
            // Alias of the base Color1, so StartColor and Color1 share one storage.
            get { return this.Color1; }
            set { this.Color1 = value; }
        }
        /// <summary>
        /// Gets or sets the gradient color of end point.
        /// </summary>
        public Color EndColor
        {
            // Alias of the base Color2, so EndColor and Color2 share one storage.
            get { return this.Color2; }
            set { this.Color2 = value; }
        }
    }
}
