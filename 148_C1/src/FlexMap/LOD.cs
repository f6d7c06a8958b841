/*
 * Holds the size and zoom limits that, per their descriptions, decide when a map element is shown.
 * All four limits default to zero, and that all-zero state is what IsDefault reports and what
 * default(LOD) holds.
 */
using System;
using System.ComponentModel;

using C1.Win.Map;

namespace C1.FlexMap
{
    /// <summary>
    /// Because this is a mutable struct, setting a property on a copy obtained elsewhere leaves the
    /// stored value unchanged.
    /// </summary>
    [TypeConverter("C1.Win.Map.Design.LODConverter, C1.Win.Map.4.Design")]
    [Serializable]
    public struct LOD
    {
        private double _minSize;
        private double _maxSize;
        private double _minZoom;
        private double _maxZoom;

        public LOD(double minSize, double maxSize, double minZoom, double maxZoom)
        {
            _minSize = minSize;
            _maxSize = maxSize;
            _minZoom = minZoom;
            _maxZoom = maxZoom;
        }

        [C1Description("LOD.MinSize", "When the pixel size of element is less than MinSize the element is not visible.")]
        [DefaultValue(0.0)]
        public double MinSize
        {
            get
            {
                return _minSize;
            }
            set
            {
                _minSize = value;
            }
        }

        [C1Description("LOD.MaxSize", "When the pixel size of element is greater than MaxSize the element is not visible.")]
        [DefaultValue(0.0)]
        public double MaxSize
	    {
		    get
		    {
			    return _maxSize;
		    }
		    set
		    {
			    _maxSize = value;
		    }
	    }

        [C1Description("LOD.MinZoom", "When the map zoom is less than MinZoom the element is not visible.")]
        [DefaultValue(0.0)]
        public double MinZoom
	    {
		    get
		    {
			    return _minZoom;
		    }
		    set
		    {
			    _minZoom = value;
		    }
	    }

        [C1Description("LOD.MaxZoom", "When the map zoom is greater than MaxZoom the element is not visible.")]
        [DefaultValue(0.0)]
        public double MaxZoom
	    {
		    get
		    {
			    return _maxZoom;
		    }
		    set
		    {
			    _maxZoom = value;
		    }
	    }

        /// <summary>
        /// True only when all four fields are exactly zero, which matches each property's
        /// DefaultValue.
        /// </summary>
        internal bool IsDefault
        {
            get
            {
                return  this.MinSize == 0 &&
                        this.MaxSize == 0 &&
                        this.MinZoom == 0 &&
                        this.MaxZoom == 0;
            }
        }

        /// <summary>
        /// Compares all four fields with exact double equality. Null or any non-LOD object gives
        /// false, and a NaN field makes a value unequal even to its own copy.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is LOD)) return false;
            var l = (LOD)obj;

            return  _maxSize == l._maxSize && _maxZoom == l._maxZoom &&
                    _minSize == l._minSize && _minZoom == l._minZoom;
        }
    }

}
