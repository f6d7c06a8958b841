using System;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.Win.Localization;
using C1.FenleVel.Serialization;
using C1.BarCode;

namespace C1.FenleVel
{
	/// <summary>
	/// A barcode size options class.
	/// </summary>
	[C1ClassSerialization(true)]
	public class BarcodeSizeOptions : BarCodeOptionsBase
	{
		/// <summary>
		/// Values are in twips. Of these defaults, only the ones named in the property attributes
		/// apply to this class; ModuleSize defaults to 0.
		/// </summary>
		internal const double c_DefNarrowBarWidth = 15;
		internal const double c_DefMatrixModuleSize = 75;
		internal const double c_DefRssStackedModuleSize = 60;
		internal const double c_DefCompositeModuleSize = 45;
		internal const double c_DefCode49ModuleSize = 45;
		internal const double c_DefPDFModuleSize = 30;
		internal const double c_DefNarrowWideRatio = 2;
		internal const BarcodeSizeMode c_DefSizeMode = BarcodeSizeMode.Normal;
		internal const double c_DefBarHeight = 720;
		internal const double c_DefSupplementSpacing = 150;
		internal const double c_DefModuleSize = 0;

		private const string c_BarHeightPropertyName = "BarHeight";
		private const string c_ModuleSizePropertyName = "ModuleSize";
		private const string c_NarrowWideRatioPropertyName = "NarrowWideRatio";
		private const string c_SizeModePropertyName = "SizeMode";
		private const string c_SupplementSpacingPropertyName = "SupplementSpacing";

		[XmlAttribute("ModuleSize")]
		[DefaultValue(c_DefModuleSize)]
		private double _moduleSize;

		[XmlAttribute("SizeMode")]
		[DefaultValue(c_DefSizeMode)]
		private BarcodeSizeMode _sizeMode;

		[XmlAttribute("NarrowWideRatio")]
		[DefaultValue(c_DefNarrowWideRatio)]
		private double _narrowWideRatio = c_DefNarrowWideRatio;

		[XmlAttribute("BarHeight")]
		[DefaultValue(c_DefBarHeight)]
		private double _barHeight = c_DefBarHeight;

		[XmlAttribute("SupplementSpacing")]
		[DefaultValue(c_DefSupplementSpacing)]
		private double _supplementSpacing = c_DefSupplementSpacing;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarcodeSizeOptions"/> class.
		/// </summary>
		public BarcodeSizeOptions()
		{
		}

		#region Serialization

		internal bool ShouldSerialize()
		{
			// This must list the same five fields with the same defaults as Reset. Otherwise a
			// reset instance could still report itself as needing serialization.
			return _moduleSize != c_DefModuleSize
				|| _narrowWideRatio != c_DefNarrowWideRatio
				|| _sizeMode != c_DefSizeMode
				|| _barHeight != c_DefBarHeight
				|| _supplementSpacing != c_DefSupplementSpacing;
		}

		internal void Reset()
		{
			// Fields are written directly, so no change notification is raised and the range
			// checks in the setters are skipped.
			_narrowWideRatio = c_DefNarrowWideRatio;
			_moduleSize = c_DefModuleSize;
			_sizeMode = c_DefSizeMode;
			_barHeight = c_DefBarHeight;
			_supplementSpacing = c_DefSupplementSpacing;
		}
		#endregion

		#region InternalUse
		/// <summary>
		/// Determines whether the specific <see cref="BarcodeSizeOptions"/> object
		/// is equal to the current <see cref="T:object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="T:object"/> to compare with the current
		/// <see cref="BarcodeSizeOptions"/> object.</param>
		/// <returns>True if the specified <see cref="BarcodeSizeOptions"/> object is equal to the current
		/// <see cref="T:object"/>, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			// Anything that is not a BarcodeSizeOptions, including null, is unequal. A subclass
			// instance with the same fields compares equal.
			BarcodeSizeOptions opts = obj as BarcodeSizeOptions;
			if (opts == null)
			{
				return false;
			}

