using System;
using System.ComponentModel;
using System.Linq;
using C1.BarCode;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The BarcodeSizeOptions class allows choosing the module size, the narrow-to-wide ratio,
    /// a size mode of the barcode, the bar height and the spacing of the supplement barcode.
    /// </summary>
    public class BarcodeSizeOptions : BarCodeOptionsBase
    {
        internal const double c_DefNarrowBarWidth = 15d;
        internal const double c_DefMatrixModuleSize = 75d;
        internal const double c_DefRssStackedModuleSize = 60d;
        internal const double c_DefCompositeModuleSize = 45d;
        internal const double c_DefCode49ModuleSize = 45d;
        internal const double c_DefPDFModuleSize = 30d;
        internal const double c_DefNarrowWideRatio = 2d;
        internal const BarcodeSizeMode c_DefSizeMode = BarcodeSizeMode.Normal;
        internal const double c_DefBarHeight = 720d;
        internal const double c_DefSupplementSpacing = 150d;
        internal const double c_DefModuleSize = 0d;


        private double _moduleSize;
        private double _narrowWideRatio = c_DefNarrowWideRatio;
        private BarcodeSizeMode _sizeMode;
        private double _barHeight = c_DefBarHeight;
        private double _supplementSpacing = c_DefSupplementSpacing;

        ///<summary>
        /// Initializes a new instance of the <see cref="BarcodeSizeOptions"/>
        ///</summary>
        public BarcodeSizeOptions()
        {
        }

        // Whether our properties should be serialized.
        internal bool ShouldSerialize()
        {
            // Each field is compared with its own default, so an instance that differs in any one
            // value reports true. A module size of 0 matches c_DefModuleSize and counts as
            // unchanged.
            return _moduleSize != c_DefModuleSize
                || _narrowWideRatio != c_DefNarrowWideRatio
                || _sizeMode != c_DefSizeMode
                || _barHeight != c_DefBarHeight
                || _supplementSpacing != c_DefSupplementSpacing;
        }

        // Reset values to defaults.
        internal void Reset()
        {
            // Reset writes the fields directly, so it raises no change notification and skips the
            // setter range checks.
            _narrowWideRatio = c_DefNarrowWideRatio;
            _moduleSize = c_DefModuleSize;
            _sizeMode = c_DefSizeMode;
            _barHeight = c_DefBarHeight;
            _supplementSpacing = c_DefSupplementSpacing;
        }

        /// <summary>
        ///  Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True, if the specified object is barcode size options and has the same property values as the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Only a BarcodeSizeOptions or a derived type can compare equal. Any other type and
            // null both give false.
            var other = obj as BarcodeSizeOptions;
            if (other == null)
                return false;

            // Doubles are compared exactly, so values that differ only by rounding are not equal.
            return other._moduleSize == _moduleSize &&
                other._narrowWideRatio == _narrowWideRatio &&
                other._sizeMode == _sizeMode &&
                other._barHeight == _barHeight &&
                other._supplementSpacing == _supplementSpacing;
        }

        /// <summary>
        /// Gets a clone of the BarcodeSizeOptions.
        /// </summary>
        /// <returns>Clone of the BarcodeSizeOptions</returns>
        public override object Clone()
        {
            // A fresh instance starts at the field defaults, and AssignFrom then overwrites all
            // five values.
            var result = new BarcodeSizeOptions();
            result.AssignFrom(this);
            return result;
        }

        /// <summary>
        /// Assigns from the specified instance of BarcodeSizeOptions.
        /// </summary>
        /// <param name="source">The source BarcodeSizeOptions. Other sources are ignored.</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            // A source of another options type, or null, leaves this instance unchanged and raises
            // no error.
            var other = source as BarcodeSizeOptions;
            if (other == null)
                return;
            // Fields are copied without the setter checks or notifications, so out-of-range values
            // in the source pass through as they are.
            _moduleSize = other._moduleSize;
            _narrowWideRatio = other._narrowWideRatio;
            _sizeMode = other._sizeMode;
            _barHeight = other._barHeight;
            _supplementSpacing = other._supplementSpacing;
        }

        /// <summary>
        ///  Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Each value is truncated to int before the XOR. For example, a ratio of 2.5 and a
            // ratio of 2 both add 2, so options that are equal by Equals always get the same hash,
            // while options that differ only in fractions can collide.
            return (int)_moduleSize ^ (int)_narrowWideRatio ^ (int)_sizeMode ^ (int)_barHeight ^ (int)_supplementSpacing;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return "(" + this.GetType().Name + ")";
        }

        /// <summary>
        /// Sets or gets the module size.
        /// </summary>
        [DefaultValue(c_DefModuleSize)]
        public double ModuleSize
        {
            get { return _moduleSize; }
            set
            {
                // Zero is allowed, and it is also the default module size. Only negative values
                // throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", Strings.BarCodeNarrowBarWidthOutOfRange);
                }
                // Setting the value it already holds returns early, so listeners hear only real
                // changes.
                if (_moduleSize == value)
                    return;
                _moduleSize = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Sets or gets the narrow-to-wide ratio of the barcode.
        /// </summary>
        [DefaultValue(c_DefNarrowWideRatio)]
        public double NarrowWideRatio
        {
            get { return _narrowWideRatio; }
            set
            {
                // Zero is accepted as an exception to the range. Otherwise the ratio must lie from
                // 2 to 3 inclusive; for example, 2.5 passes, while 1 and 3.5 throw.
                if (value != 0d && (value < 2 || value > 3))
                {
                    throw new ArgumentOutOfRangeException("value", Strings.BarCodeNarrowWideRatioOutOfRange);
                }
                if (_narrowWideRatio == value)
                    return;
                _narrowWideRatio = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Sets or gets the size mode of the barcode.
        /// </summary>
        /// <remarks>Determines whether to make the symbol as compact as possible
        /// using available data types or to create the smallest symbol possible with a given number of data bits.</remarks>
        [DefaultValue(c_DefSizeMode)]
        public BarcodeSizeMode SizeMode
        {
            get { return _sizeMode; }
            set
            {
                // The size mode has no range check, and only a real change is reported.
                if (_sizeMode == value)
                    return;
                _sizeMode = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Sets or gets the height of a barcode.
        /// </summary>
        [DefaultValue(c_DefBarHeight)]
        public double BarHeight
        {
            get
            {
                return _barHeight;
            }
            set
            {
                // The bar height must be strictly positive, so 0 throws as well as negative
                // values.
                if (value <= 0d)
                {
                    throw new ArgumentOutOfRangeException("value", Strings.BarCodeBarHeightOutOfRange);
                }
                if (_barHeight == value)
                    return;
                _barHeight = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Sets or gets the spacing between the barcode and the supplement barcode.
        /// </summary>
        [DefaultValue(c_DefSupplementSpacing)]
        public double SupplementSpacing
        {
            get
            {
                return _supplementSpacing;
            }
            set
            {
                if (value <= 0d)
                {
                    throw new ArgumentOutOfRangeException("value", Strings.BarCodeSupplementSpacingOutOfRange);
                }
                // Setting the value it already holds returns early, so no notification is raised.
                if (_supplementSpacing == value)
                    return;
                _supplementSpacing = value;
                NotifyChangeValue();
            }
        }
    }
}
