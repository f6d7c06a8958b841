using System;
using C1.Win.Localization;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Defines various optional settings for the barcode to be generated, usually related to barcodes sizing.
	/// All properties of this type are automatically initialized with the format-specific default values 
	/// which depend on the active barcode type.
	/// </summary>
	public class BarcodeSizeOptions : C1.BarCode.BarCodeOptionsBase
	{
		internal const double c_DefNarrowBarWidth = 15;
		internal const double c_DefMatrixModuleSize = 75;
		internal const double c_DefRssStackedModuleSize = 60;
		internal const double c_DefCompositeModuleSize = 45;
		internal const double c_DefCode49ModuleSize = 45;
		internal const double c_DefPDFModuleSize = 30;
		internal const double c_DefNarrowWideRatio = 2;
		internal const BarcodeSizeMode c_DefSizeMode = BarcodeSizeMode.Normal;
		/// <summary>
		/// Sizes are in twips (1440 per inch), so this 720 default is half an inch of bar height.
		/// </summary>
		internal const double c_DefBarHeight = 720.0;
		/// <summary>
		/// 150 twips is about 0.1 inch of gap before the supplement barcode.
		/// </summary>
		internal const double c_DefSupplementSpacing = 150.0;

		/// <summary>
		/// Initializes a new instance of the BarcodeSizeOptions class.
		/// </summary>
		public BarcodeSizeOptions()
		{
		}

		private double _moduleSize;
		private double _narrowWideRatio = c_DefNarrowWideRatio;
		private BarcodeSizeMode _sizeMode;
		private double _barHeight = c_DefBarHeight;
		private double _supplementSpacing = c_DefSupplementSpacing;

		/// <summary>
		/// _moduleSize has no initializer and starts at 0, which matches this default. If this
		/// constant changes, the field needs a matching initializer.
		/// </summary>
		internal const double c_DefModuleSize = 0;

		internal bool ShouldSerialize()
		{
			// These comparisons must use the same defaults as Reset and the DefaultValue
			// attributes. Otherwise a freshly reset object would still report that it needs
			// saving.
			return _moduleSize != c_DefModuleSize
				|| _narrowWideRatio != c_DefNarrowWideRatio
				|| _sizeMode != c_DefSizeMode
				|| _barHeight != c_DefBarHeight
				|| _supplementSpacing != c_DefSupplementSpacing;
		}

		internal void Reset()
		{
			_narrowWideRatio = c_DefNarrowWideRatio;
			_moduleSize = c_DefModuleSize;
			_sizeMode = c_DefSizeMode;
			_barHeight = c_DefBarHeight;
			_supplementSpacing = c_DefSupplementSpacing;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			BarcodeSizeOptions sizeOptions = obj as BarcodeSizeOptions;
			if (sizeOptions == null)
				return false;

			return _moduleSize == sizeOptions._moduleSize
				&& _narrowWideRatio == sizeOptions._narrowWideRatio
				&& _sizeMode == sizeOptions._sizeMode
				&& _barHeight == sizeOptions._barHeight
				&& _supplementSpacing == sizeOptions._supplementSpacing;
		}

		/// <summary>
		/// Creates a clone of the current object.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			BarcodeSizeOptions sizeOptions = new BarcodeSizeOptions();
			// Clone relies on AssignFrom, so any new field must also be added there, as well as to
			// Equals, ShouldSerialize and Reset.
			sizeOptions.AssignFrom(this);
			return sizeOptions;
		}

		/// <summary>
		/// Copies the properties from the specified options to the current object.
		/// </summary>
		/// <param name="source">The source object to copy properties from.</param>
		public override void AssignFrom(C1.BarCode.BarCodeOptionsBase source)
		{
			// Fields are copied directly, bypassing setter validation and NotifyChangeValue. A
			// source of another type is silently ignored and leaves this object unchanged.
			BarcodeSizeOptions sizeOptions = source as BarcodeSizeOptions;
			if (sizeOptions == null)
				return;
			_moduleSize = sizeOptions._moduleSize;
			_narrowWideRatio = sizeOptions._narrowWideRatio;
			_sizeMode = sizeOptions._sizeMode;
			_barHeight = sizeOptions._barHeight;
			_supplementSpacing = sizeOptions._supplementSpacing;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. GetHashCode is suitable for use in hashing algorithms
		/// and data structures like a hash table.
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			// Each double is truncated to int before XOR, so ratios 2.4 and 2.9 hash the same.
			// Equal objects still get equal hashes because Equals compares the same five fields.
			return (int)_moduleSize ^ (int)_narrowWideRatio ^ (int)_sizeMode ^ (int)_barHeight ^ (int)_supplementSpacing;
		}

		/// <summary>
		/// Converts this instance to string.
		/// </summary>
		/// <returns>string value of this instance.</returns>
		public override string ToString()
		{
			// This returns only the type name, for example "(BarcodeSizeOptions)", and includes no
			// property values.
			return "(" + this.GetType().Name + ")";
		}

		/// <summary>
		/// Specifies the barcode module size in twips.
		/// </summary>
		[System.ComponentModel.DefaultValue(BarcodeSizeOptions.c_DefModuleSize)]
		[C1Description(typeof(AttrStrings), "BarcodeSizeOptions.ModuleSize", "Specifies the barcode module size in twips.")]
		public double ModuleSize
		{
			get
			{
				return _moduleSize;
			}
			set
			{
				// Zero is allowed here because it is the default module size. Only negative values
				// are rejected.
				if (value < 0)
					throw new ArgumentOutOfRangeException("value", Strings.BarCodeNarrowBarWidthOutOfRange);
				// This check means NotifyChangeValue fires only when the value actually changes.
				// The same pattern is used in every setter.
				if (_moduleSize == value)
					return;
				_moduleSize = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Specifies the ratio between narrow and wide bars. 
		/// </summary>
		[System.ComponentModel.DefaultValue(BarcodeSizeOptions.c_DefNarrowWideRatio)]
		[C1Description(typeof(AttrStrings), "BarcodeSizeOptions.NarrowWideRatio", "Specifies the ratio between narrow and wide bars.")]
		public double NarrowWideRatio
		{
			get
			{
				return _narrowWideRatio;
			}
			set
			{
				// Zero is accepted even though it falls outside 2..3, so NarrowWideRatio can be
				// set to 0. Any other value must lie in 2..3 inclusive: 2.5 is accepted and 1.5
				// throws.
				if (value != 0.0 && (value < 2.0 || value > 3.0))
					throw new ArgumentOutOfRangeException("value", Strings.BarCodeNarrowWideRatioOutOfRange);
				if (_narrowWideRatio == value)
					return;
				_narrowWideRatio = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Specifies the barcode sizing mode.
		/// </summary>
		[System.ComponentModel.DefaultValue(BarcodeSizeOptions.c_DefSizeMode)]
		[C1Description(typeof(AttrStrings), "BarcodeSizeOptions.Scale", "Specifies the barcode sizing mode.")]
		public BarcodeSizeMode SizeMode
		{
			get
			{
				return _sizeMode;
			}
			set
			{
				if (_sizeMode == value)
					return;
				_sizeMode = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// Specifies the bar height in twips.
		/// </summary>
		[System.ComponentModel.DefaultValue(BarcodeSizeOptions.c_DefBarHeight)]
		[C1Description(typeof(AttrStrings), "BarcodeSizeOptions.BarHeight", "Specifies the bar height in twips.")]
		public double BarHeight
		{
			get
			{
				return _barHeight;
			}
			set
			{
				// Unlike ModuleSize, zero is rejected here, so BarHeight is always positive.
				if (value <= 0)
					throw new ArgumentOutOfRangeException("value", Strings.BarCodeBarHeightOutOfRange);
				if (_barHeight == value)
					return;
				_barHeight = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Specifies the spacing between the main and the supplement bacodes in twips. 
		/// </summary>
		[System.ComponentModel.DefaultValue(BarcodeSizeOptions.c_DefSupplementSpacing)]
		[C1Description(typeof(AttrStrings), "BarcodeSizeOptions.SupplementSpacing", "Specifies the spacing between the main and the supplement bacodes in twips.")]
		public double SupplementSpacing
		{
			get
			{
				return _supplementSpacing;
			}
			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("value", Strings.BarCodeSupplementSpacingOutOfRange);
				if (_supplementSpacing == value)
					return;
				_supplementSpacing = value;
				NotifyChangeValue();
			}
		}
	}
}