			// Doubles are compared exactly, so values that differ only by rounding count as
			// unequal. Any field added here must also be added to GetHashCode, AssignFrom and
			// Reset.
			return _moduleSize == opts._moduleSize
				&& _narrowWideRatio == opts._narrowWideRatio
				&& _sizeMode == opts._sizeMode
				&& _barHeight == opts._barHeight
				&& _supplementSpacing == opts._supplementSpacing;
		}

		/// <summary>
		/// Creates a new <see cref="BarcodeSizeOptions"/> object that is a copy of
		/// the current instance.
		/// </summary>
		/// <returns>A new <see cref="BarcodeSizeOptions"/> that is a copy of this
		/// instance.</returns>
		public override object Clone()
		{
			// The copy starts from the field defaults, and AssignFrom then overwrites all five
			// fields. The clone carries no state beyond those fields.
			BarcodeSizeOptions opts = new BarcodeSizeOptions();
			opts.AssignFrom(this);
			return opts;
		}

		/// <summary>
		/// Initializes a <see cref="BarcodeSizeOptions"/> instance with the values
		/// of an existing <see cref="BarcodeSizeOptions"/> instance.
		/// </summary>
		/// <param name="source">A <see cref="BarcodeSizeOptions"/> from which to
		/// copy the state of the barcode size options.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			// A null source or one of another options type is ignored, so the current values stay
			// and no exception is thrown.
			BarcodeSizeOptions opts = source as BarcodeSizeOptions;
			if (opts == null)
			{
				return;
			}

