/*
 * Wraps each barcode symbology in an object that keeps the value, the check-digit flag, the
 * module-size settings and an options object, and builds a matching InnerBarCodeBase encoder on
 * demand. The setters, Init and any change reported by an attached options object mark the
 * instance dirty instead of touching the encoder. Options report changes through SetNotify and the
 * INotify.ChangeValue callback. The next CaptionLabel, HasFnc1Support, CalculateSize or Render
 * call runs InitBarCode. InitBarCode discards the old encoder, gets a new one from the subclass's
 * OnCreateBarCode, then feeds it the shared settings and converts the value. Subclasses differ
 * only in which inner type they create and which option fields they copy into it.
 */
using System;
using System.Text;
using C1.Xaml.BarCode;
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
	#region Base class for barcodes

	abstract class BarCodeBase : IBarCode, INotify
	{
		#region C1.Xaml.BarCodeBase

		/// <summary>
		/// Starts empty, so converting before Init is called reaches the base OnConvertCode with an
		/// empty symbol, which throws NotHaveValue.
		/// </summary>
		private string m_Value = string.Empty;
		private bool m_CheckDigit = true;
		/// <summary>
		/// Set by every change notification and cleared only by InitBarCode; while true, the cached
		/// m_BarCode is replaced on its next use.
		/// </summary>
		private bool m_IsDirty;
		/// <summary>
		/// Encoder built by OnCreateBarCode; null until the first member that needs it runs
		/// InitBarCode.
		/// </summary>
		private InnerBarCodeBase m_BarCode;
		private bool m_IsAutoModuleSize = true;

		#region InternalProperty

		/// <summary>
		/// Assigned by the subclass constructors that create options. JapanesePostal, RSS14,
		/// RSS14Truncated, RSS14Stacked, RSS14StackedOmnidirectional, RSSExpanded and RSSLimited
		/// never assign it, so Options returns null for them.
		/// </summary>
		protected BarCodeOptionsBase m_Options;

		public string CaptionLabel
		{
			get
			{
				// Rebuilds the encoder first if anything changed, so the label reflects the latest
				// value.
				this.InitBarCode();
				return this.m_BarCode.Label;
			}
		}

		public bool HasFnc1Support
		{
			get
			{
				this.InitBarCode();
				return this.m_BarCode.HasFnc1Support;
			}
		}

		public BarCodeOptionsBase Options
		{
			get { return m_Options; }
		}
		#endregion

		#region DependencyProperty

		private GS1CompositeType m_GS1CompositeType;

		public GS1CompositeType GS1CompositeType
		{
			get { return m_GS1CompositeType; }
			set
			{
				if (this.m_GS1CompositeType != value)
				{
					this.m_GS1CompositeType = value;
					NotifyChangeValue(this);
				}
			}
		}

		public bool IsAutoModuleSize
		{
			get { return m_IsAutoModuleSize; }
			set
			{
				if (this.m_IsAutoModuleSize != value)
				{
					this.m_IsAutoModuleSize = value;
					NotifyChangeValue(this);
				}
			}
		}

		private double m_FixedModuleSize;

		public double FixedModuleSize
		{
			get { return m_FixedModuleSize; }
			set
			{
				// Any difference at all counts as a change, since double.Epsilon is the smallest
				// positive double; an equal value skips the dirty mark.
				if (System.Math.Abs(m_FixedModuleSize - value) >= double.Epsilon)
				{
					m_FixedModuleSize = value;
					this.NotifyChangeValue(this);
				}
			}
		}
		#endregion

		#region Method

		/// <summary>
		/// Must return a fresh encoder configured from this instance's options and, where used,
		/// GS1CompositeType. The encoder's Encoding has to be set here, because InitBarCode assigns
		/// Value afterwards and the Value setter encodes with the Encoding in place at that moment.
		/// </summary>
		abstract protected InnerBarCodeBase OnCreateBarCode();

		public void Init(string value, bool checkDigit)
		{
			// Marks dirty only when the value or the check-digit flag actually differs, so
			// repeating the same call keeps the converted encoder.
			if (m_Value != value || m_CheckDigit != checkDigit)
			{
				m_Value = value;
				this.m_CheckDigit = checkDigit;
				NotifyChangeValue(this);
			}
		}

		public void Render(IDrawingDevice dc, Color fillColor, Point location)
		{
			// The inner Render copies m_RealSize, which only the inner CalculateSize sets.
			// CalculateSize therefore has to run after the last change and before drawing, because
			// a rebuild in between yields an encoder whose sizes are still zero.
			this.InitBarCode();

			this.m_BarCode.Render(dc, fillColor, new Point(location.X, location.Y));
		}
		#endregion //Method

		#endregion

		#region BarCode

		/// <summary>
		/// Returns the encoder's natural size unless it matches the requested size within 0.005 on
		/// both axes; in that case the requested size is returned unchanged. For example, desired
		/// 120×40 with computed 120.003×40 returns 120×40, while computed 118×40 returns 118×40.
		/// </summary>
		public Size CalculateSize(Size desiredSize)
		{
			InitBarCode();
			// An empty desired size becomes a 0×0 clip size for the encoder.
			m_BarCode.ClipSize = desiredSize.IsEmpty ? new Size(0, 0) : desiredSize;
			Size result = m_BarCode.CalculateSize();

			// A zero computed width is replaced by the desired width before the comparison, so
			// only the height can then differ on that axis.
			if (result.Width == 0)
				result.Width = desiredSize.Width;

			if (desiredSize.IsEmpty
				|| Math.Abs(desiredSize.Width - result.Width) > 0.005
				|| Math.Abs(desiredSize.Height - result.Height) > 0.005)
			{
				return result;
			}

			return desiredSize;
		}

		void INotify.ChangeValue(object sender)
		{
			// Callback used by the attached options object; it only marks this instance dirty.
			NotifyChangeValue(this);
		}

		private void NotifyChangeValue(object sender)
		{
			this.m_IsDirty = true;
		}

		void InitBarCode()
		{
			// Keeps the cached encoder while nothing has changed. Otherwise it creates a new one
			// and replays all shared state onto it, since nothing is carried over from the old
			// encoder.
			if (this.m_BarCode != null && !this.m_IsDirty)
				return;

			this.m_IsDirty = false;
			this.m_BarCode = this.OnCreateBarCode();
			this.m_BarCode.IsAutoModuleSize = this.IsAutoModuleSize;
			this.m_BarCode.FixedMoudleSize = this.FixedModuleSize;

			// Value is assigned after OnCreateBarCode set the Encoding, because the Value setter
			// turns the string into bytes at assignment.
			this.m_BarCode.Value = m_Value;
			this.m_BarCode.CheckDigit = m_CheckDigit;

			// Converts right away, so a BarCodeException for a bad value comes from whichever
			// member triggered the rebuild.
			this.m_BarCode.ConvertCode();
		}
		#endregion

	}
	#endregion

    #region Code49

    class Code49 : BarCodeBase
    {
        public Code49()
        {
            Code49Options options = new Code49Options();
            // Links the options to this instance so later option changes mark it dirty; every
            // constructor below that creates options does the same.
            options.SetNotify(this);
            this.m_Options = options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            InnerCode49 barCode = new InnerCode49();

            Code49Options option = (Code49Options)(this.Options);
            barCode.Grouping = option.Grouping;
            barCode.GroupNo = option.Group;
            // Code49 always encodes its value as US-ASCII, whatever the options say.
            barCode.Encoding = Encoding.GetEncoding("US-ASCII");

            return barCode;
        }
    }
    #endregion //Code49

    #region JapanesePostal
    class JapanesePostal : BarCodeBase
    {
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            return new InnerYubin()
            {
                Encoding = Encoding.GetEncoding("US-ASCII"),
            };
        }
    }
    #endregion //JapanesePostal

    #region PDF417
    class PDF417 : BarCodeBase
    {

        public PDF417()
        {
            PDF417Options options = new PDF417Options();
            options.SetNotify(this);
            this.m_Options = options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            InnerPDF417 barCode = new InnerPDF417();

            PDF417Options option = (PDF417Options)(this.Options);

            barCode.ErrorLevel = option.ErrorLevel;
            barCode.Col = option.Column;
            barCode.Row = option.Row;

            barCode.Type = option.Type;
            barCode.Encoding = option.Encoding;

            return barCode;
        }
    }
    #endregion //PDF417

    #region QRCode
    class QRCode : BarCodeBase
    {
        public QRCode()
        {
            QRCodeOptions options = new QRCodeOptions();
            options.SetNotify(this);
            this.m_Options = options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            QRCodeOptions option = (QRCodeOptions)(this.Options);
            InnerQRCode barCode;

            // Model1 selects the Model 1 encoder; every other model value falls through to the
            // Model 2 encoder.
            if (option.Model == QRCodeModel.Model1)
                barCode = new InnerQRCodeMode1();
            else
                barCode = new InnerQRCodeMode2();

            barCode.ErrorLevel = option.ErrorLevel;
            barCode.Version = option.Version;
            barCode.Mask = option.Mask;
            barCode.Connection = option.Connection;
            barCode.ConnectionNo = option.ConnectionNumber;
            barCode.Encoding = option.Encoding;

            return barCode;
        }
    }
    #endregion //QRCode

    #region MicroQRCode
    class MicroQRCode : BarCodeBase
    {
        public MicroQRCode()
        {
            MicroQRCodeOptions options = new MicroQRCodeOptions();
            options.SetNotify(this);
            this.m_Options = options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            MicroQRCodeOptions option = (MicroQRCodeOptions)(this.Options);

            // This encoder receives a code page number rather than an Encoding object.
            return new MicroQrCode
            {
                ErrorLevel = option.ErrorLevel,
                Version = option.Version,
                Mask = option.Mask,
                EncodingCodePage = option.EncodingCodePage
            };
        }
    }
    #endregion //MicroQRCode

    #region BarCodeMaxiCode
    class MaxiCode : BarCodeBase
    {
        public MaxiCode()
        {
            MaxiCodeOptions options = new MaxiCodeOptions();
            options.SetNotify(this);
            this.m_Options = options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            MaxiCodeOptions option = (MaxiCodeOptions)(this.Options);
            return new InnerMaxiCode()
            {
                Mode = option.Mode,
            };
        }
    }
    #endregion //BarCodeMaxiCode

    #region EAN128Fnc1
    class EAN128FNC1 : BarCodeBase
    {
        public EAN128FNC1()
        {
            Ean128Fnc1Options options = new Ean128Fnc1Options();
            options.SetNotify(this);
            this.m_Options = options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            Ean128Fnc1Options option = (Ean128Fnc1Options)(this.Options);
            InnerEAN128FNC1 barCode = new InnerEAN128FNC1();

            // The options' DPI and module size are used only when both are nonzero, for example
            // Dpi 300 with ModuleSize 250. If either is 0, the encoder gets 96 DPI, module size -1
            // and no bar adjustment; -1 makes ConvertModuleSize leave the module size alone.
            if (option.Dpi != 0 && option.ModuleSize != 0)
            {
                barCode.DpiX = barCode.DpiY = option.Dpi;
                barCode.InnerModuleSize = option.ModuleSize;
                barCode.BarAdjustX = option.BarAdjust;
            }
            else
            {
                barCode.DpiX = barCode.DpiY = 96;
                barCode.InnerModuleSize = -1;
                barCode.BarAdjustX = 0;
            }
            barCode.MinHeight = -1;
            barCode.Encoding = Encoding.GetEncoding("US-ASCII");

            return barCode;
        }
    }
    #endregion //EAN128Fnc1

    #region RSS14
    class RSS14 : BarCodeBase
    {
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            // The RSS encoders receive this instance's GS1CompositeType; any value other than None
            // makes the base OnConvertCode set Linkage.
            return new InnerRSS14()
            {
                GS1CompositeType = this.GS1CompositeType,
                Encoding = Encoding.GetEncoding("US-ASCII"),
            };
        }
    }

	class RSS14Truncated : BarCodeBase
	{
		protected override InnerBarCodeBase OnCreateBarCode()
		{
			return new InnerRSS14Truncated()
			{
				GS1CompositeType = this.GS1CompositeType,
				Encoding = Encoding.GetEncoding("US-ASCII"),
			};
		}
	}

	class RSS14Stacked : BarCodeBase
	{
		protected override InnerBarCodeBase OnCreateBarCode()
		{
			return new InnerRSS14Stacked()
			{
				GS1CompositeType = this.GS1CompositeType,
				Encoding = Encoding.GetEncoding("US-ASCII"),
			};
		}
	}

	class RSS14StackedOmnidirectional : BarCodeBase
	{
		protected override InnerBarCodeBase OnCreateBarCode()
		{
			return new InnerRSS14StackedOmnidirectional()
			{
				GS1CompositeType = this.GS1CompositeType,
				Encoding = Encoding.GetEncoding("US-ASCII"),
			};
		}

		internal class RSSExpanded : BarCodeBase
		{
			protected override InnerBarCodeBase OnCreateBarCode()
			{
				return new InnerRSSExpanded
				{
					GS1CompositeType = this.GS1CompositeType,
					Encoding = Encoding.GetEncoding("US-ASCII"),
				};
			}
		}

		internal class RSSExpandedStacked : BarCodeBase
		{
			public RSSExpandedStacked()
			{
				RssExpandedStackedOptions options = new RssExpandedStackedOptions();
				options.SetNotify(this);
				this.m_Options = options;
			}
			protected override InnerBarCodeBase OnCreateBarCode()
			{
				RssExpandedStackedOptions option = (RssExpandedStackedOptions)(this.Options);
				// Unlike the other RSS types, this one has options, which supply the row count;
				// MinHeight is fixed at 1.
				return new InnerRSSExpandedStacked()
				{
					GS1CompositeType = this.GS1CompositeType,
					MinHeight = 1,
					Encoding = Encoding.GetEncoding("US-ASCII"),
					RowCount = option.RowCount,
				};
			}
		}

		internal class RSSLimited : BarCodeBase
		{
			protected override InnerBarCodeBase OnCreateBarCode()
			{
				return new InnerRSSLimited
				{
					GS1CompositeType = this.GS1CompositeType,
					Encoding = Encoding.GetEncoding("US-ASCII"),
				};
			}
		}
	#endregion //RSS14

	#region DataMatrix
		internal class DataMatrix : BarCodeBase
		{
			public DataMatrix()
			{
				DataMatrixOptions options = new DataMatrixOptions();
				options.SetNotify(this);
				this.m_Options = options;
			}

			protected override InnerBarCodeBase OnCreateBarCode()
			{
				DataMatrixOptions option = (DataMatrixOptions)(this.Options);
				InnerDataMatrix barCode;

				// ECC200 picks the ECC200 encoder and any other mode picks the ECC000-140 encoder.
				// Both symbol-size settings are copied either way, along with EccMode itself.
				if (option.EccMode == DataMatrixEccMode.ECC200)
				{
					barCode = new InnerDataMatrix200();
				}
				else
				{
					barCode = new InnerDataMatrix140();
				}

				barCode.Ecc200SymbolSize = option.Ecc200SymbolSize;
				barCode.Ecc000_140SymbolSize = option.Ecc000_140SymbolSize;
				barCode.Ecc200EncodingMode = option.Ecc200EncodingMode;
				barCode.EccMode = option.EccMode;
				barCode.FileIdentifier = option.FileIdentifier;
				barCode.StructuredAppend = option.StructuredAppend;
				barCode.StructureNumber = option.StructureNumber;
				barCode.Encoding = option.Encoding;

				return barCode;
			}
		}
	#endregion //DataMatrix

	#region MicroPDF417
		internal class MicroPDF417 : BarCodeBase
		{
			public MicroPDF417()
			{
				MicroPDF417Options options = new MicroPDF417Options();
				options.SetNotify(this);
				this.m_Options = options;
			}

			protected override InnerBarCodeBase OnCreateBarCode()
			{
				InnerMicroPDF417 barCode = new InnerMicroPDF417();

				MicroPDF417Options option = (MicroPDF417Options)(this.Options);

				barCode.CompactionMode = option.CompactionMode;
				barCode.FileID = option.FileID;
				barCode.SegmentCount = option.SegmentCount;
				barCode.SegmentIndex = option.SegmentIndex;
				barCode.SymbolVersion = option.Version;
				barCode.Encoding = option.Encoding;

				return barCode;
			}
		}
	#endregion //MicroPDF417

	#region GS1 Composite
		internal class CCA : BarCodeBase
		{
			private readonly int _column;
			public CCA(int column)
			{
				// The column count is fixed at construction and handed to a new encoder on every
				// rebuild.
				this._column = column;
				GS1CompositeOptions o = new GS1CompositeOptions();
				o.SetNotify(this);
				this.m_Options = o;
			}


			protected override InnerBarCodeBase OnCreateBarCode()
			{
				return new InnerCCA(this._column)
				{
					Encoding = Encoding.GetEncoding("US-ASCII"),
				};
			}
		}

		internal class CCB : BarCodeBase
		{
			private readonly int _column;
			public CCB(int column)
			{
				this._column = column;
				GS1CompositeOptions o = new GS1CompositeOptions();
				o.SetNotify(this);
				this.m_Options = o;
			}

			protected override InnerBarCodeBase OnCreateBarCode()
			{
				return new InnerCCB(this._column)
				{
					Encoding = Encoding.GetEncoding("US-ASCII"),
				};
			}
		}
	#endregion //GS1 Composite
	}
}
