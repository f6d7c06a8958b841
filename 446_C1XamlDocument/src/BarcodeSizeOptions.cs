using System;

using C1.BarCode;

using C1.Xaml.Document.Util;

using BarcodeStrings = C1.BarCode.Strings.BarCode;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Provides size related options for barcode encoding.
	/// </summary>
	/// <remarks>
	/// Not all options are relevant for every barcode type.
	/// </remarks>
	public class BarcodeSizeOptions : BarCodeOptionsBase
	{
		#region fields
		/// <summary>
		/// All sizes below are in twips; for example, 720 twips of bar height is half an inch.
		/// </summary>
		internal const double c_DefNarrowBarWidth = 15.0;
		internal const double c_DefMatrixModuleSize = 75.0;
		internal const double c_DefRssStackedModuleSize = 60.0;
		internal const double c_DefCompositeModuleSize = 45.0;
		internal const double c_DefCode49ModuleSize = 45.0;
		internal const double c_DefPDFModuleSize = 30.0;
		internal const double c_DefNarrowWideRatio = 2.0;
		internal const BarcodeSizeMode c_DefSizeMode = BarcodeSizeMode.Normal;
		internal const double c_DefBarHeight = 720.0;
		internal const double c_DefSupplementSpacing = 150.0;
		/// <summary>
		/// Zero means the module size is derived from NarrowWideRatio and SizeMode rather than
		/// given explicitly.
		/// </summary>
		internal const double c_DefModuleSize = 0.0;

		private double _moduleSize = c_DefModuleSize;
		private double _narrowWideRatio = c_DefNarrowWideRatio;
		private BarcodeSizeMode _sizeMode = C1.BarCode.BarcodeSizeMode.Normal;
		private double _barHeight = BarcodeSizeOptions.c_DefBarHeight;
		private double _supplementSpacing = BarcodeSizeOptions.c_DefSupplementSpacing;
		#endregion fields

		#region object model

		/// <summary>
		/// Initializes a new instance of the <see cref="BarcodeSizeOptions"/> class.
		/// </summary>
		public BarcodeSizeOptions() { }

		#region public
		/// <summary>
		/// Gets or sets the size, in twips, of the module used to create the QR Code, Data Matrix, Micro QR Code, Codabar, UPC-A, UPC-E and PDF417 barcodes.
		/// </summary>
		/// <remarks>
		/// If the property is set to zero (the default), the module size is calculated based on <see cref="NarrowWideRatio"/> and <see cref="SizeMode"/> properties.
		/// </remarks>
		[System.ComponentModel.DefaultValue(c_DefModuleSize)]
		public double ModuleSize
		{
			get { return _moduleSize; }
			set
			{
				// Zero is allowed as the "calculate automatically" value; only negatives are
				// rejected.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value", BarcodeStrings.NarrowBarWidthOutOfRange);
				}
				// Setting an equal value returns early, so NotifyChangeValue fires only on a real
				// change.
				if (_moduleSize == value)
				{
					return;
				}
				_moduleSize = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// Gets or sets the ratio of the width of the narrow bar to the width of the wide bar to be used for the
		/// Code 128, Code 39, Codabar, Data Matrix, Code 2 of 5, Interleaved 2 of 5, Code 11, Code 93
		/// and PDF417 barcodes.
		/// </summary>
		/// <remarks>
		/// If the property is set to zero (the default), the ratio is calculated based on the current <see cref="SizeMode"/>.
		/// </remarks>
		[System.ComponentModel.DefaultValue(c_DefNarrowWideRatio)]
		public double NarrowWideRatio
		{
			get { return _narrowWideRatio; }
			set
			{
				// The allowed values are 0, meaning automatic, or a ratio from 2 to 3 inclusive;
				// for example, 1.5 and 3.5 both throw.
				if ((value != 0) && ((value < 2) || (value > 3)))
				{
					throw new ArgumentOutOfRangeException("value", BarcodeStrings.NarrowWideRatioOutOfRange);
				}
				if (_narrowWideRatio == value)
				{
					return;
				}
				_narrowWideRatio = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// Gets or sets a barcode output size mode that is used to calculate both the <see cref="NarrowWideRatio"/> and <see cref="ModuleSize"/> when the actual
		/// ratio or width are not specified.
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefSizeMode)]
		public BarcodeSizeMode SizeMode
		{
			get { return _sizeMode; }
			set
			{
				if (_sizeMode == value)
				{
					return;
				}
				_sizeMode = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// Gets or sets the height, in twips, of the bars to be used when the barcode is output in graphic format.
		/// </summary>
		/// <remarks>
		/// With the exception of the <see cref="C1.BarCode.BarCodeType.PDF417"/>, <see cref="C1.BarCode.BarCodeType.Code2Of5"/>
		/// <see cref="C1.BarCode.BarCodeType.Code93"/> and <see cref="C1.BarCode.BarCodeType.Code49"/> barcodes, the height of the
		/// barcodes is fixed.
		/// </remarks>
		[System.ComponentModel.DefaultValue(c_DefBarHeight)]
		public double BarHeight
		{
			get { return _barHeight; }
			set
			{
				// Zero and negative heights are rejected, so bar height has no automatic value.
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", BarcodeStrings.BarHeightOutOfRange);
				}
				if (_barHeight == value)
				{
					return;
				}
				_barHeight = value;
				NotifyChangeValue();
			}
		}
		/// <summary>
		/// Gets or sets the spacing between bars in composite barcode symbologies, in twips.
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefSupplementSpacing)]
		public double SupplementSpacing
		{
			get { return _supplementSpacing; }
			set
			{
				// Spacing must be strictly positive; zero is rejected.
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", BarcodeStrings.SupplementSpacingOutOfRange);
				}
				if (_supplementSpacing == value)
				{
					return;
				}
				_supplementSpacing = value;
				NotifyChangeValue();
			}
		}
		#endregion public
		#region internal

		/// <summary>
		/// True when any field differs from its default, so a default instance need not be stored.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return _moduleSize != c_DefModuleSize
				|| _narrowWideRatio != c_DefNarrowWideRatio
				|| _sizeMode != c_DefSizeMode
				|| _barHeight != c_DefBarHeight
				|| _supplementSpacing != c_DefSupplementSpacing;
		}
		/// <summary>
		/// Fields are written directly, so no change notification is raised on reset.
		/// </summary>
		internal void Reset()
		{
			_narrowWideRatio = c_DefNarrowWideRatio;
			_moduleSize = c_DefModuleSize;
			_sizeMode = c_DefSizeMode;
			_barHeight = c_DefBarHeight;
			_supplementSpacing = c_DefSupplementSpacing;
		}
		#endregion internal
		#region protected

		/// <summary>
		/// Gets a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance.</returns>
		public override int
			GetHashCode()
		{
			// Each double is truncated to int before XOR, so values that differ only in fractions
			// hash alike; for example, 2.0 and 2.5 both give 2. This stays consistent with Equals.
			return (int)_moduleSize
				^ (int)_narrowWideRatio
				^ (int)_sizeMode
				^ (int)_barHeight
				^ (int)_supplementSpacing;
		}

		#endregion protected
		#region object overrides

		/// <summary>
		/// Determines whether the given object is equal to this instance.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>True if specified object is equal to this instance</returns>
		public override bool
			Equals(object obj)
		{
			BarcodeSizeOptions other = obj as BarcodeSizeOptions;
			if (other == null)
			{
				return false;
			}
			return _moduleSize == other._moduleSize
				&& _narrowWideRatio == other._narrowWideRatio
				&& _sizeMode == other._sizeMode
				&& _barHeight == other._barHeight
				&& _supplementSpacing == other._supplementSpacing;
		}
		/// <summary>
		/// When implemented by a class, creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override object
			Clone()
		{
			// The copy is filled through AssignFrom, so it bypasses the setter checks and raises
			// no notifications.
			BarcodeSizeOptions result = new BarcodeSizeOptions();
			result.AssignFrom(this);
			return result;
		}
		/// <summary>
		/// When implemented by a class clones all properties from the specified object to the current instance.
		/// </summary>
		/// <param name="source">Object to copy properties from.</param>
		public override void
			AssignFrom(BarCodeOptionsBase source)
		{
			BarcodeSizeOptions srcSO = source as BarcodeSizeOptions;
			// A source of another options type is ignored silently and leaves this instance
			// unchanged.
			if (srcSO == null)
			{
				return;
			}

			// Fields are copied directly without validation or NotifyChangeValue.
			_moduleSize = srcSO._moduleSize;
			_narrowWideRatio = srcSO._narrowWideRatio;
			_sizeMode = srcSO._sizeMode;
			_barHeight = srcSO._barHeight;
			_supplementSpacing = srcSO._supplementSpacing;
		}
		/// <summary>
		/// Returns a String that represents the current BarcodeSizeOptions object.
		/// </summary>
		/// <returns>A String that represents the current BarcodeOptions object.</returns>
		public override string
			ToString()
		{
			return "(" + GetType().Name + ")";
		}
		#endregion object overrides
		#endregion object model
	}
}