			// Fields are copied directly, so no change notification is raised for the copied
			// values.
			_moduleSize = opts._moduleSize;
			_narrowWideRatio = opts._narrowWideRatio;
			_sizeMode = opts._sizeMode;
			_barHeight = opts._barHeight;
			_supplementSpacing = opts._supplementSpacing;
		}

		/// <summary>
		/// Gets a hash code for the current <see cref="BarcodeSizeOptions"/>.
		/// </summary>
		/// <returns>A hash code for the current <see cref="BarcodeSizeOptions"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Each value is truncated to int before the XOR, so equal instances always hash alike,
			// while values that differ only in their fraction (45.2 and 45.7) share a hash. Equal
			// fields cancel under XOR: a ratio of 2 and a mode cast to 2 add nothing.
			return ((int)_moduleSize)
				^ ((int)_narrowWideRatio)
				^ ((int)_sizeMode)
				^ ((int)_barHeight)
				^ ((int)_supplementSpacing);
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets or sets the barcode module size in twips.
		/// </summary>
		[DefaultValue(c_DefModuleSize)]
		[C1Description(typeof(BarCodeStrings), "BarcodeSizeOptions.ModuleSize", "Specifies the barcode module size in twips.")]
		[NotifyParentProperty(true)]
		public double ModuleSize
		{
			get
			{
				return _moduleSize;
			}
			set
			{
				// Zero is allowed and is also the default, so a module size of 0 is a stored,
				// serializable value. Only negatives throw.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value", BarCodeStrings.NarrowBarWidthOutOfRange);
				}

				// Assigning the current value returns before NotifyChangeValue, so listeners hear
				// only real changes. The same guard sits in every setter.
				if (_moduleSize == value)
				{
					return;
				}

				_moduleSize = value;
				base.NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the narrow to wide bar ratio.
		/// </summary>
		[DefaultValue(c_DefNarrowWideRatio)]
		[C1Description(typeof(BarCodeStrings), "BarcodeSizeOptions.NarrowWideRatio", "Specifies the ratio between narrow and wide bars.")]
		[NotifyParentProperty(true)]
		public double NarrowWideRatio
		{
			get
			{
				return _narrowWideRatio;
			}
			set
			{
				// Zero is let through on its own, so the accepted values are exactly 0 and the
				// closed range 2 to 3. For example, 2.5 passes, while 1.5 and 3.01 throw.
				if (value != 0 && (value < 2 || value > 3))
				{
					throw new ArgumentOutOfRangeException("value", BarCodeStrings.NarrowWideRatioOutOfRange);
				}
				if (_narrowWideRatio == value)
				{
					return;
				}

				_narrowWideRatio = value;
				base.NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the barcode sizing mode.
		/// </summary>
		[DefaultValue(c_DefSizeMode)]
		[C1Description(typeof(BarCodeStrings), "BarcodeSizeOptions.Scale", "Specifies the barcode sizing mode.")]
		[NotifyParentProperty(true)]
		public BarcodeSizeMode SizeMode
		{
			get
			{
				return _sizeMode;
			}
			set
			{
				if (_sizeMode == value)
				{
					return;
				}

				_sizeMode = value;
				base.NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the bar height in twips.
		/// </summary>
		[DefaultValue(c_DefBarHeight)]
		[C1Description(typeof(BarCodeStrings), "BarcodeSizeOptions.BarHeight", "Specifies the bar height in twips.")]
		[NotifyParentProperty(true)]
		public double BarHeight
		{
			get
			{
				return _barHeight;
			}
			set
			{
				// Unlike ModuleSize, zero is rejected here, so a bar height must be strictly
				// positive.
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", BarCodeStrings.BarHeightOutOfRange);
				}
				if (_barHeight == value)
				{
					return;
				}

				_barHeight = value;
				base.NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the spacing between the main and the supplement barcodes
		/// in twips.
		/// </summary>
		[DefaultValue(c_DefSupplementSpacing)]
		[C1Description(typeof(BarCodeStrings), "BarcodeSizeOptions.SupplementSpacing", "Specifies the spacing between the main and the supplement bacodes in twips.")]
		[NotifyParentProperty(true)]
		public double SupplementSpacing
		{
			get
			{
				return _supplementSpacing;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", BarCodeStrings.SupplementSpacingOutOfRange);
				}
				if (_supplementSpacing == value)
				{
					return;
				}

				_supplementSpacing = value;
				base.NotifyChangeValue();
			}
		}

		/// <summary>
		/// Returns a <see cref="T:string"/> that represents the current
		/// <see cref="BarcodeSizeOptions"/>.
		/// </summary>
		/// <returns>A <see cref="T:string"/> that represents the current
		/// <see cref="BarcodeSizeOptions"/>.</returns>
		public override string ToString()
		{
			StringBuilder strBdr = new StringBuilder();
			// The public getters are compared against the same defaults that ShouldSerialize uses,
			// so only non-default settings appear in the summary.
			if (BarHeight != c_DefBarHeight)
			{
				strBdr.Append(string.Format(", {0}={1}", c_BarHeightPropertyName, BarHeight));
			}
			if (ModuleSize != c_DefModuleSize)
			{
				strBdr.Append(string.Format(", {0}={1}", c_ModuleSizePropertyName, ModuleSize));
			}
			if (NarrowWideRatio != c_DefNarrowWideRatio)
			{
				strBdr.Append(string.Format(", {0}={1}", c_NarrowWideRatioPropertyName, NarrowWideRatio));
			}
			if (SizeMode != c_DefSizeMode)
			{
				strBdr.Append(string.Format(", {0}={1}", c_SizeModePropertyName, SizeMode));
			}
			if (SupplementSpacing != c_DefSupplementSpacing)
			{
				strBdr.Append(string.Format(", {0}={1}", c_SupplementSpacingPropertyName, SupplementSpacing));
			}
			// A length of two or less means nothing was appended, because every entry is at least
			// ", " plus a name, so an all-default instance yields an empty string.
			if (strBdr.Length > 2)
			{
				// The summary is built with a leading ", " before every entry, so the first two
				// characters are dropped here. With BarHeight 500 and SizeMode changed, the result
				// is "BarHeight=500, SizeMode=..." with no leading separator.
				return strBdr.ToString(2, strBdr.Length - 2);
			}
			return string.Empty;
		}

		#endregion
	}
}
