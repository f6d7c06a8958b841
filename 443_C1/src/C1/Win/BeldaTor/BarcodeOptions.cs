/*
 * Holds the settings for drawing one barcode: scalar settings such as checksum, caption layout,
 * direction and supplement number, plus one size-options object and seven per-symbology option
 * objects. Each child object is given this instance through SetNotify, so a change inside a child
 * reaches ChangeValue. Every setter and every child change ends in OnPropertyChanged, which
 * forwards to the single listener stored in Notify. A static table of named writer and reader
 * delegates drives persistence through the IC1Serializable members, and each child is written
 * through a small private wrapper class with its own table. The designer ShouldSerialize/Reset
 * pairs, ShouldSerialize, Reset, AssignFrom and Clone all use the same default constants and the
 * same child instances.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.BeldaTor
{
	#region BarcodeOptions

	public class BarcodeOptions : ICloneable, C1.BarCode.INotify, C1.Win.BeldaTor.Serialization.IC1Serializable
	{
		/// <summary>
		/// Creates each child object and registers this instance as its listener before any
		/// property can be used, so edits made later through SizeOptions, QRCode and the other
		/// child properties bubble up through ChangeValue. No outer listener exists at this point,
		/// so any notification raised here stops in OnPropertyChanged. Notify has to be set
		/// afterwards for changes to reach anyone.
		/// </summary>
		public BarcodeOptions()
		{
			_sizeOptions = new BarcodeSizeOptions();
			// If this link is missing, changes made inside that child never reach Notify. The same
			// call follows each of the other children below.
			_sizeOptions.SetNotify(this);

			_qrCodeOptions = new C1.BarCode.QRCodeOptions();
			_qrCodeOptions.SetNotify(this);
			_code49Options = new C1.BarCode.Code49Options();
			_code49Options.SetNotify(this);
			_pdf417Options = new C1.BarCode.PDF417Options();
			_pdf417Options.SetNotify(this);
			_microPDF417Options = new C1.BarCode.MicroPDF417Options();
			_microPDF417Options.SetNotify(this);
			_gs1CompositeOptions = new C1.BarCode.GS1CompositeOptions();
			_gs1CompositeOptions.SetNotify(this);
			_rssExpandedStackedOptions = new C1.BarCode.RssExpandedStackedOptions();
			_rssExpandedStackedOptions.SetNotify(this);
			_dataMatrixOptions = new C1.BarCode.DataMatrixOptions();
			_dataMatrixOptions.SetNotify(this);
		}

		#region ** fields

		const double c_DefNarrowBarWidth = 15;
		/// <summary>
		/// These defaults are used by the field initializers, Reset, ShouldSerialize, the
		/// DefaultValue attributes and the top-level serialization table. Changing one constant
		/// moves all of those together.
		/// </summary>
		const C1.BarCode.TextAlignment c_DefTextAlign = C1.BarCode.TextAlignment.Center;
		const C1.BarCode.BarCodeDirection c_DefBarcodeDirection = C1.BarCode.BarCodeDirection.LeftToRight;
		const C1.BarCode.BarCodeCaptionPosition c_DefCaptionPosition = C1.BarCode.BarCodeCaptionPosition.Below;
		const bool c_DefCaptionGrouping = true;
		const bool c_DefCheckSumEnabled = true;

		/// <summary>
		/// Besides the property setters, Reset and AssignFrom write these fields directly and
		/// therefore send no change notification for them.
		/// </summary>
		bool _checkSumEnabled = c_DefCheckSumEnabled;
		bool _captionGrouping = c_DefCaptionGrouping;
		C1.BarCode.TextAlignment _textAlign = c_DefTextAlign;
		string _supplementNumber = string.Empty;
		C1.BarCode.BarCodeDirection _barcodeDirection;
		C1.BarCode.BarCodeCaptionPosition _captionPosition = c_DefCaptionPosition;
		/// <summary>
		/// Child option objects. The constructor creates them and every child setter rejects null,
		/// so none is ever null. Each holds this instance as its listener, and a setter moves that
		/// link when a child is replaced.
		/// </summary>
		BarcodeSizeOptions _sizeOptions;
		C1.BarCode.QRCodeOptions _qrCodeOptions;
		C1.BarCode.Code49Options _code49Options;
		C1.BarCode.PDF417Options _pdf417Options;
		C1.BarCode.MicroPDF417Options _microPDF417Options;
		C1.BarCode.GS1CompositeOptions _gs1CompositeOptions;
		C1.BarCode.RssExpandedStackedOptions _rssExpandedStackedOptions;
		C1.BarCode.DataMatrixOptions _dataMatrixOptions;
		/// <summary>
		/// The single outer listener. While it is null, OnPropertyChanged drops changes without
		/// error.
		/// </summary>
		C1.BarCode.INotify _notify;

		#endregion

		#region ** internal

		/// <summary>
		/// TopToBottom and BottomToTop are the two directions treated as vertical. Every other direction
		/// counts as horizontal.
		/// </summary>
		internal bool IsVertical
		{
			get { return this.BarCodeDirection == C1.BarCode.BarCodeDirection.TopToBottom || this.BarCodeDirection == C1.BarCode.BarCodeDirection.BottomToTop; }
		}


		/// <summary>
		/// Built once for the type and shared by every instance. It holds no per-instance state,
		/// only delegates that receive the instance to read or write.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		/// <summary>
		/// Maps each persisted property name to a writer delegate and a reader delegate. Scalar
		/// writers pass the matching default constant as the last argument. Child objects are
		/// written as nested objects only when their own ShouldSerialize reports a non-default
		/// value.
		/// </summary>
		internal class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<BarcodeOptions>
		{
			/// <summary>
			/// These strings are the keys under which values are stored. Renaming one changes the
			/// stored format.
			/// </summary>
			private const string c_CheckSumEnabled = "CheckSumEnabled";
			private const string c_CaptionGrouping = "CaptionGrouping";
			private const string c_TextAlign = "TextAlign";
			private const string c_SupplementNumber = "SupplementNumber";
			private const string c_BarCodeDirection = "BarCodeDirection";
			private const string c_CaptionPosition = "CaptionPosition";
			private const string c_SizeOptions = "SizeOptions";
			private const string c_Code49 = "Code49";
			private const string c_PDF417 = "PDF417";
			private const string c_QRCode = "QRCode";
			private const string c_RssExpandedStacked = "RssExpandedStacked";
			private const string c_DataMatrix = "DataMatrix";
			private const string c_MicroPDF417 = "MicroPDF417";
			private const string c_GS1Composite = "GS1Composite";

			public PropsTable()
			{
				// Every registration follows the same pattern: the name, then the writer that
				// emits the value, then the reader. The reader assigns through the public setter,
				// so a value read that differs from the current one raises the same notification
				// as a user edit.
				base.RegisterProp(c_CheckSumEnabled
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							w.WriteBool(c_CheckSumEnabled, o.CheckSumEnabled, c_DefCheckSumEnabled);
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							// Goes through the CheckSumEnabled setter, which sends a notification
							// only when the read value differs from the current one.
							o.CheckSumEnabled = r.ReadBool();
						});
				base.RegisterProp(c_CaptionGrouping
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							w.WriteBool(c_CaptionGrouping, o.CaptionGrouping, c_DefCaptionGrouping);
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							o.CaptionGrouping = r.ReadBool();
						});
				base.RegisterProp(c_TextAlign
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							w.WriteEnum(c_TextAlign, o.TextAlign, c_DefTextAlign);
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							// The generic argument must match the enum type of the property.
							// Reading with a different enum type would break every stored
							// TextAlign value.
							o.TextAlign = r.ReadEnum<C1.BarCode.TextAlignment>();
						});
				base.RegisterProp(c_SupplementNumber
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							// Skipped on write when null or empty, matching
							// ShouldSerializeSupplementNumber. A null assigned through the setter
							// is therefore never written.
							w.WriteIfNotNullOrEmpty(c_SupplementNumber, o.SupplementNumber);
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							o.SupplementNumber = r.ReadString();
						});
				base.RegisterProp(c_BarCodeDirection
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							w.WriteEnum(c_BarCodeDirection, o.BarCodeDirection, c_DefBarcodeDirection);
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							o.BarCodeDirection = r.ReadEnum<C1.BarCode.BarCodeDirection>();
						});
				base.RegisterProp(c_CaptionPosition
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							w.WriteEnum(c_CaptionPosition, o.CaptionPosition, c_DefCaptionPosition);
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							o.CaptionPosition = r.ReadEnum<C1.BarCode.BarCodeCaptionPosition>();
						});
				base.RegisterProp(c_SizeOptions
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							// Only non-default size options are written.
							if (o.SizeOptions.ShouldSerialize())
							  w.WriteObject(c_SizeOptions, new BarcodeOptions.BarcodeSizeOptionsSerializer(o.SizeOptions));
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							// The wrapper is built around the existing SizeOptions instance, so
							// the values read land in the object that already carries this
							// instance as its listener, not in a replacement.
							r.ReadObject(new BarcodeOptions.BarcodeSizeOptionsSerializer(o.SizeOptions));
						});
				base.RegisterProp(c_Code49
						, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							// Same pattern for every symbology child: write only when the child's
							// ShouldSerialize is true, and read back into the current child object
							// in place.
							if (o.Code49.ShouldSerialize())
								w.WriteObject(c_Code49, new BarcodeOptions.Code49OptionsSerializer(o.Code49));
						}
						, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							r.ReadObject(new BarcodeOptions.Code49OptionsSerializer(o.Code49));
						}
						);
				base.RegisterProp(c_PDF417
				  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
					{
					if (o.PDF417.ShouldSerialize())
					w.WriteObject(c_PDF417, new BarcodeOptions.PDF417OptionsSerializer(o.PDF417));
					}
				  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
					{
					r.ReadObject(new BarcodeOptions.PDF417OptionsSerializer(o.PDF417));
					}
				  );
				base.RegisterProp(c_QRCode
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							if (o.QRCode.ShouldSerialize())
								w.WriteObject(c_QRCode, new BarcodeOptions.QRCodeOptionsSerializer(o.QRCode));
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							r.ReadObject(new BarcodeOptions.QRCodeOptionsSerializer(o.QRCode));
						}
					);
				base.RegisterProp(c_RssExpandedStacked
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							if (o.RssExpandedStacked.ShouldSerialize())
								w.WriteObject(c_RssExpandedStacked, new BarcodeOptions.RssExpandedStackedOptionsSerializer(o.RssExpandedStacked));
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							r.ReadObject(new BarcodeOptions.RssExpandedStackedOptionsSerializer(o.RssExpandedStacked));
						}
					);
				base.RegisterProp(c_DataMatrix
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							if (o.DataMatrix.ShouldSerialize())
							  w.WriteObject(c_DataMatrix, new BarcodeOptions.DataMatrixOptionsSerializer(o.DataMatrix));
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							r.ReadObject(new BarcodeOptions.DataMatrixOptionsSerializer(o.DataMatrix));
						}
					);
				base.RegisterProp(c_MicroPDF417
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							if (o.MicroPDF417.ShouldSerialize())
								w.WriteObject(c_MicroPDF417, new BarcodeOptions.MicroPDF417OptionsSerializer(o.MicroPDF417));
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							r.ReadObject(new BarcodeOptions.MicroPDF417OptionsSerializer(o.MicroPDF417));
						}
					);
				base.RegisterProp(c_GS1Composite
					, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeOptions o)
						{
							if (o.GS1Composite.ShouldSerialize())
							  w.WriteObject(c_GS1Composite, new BarcodeOptions.GS1CompositeOptionsSerializer(o.GS1Composite));
						}
					, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeOptions o)
						{
							r.ReadObject(new BarcodeOptions.GS1CompositeOptionsSerializer(o.GS1Composite));
						}
					);
			}
		}

		/// <summary>
		/// Virtual so a derived class can supply a different table. Both Serialize and Deserialize
		/// go through this call rather than reading the static field directly.
		/// </summary>
		internal virtual C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#region ** serialization

		/// <summary>
		/// Adapter that lets a child options object take part in table-driven serialization: the
		/// table delegates receive this wrapper and reach the wrapped object through Options. The
		/// base table registers nothing, so a wrapper of exactly this type reads and writes
		/// nothing. Each derived wrapper overrides GetPropsTable and hides Options with a typed
		/// view.
		/// </summary>
		private class BarCodeOptionsBaseSerializer : C1.Win.BeldaTor.Serialization.IC1Serializable
		{
			/// <summary>
			/// The wrapped child, which is read and modified in place. It is null when the
			/// parameterless constructor was used, and in that case the derived Options getters
			/// fall back to a fresh default instance.
			/// </summary>
			public C1.BarCode.BarCodeOptionsBase Options;

			public BarCodeOptionsBaseSerializer(C1.BarCode.BarCodeOptionsBase options)
			{
				this.Options = options;
			}

			/// <summary>
			/// Leaves Options null. A derived getter then creates a standalone default object, and
			/// anything read into it is not attached to any BarcodeOptions.
			/// </summary>
			public BarCodeOptionsBaseSerializer()
			{
			}

			/// <summary>
			/// Empty table returned by the base GetPropsTable. The derived wrappers do not use it;
			/// each builds its own table class.
			/// </summary>
			private static readonly PropsTable<BarCodeOptionsBaseSerializer> s_PropsTable = new PropsTable<BarCodeOptionsBaseSerializer>();
			internal class PropsTable<T> : C1.Win.BeldaTor.Serialization.C1PropsTable<T>
				where T : BarCodeOptionsBaseSerializer
			{
			}

			/// <summary>
			/// Because this is virtual, the Serialize and Deserialize members below pick up the
			/// derived table even though they are declared only here.
			/// </summary>
			internal virtual C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}

			#region IC1Serializable Members

			void C1.Win.BeldaTor.Serialization.IC1Serializable.Serialize(C1.Win.BeldaTor.Serialization.C1WriterBase writer)
			{
				this.GetPropsTable().Serialize(writer, this);
			}

			void C1.Win.BeldaTor.Serialization.IC1Serializable.Deserialize(C1.Win.BeldaTor.Serialization.C1ReaderBase reader)
			{
				this.GetPropsTable().Deserialize(reader, this);
			}

			/// <summary>
			/// Does nothing; all reading goes through the table used in Deserialize.
			/// </summary>
			void C1.Win.BeldaTor.Serialization.IC1Serializable.ReadProp(C1.Win.BeldaTor.Serialization.C1ReaderBase reader)
			{
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for the size options. Its writers carry literal defaults that are not tied to
		/// any constant in this file.
		/// </summary>
		private class BarcodeSizeOptionsSerializer : BarCodeOptionsBaseSerializer
		{
			/// <summary>
			/// Cache for the typed view of base.Options, filled on first access.
			/// </summary>
			private BarcodeSizeOptions _options;

			public BarcodeSizeOptionsSerializer(BarcodeSizeOptions options) : base(options)
			{
			}

			public BarcodeSizeOptionsSerializer()
			{
			}

			/// <summary>
			/// Each wrapper class has its own static table, built once and shared by all wrappers
			/// of that class.
			/// </summary>
			private static readonly PropsTable s_PropsTable = new PropsTable();

			private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<BarcodeSizeOptionsSerializer>
			{
				private const string c_ModuleSize = "ModuleSize";
				private const string c_NarrowWideRatio = "NarrowWideRatio";
				private const string c_SizeMode = "SizeMode";
				private const string c_BarHeight = "BarHeight";
				private const string c_SupplementSpacing = "SupplementSpacing";

				public PropsTable()
				{
					base.RegisterProp(c_ModuleSize
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeSizeOptionsSerializer o)
					  {
						  // The third argument is the default passed to the writer: 0 here, 2 for
						  // NarrowWideRatio, Normal for SizeMode, 720 for BarHeight and 150 for
						  // SupplementSpacing.
						  w.WriteDouble(c_ModuleSize, o.Options.ModuleSize, 0);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeSizeOptionsSerializer o)
					  {
						  o.Options.ModuleSize = r.ReadDouble();
					  });
					base.RegisterProp(c_NarrowWideRatio
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeSizeOptionsSerializer o)
					  {
						  w.WriteDouble(c_NarrowWideRatio, o.Options.NarrowWideRatio, 2);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeSizeOptionsSerializer o)
					  {
						  o.Options.NarrowWideRatio = r.ReadDouble();
					  });
					base.RegisterProp(c_SizeMode
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeSizeOptionsSerializer o)
					  {
						  w.WriteEnum(c_SizeMode, o.Options.SizeMode, BarcodeSizeMode.Normal);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeSizeOptionsSerializer o)
					  {
						  o.Options.SizeMode = r.ReadEnum<BarcodeSizeMode>();
					  });
					base.RegisterProp(c_BarHeight
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeSizeOptionsSerializer o)
					  {
						  w.WriteDouble(c_BarHeight, o.Options.BarHeight, 720);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeSizeOptionsSerializer o)
					  {
						  o.Options.BarHeight = r.ReadDouble();
					  });
					base.RegisterProp(c_SupplementSpacing
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, BarcodeSizeOptionsSerializer o)
					  {
						  w.WriteDouble(c_SupplementSpacing, o.Options.SupplementSpacing, 150);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, BarcodeSizeOptionsSerializer o)
					  {
						  o.Options.SupplementSpacing = r.ReadDouble();
					  });

				}
			}

			/// <summary>
			/// Hides the base field with a typed view. The first call casts base.Options and caches
			/// the result. If the wrapper holds no object, or an object of another type, a new
			/// default BarcodeSizeOptions is created and cached instead. Every delegate in one pass
			/// therefore works on the same instance and never sees null.
			/// </summary>
			public new BarcodeSizeOptions Options
			{
				get
				{
					if (_options != null) return _options;
					_options = base.Options as BarcodeSizeOptions;
					if (_options == null) _options = new BarcodeSizeOptions();
					return _options;
				}
			}

			internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}

		}

		/// <summary>
		/// Wrapper for Code49 options. Only Grouping and Group are registered.
		/// </summary>
		private class Code49OptionsSerializer : BarCodeOptionsBaseSerializer
		{
			private C1.BarCode.Code49Options _options;

			public Code49OptionsSerializer(C1.BarCode.Code49Options options)
				: base(options)
			{
			}

			public Code49OptionsSerializer()
			{
			}

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<Code49OptionsSerializer>
			{
				private const string c_Grouping = "Grouping";
				private const string c_Group = "Group";
				private const string c_SizeMode = "SizeMode";
				private const string c_BarHeight = "BarHeight";
				private const string c_SupplementSpacing = "SupplementSpacing";

				public PropsTable()
				{
					base.RegisterProp(c_Grouping
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Code49OptionsSerializer o)
					  {
						  // Written without a default argument, unlike the top-level scalars,
						  // which pass their default constant.
						  w.WriteBool(c_Grouping, o.Options.Grouping);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Code49OptionsSerializer o)
					  {
						  o.Options.Grouping = r.ReadBool();
					  });
					base.RegisterProp(c_Group
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Code49OptionsSerializer o)
					  {
						  w.WriteInt(c_Group, o.Options.Group);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Code49OptionsSerializer o)
					  {
						  o.Options.Group = r.ReadInt();
					  });
				}
			}

			/// <summary>
			/// Same lazy typed view as the size wrapper: cast, cache, or fall back to a new
			/// Code49Options.
			/// </summary>
			public new C1.BarCode.Code49Options Options
			{
				get
				{
					if (_options != null) return _options;
					_options = base.Options as C1.BarCode.Code49Options;
					if (_options == null) _options = new C1.BarCode.Code49Options();
					return _options;
				}
			}

			internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}
		}

		/// <summary>
		/// Wrapper for PDF417 options. It persists the column and row counts, the error level as an
		/// int, and the Type enum.
		/// </summary>
		private class PDF417OptionsSerializer : BarCodeOptionsBaseSerializer
		{
			private C1.BarCode.PDF417Options _options;

			public PDF417OptionsSerializer(C1.BarCode.PDF417Options options)
				: base(options)
			{
			}

			public PDF417OptionsSerializer()
			{
			}

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<PDF417OptionsSerializer>
			{
				private const string c_Column = "Column";
				private const string c_Row = "Row";
				private const string c_ErrorLevel = "ErrorLevel";
				private const string c_Type = "Type";


				public PropsTable()
				{
					base.RegisterProp(c_Column
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, PDF417OptionsSerializer o)
					  {
						  w.WriteInt(c_Column, o.Options.Column);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, PDF417OptionsSerializer o)
					  {
						  o.Options.Column = r.ReadInt();
					  });
					base.RegisterProp(c_Row
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, PDF417OptionsSerializer o)
					  {
						  w.WriteInt(c_Row, o.Options.Row);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, PDF417OptionsSerializer o)
					  {
						  o.Options.Row = r.ReadInt();
					  });
					base.RegisterProp(c_ErrorLevel
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, PDF417OptionsSerializer o)
					  {
						  w.WriteInt(c_ErrorLevel, o.Options.ErrorLevel);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, PDF417OptionsSerializer o)
					  {
						  o.Options.ErrorLevel = r.ReadInt();
					  });
					base.RegisterProp(c_Type
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, PDF417OptionsSerializer o)
					  {
						  w.WriteEnum(c_Type, o.Options.Type);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, PDF417OptionsSerializer o)
					  {
						  // Reads with PDF417Type; the enum type on the write and read sides must
						  // stay the same.
						  o.Options.Type = r.ReadEnum<C1.BarCode.PDF417Type>();
					  });
				}
			}

			/// <summary>
			/// Same lazy typed view: cast, cache, or fall back to a new PDF417Options.
			/// </summary>
			public new C1.BarCode.PDF417Options Options
			{
				get
				{
					if (_options != null) return _options;
					_options = base.Options as C1.BarCode.PDF417Options;
					if (_options == null) _options = new C1.BarCode.PDF417Options();
					return _options;
				}
			}

			internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}
		}

		/// <summary>
		/// Wrapper for QR options. It persists model, error level, version, mask, the connection
		/// flag and number, and the text encoding.
		/// </summary>
		private class QRCodeOptionsSerializer : BarCodeOptionsBaseSerializer
		{
			private C1.BarCode.QRCodeOptions _options;

			public QRCodeOptionsSerializer(C1.BarCode.QRCodeOptions options)
				: base(options)
			{
			}

			public QRCodeOptionsSerializer()
			{
			}

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<QRCodeOptionsSerializer>
			{
				private const string c_Model = "Model";
				private const string c_ErrorLevel = "ErrorLevel";
				private const string c_Version = "Version";
				private const string c_Mask = "Mask";
				private const string c_Connection = "Connection";
				private const string c_ConnectionNumber = "ConnectionNumber";
				private const string c_Encoding = "Encoding";

				public PropsTable()
				{
					base.RegisterProp(c_Model
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, QRCodeOptionsSerializer o)
					  {
						  w.WriteEnum(c_Model, o.Options.Model);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, QRCodeOptionsSerializer o)
					  {
						  o.Options.Model = r.ReadEnum<C1.BarCode.QRCodeModel>();
					  });
					base.RegisterProp(c_ErrorLevel
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, QRCodeOptionsSerializer o)
					  {
						  w.WriteEnum(c_ErrorLevel, o.Options.ErrorLevel);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, QRCodeOptionsSerializer o)
					  {
						  o.Options.ErrorLevel = r.ReadEnum<C1.BarCode.QRCodeErrorLevel>();
					  });
					base.RegisterProp(c_Version
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, QRCodeOptionsSerializer o)
					  {
						  // Version is an int here, whereas the MicroPDF417 wrapper stores its
						  // Version as an enum.
						  w.WriteInt(c_Version, o.Options.Version);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, QRCodeOptionsSerializer o)
					  {
						  o.Options.Version = r.ReadInt();
					  });
					base.RegisterProp(c_Mask
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, QRCodeOptionsSerializer o)
					  {
						  w.WriteEnum(c_Mask, o.Options.Mask);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, QRCodeOptionsSerializer o)
					  {
						  o.Options.Mask = r.ReadEnum<C1.BarCode.QRCodeMask>();
					  });
					base.RegisterProp(c_Connection
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, QRCodeOptionsSerializer o)
					  {
						  w.WriteBool(c_Connection, o.Options.Connection);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, QRCodeOptionsSerializer o)
					  {
						  o.Options.Connection = r.ReadBool();
					  });
					base.RegisterProp(c_ConnectionNumber
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, QRCodeOptionsSerializer o)
					  {
						  w.WriteInt(c_ConnectionNumber, o.Options.ConnectionNumber);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, QRCodeOptionsSerializer o)
					  {
						  o.Options.ConnectionNumber = r.ReadInt();
					  });
					base.RegisterProp(c_Encoding
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, QRCodeOptionsSerializer o)
					  {
						  // The encoding goes through the writer's dedicated WriteEncoding and
						  // ReadEncoding pair, so its stored form is decided by those methods and
						  // not here.
						  w.WriteEncoding(c_Encoding, o.Options.Encoding);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, QRCodeOptionsSerializer o)
					  {
						  o.Options.Encoding = r.ReadEncoding();
					  });
				}
			}

			/// <summary>
			/// Same lazy typed view: cast, cache, or fall back to a new QRCodeOptions.
			/// </summary>
			public new C1.BarCode.QRCodeOptions Options
			{
				get
				{
					if (_options != null) return _options;
					_options = base.Options as C1.BarCode.QRCodeOptions;
					if (_options == null) _options = new C1.BarCode.QRCodeOptions();
					return _options;
				}
			}

			internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}
		}

		/// <summary>
		/// Wrapper for RSS expanded stacked options. It persists only RowCount.
		/// </summary>
		private class RssExpandedStackedOptionsSerializer : BarCodeOptionsBaseSerializer
		{
			private C1.BarCode.RssExpandedStackedOptions _options;

			public RssExpandedStackedOptionsSerializer(C1.BarCode.RssExpandedStackedOptions options)
				: base(options)
			{
			}

			public RssExpandedStackedOptionsSerializer()
			{
			}

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<RssExpandedStackedOptionsSerializer>
			{
				private const string c_RowCount = "RowCount";

				public PropsTable()
				{
					base.RegisterProp(c_RowCount
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, RssExpandedStackedOptionsSerializer o)
					  {
						  w.WriteInt(c_RowCount, o.Options.RowCount);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, RssExpandedStackedOptionsSerializer o)
					  {
						  o.Options.RowCount = r.ReadInt();
					  });
				}
			}

			/// <summary>
			/// Same lazy typed view: cast, cache, or fall back to a new RssExpandedStackedOptions.
			/// </summary>
			public new C1.BarCode.RssExpandedStackedOptions Options
			{
				get
				{
					if (_options != null) return _options;
					_options = base.Options as C1.BarCode.RssExpandedStackedOptions;
					if (_options == null) _options = new C1.BarCode.RssExpandedStackedOptions();
					return _options;
				}
			}

			internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}
		}

		/// <summary>
		/// Wrapper for DataMatrix options. It persists the ECC mode, the symbol size and encoding
		/// mode for ECC200, the symbol size for ECC000-140, and the structured-append flag, number
		/// and file identifier.
		/// </summary>
		private class DataMatrixOptionsSerializer : BarCodeOptionsBaseSerializer
		{
			private C1.BarCode.DataMatrixOptions _options;

			public DataMatrixOptionsSerializer(C1.BarCode.DataMatrixOptions options)
				: base(options)
			{
			}

			public DataMatrixOptionsSerializer()
			{
			}

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<DataMatrixOptionsSerializer>
			{
				private const string c_EccMode = "EccMode";
				private const string c_Ecc200SymbolSize = "Ecc200SymbolSize";
				private const string c_Ecc200EncodingMode = "Ecc200EncodingMode";
				private const string c_Ecc000_140SymbolSize = "Ecc000_140SymbolSize";
				private const string c_StructuredAppend = "StructuredAppend";
				private const string c_StructureNumber = "StructureNumber";
				private const string c_FileIdentifier = "FileIdentifier";

				public PropsTable()
				{
					base.RegisterProp(c_EccMode
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, DataMatrixOptionsSerializer o)
					  {
						  w.WriteEnum(c_EccMode, o.Options.EccMode);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, DataMatrixOptionsSerializer o)
					  {
						  o.Options.EccMode = r.ReadEnum<C1.BarCode.DataMatrixEccMode>();
					  });
					base.RegisterProp(c_Ecc200SymbolSize
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, DataMatrixOptionsSerializer o)
					  {
						  w.WriteEnum(c_Ecc200SymbolSize, o.Options.Ecc200SymbolSize);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, DataMatrixOptionsSerializer o)
					  {
						  o.Options.Ecc200SymbolSize = r.ReadEnum<C1.BarCode.DataMatrixEcc200SymbolSize>();
					  });
					base.RegisterProp(c_Ecc200EncodingMode
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, DataMatrixOptionsSerializer o)
					  {
						  w.WriteEnum(c_Ecc200EncodingMode, o.Options.Ecc200EncodingMode);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, DataMatrixOptionsSerializer o)
					  {
						  o.Options.Ecc200EncodingMode = r.ReadEnum<C1.BarCode.DataMatrixEcc200EncodingMode>();
					  });
					base.RegisterProp(c_Ecc000_140SymbolSize
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, DataMatrixOptionsSerializer o)
					  {
						  w.WriteEnum(c_Ecc000_140SymbolSize, o.Options.Ecc000_140SymbolSize);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, DataMatrixOptionsSerializer o)
					  {
						  o.Options.Ecc000_140SymbolSize = r.ReadEnum<C1.BarCode.DataMatrixEcc000_140SymbolSize>();
					  });
					base.RegisterProp(c_StructuredAppend
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, DataMatrixOptionsSerializer o)
					  {
						  w.WriteBool(c_StructuredAppend, o.Options.StructuredAppend);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, DataMatrixOptionsSerializer o)
					  {
						  o.Options.StructuredAppend = r.ReadBool();
					  });
					base.RegisterProp(c_StructureNumber
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, DataMatrixOptionsSerializer o)
					  {
						  w.WriteInt(c_StructureNumber, o.Options.StructureNumber);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, DataMatrixOptionsSerializer o)
					  {
						  o.Options.StructureNumber = r.ReadInt();
					  });
					base.RegisterProp(c_FileIdentifier
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, DataMatrixOptionsSerializer o)
					  {
						  // Stored through the byte writer and reader rather than WriteInt and
						  // ReadInt.
						  w.WriteByte(c_FileIdentifier, o.Options.FileIdentifier);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, DataMatrixOptionsSerializer o)
					  {
						  o.Options.FileIdentifier = r.ReadByte();
					  });
				}
			}

			/// <summary>
			/// Same lazy typed view: cast, cache, or fall back to a new DataMatrixOptions.
			/// </summary>
			public new C1.BarCode.DataMatrixOptions Options
			{
				get
				{
					if (_options != null) return _options;
					_options = base.Options as C1.BarCode.DataMatrixOptions;
					if (_options == null) _options = new C1.BarCode.DataMatrixOptions();
					return _options;
				}
			}

			internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}
		}

		/// <summary>
		/// Wrapper for MicroPDF417 options. It persists compaction mode, file id, segment count and
		/// index, and the symbol version enum.
		/// </summary>
		private class MicroPDF417OptionsSerializer : BarCodeOptionsBaseSerializer
		{
			private C1.BarCode.MicroPDF417Options _options;

			public MicroPDF417OptionsSerializer(C1.BarCode.MicroPDF417Options options)
				: base(options)
			{
			}

			public MicroPDF417OptionsSerializer()
			{
			}

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<MicroPDF417OptionsSerializer>
			{
				private const string c_CompactionMode = "CompactionMode";
				private const string c_FileID = "FileID";
				private const string c_SegmentCount = "SegmentCount";
				private const string c_SegmentIndex = "SegmentIndex";
				private const string c_Version = "Version";

				public PropsTable()
				{
					base.RegisterProp(c_CompactionMode
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, MicroPDF417OptionsSerializer o)
					  {
						  w.WriteEnum(c_CompactionMode, o.Options.CompactionMode);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, MicroPDF417OptionsSerializer o)
					  {
						  o.Options.CompactionMode = r.ReadEnum<C1.BarCode.MicroPDF417SymbolCompactionMode>();
					  });
					base.RegisterProp(c_FileID
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, MicroPDF417OptionsSerializer o)
					  {
						  w.WriteInt(c_FileID, o.Options.FileID);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, MicroPDF417OptionsSerializer o)
					  {
						  o.Options.FileID = r.ReadInt();
					  });
					base.RegisterProp(c_SegmentCount
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, MicroPDF417OptionsSerializer o)
					  {
						  w.WriteInt(c_SegmentCount, o.Options.SegmentCount);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, MicroPDF417OptionsSerializer o)
					  {
						  o.Options.SegmentCount = r.ReadInt();
					  });
					base.RegisterProp(c_SegmentIndex
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, MicroPDF417OptionsSerializer o)
					  {
						  w.WriteInt(c_SegmentIndex, o.Options.SegmentIndex);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, MicroPDF417OptionsSerializer o)
					  {
						  o.Options.SegmentIndex = r.ReadInt();
					  });
					base.RegisterProp(c_Version
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, MicroPDF417OptionsSerializer o)
					  {
						  w.WriteEnum(c_Version, o.Options.Version);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, MicroPDF417OptionsSerializer o)
					  {
						  o.Options.Version = r.ReadEnum<C1.BarCode.MicroPDF417SymbolVersion>();
					  });
				}
			}

			/// <summary>
			/// Same lazy typed view: cast, cache, or fall back to a new MicroPDF417Options.
			/// </summary>
			public new C1.BarCode.MicroPDF417Options Options
			{
				get
				{
					if (_options != null) return _options;
					_options = base.Options as C1.BarCode.MicroPDF417Options;
					if (_options == null) _options = new C1.BarCode.MicroPDF417Options();
					return _options;
				}
			}

			internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}
		}


		/// <summary>
		/// Wrapper for GS1 composite options. It persists the composite type and its Value string.
		/// </summary>
		private class GS1CompositeOptionsSerializer : BarCodeOptionsBaseSerializer
		{
			private C1.BarCode.GS1CompositeOptions _options;

			public GS1CompositeOptionsSerializer(C1.BarCode.GS1CompositeOptions options)
				: base(options)
			{
			}

			public GS1CompositeOptionsSerializer()
			{
			}

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<GS1CompositeOptionsSerializer>
			{
				private const string c_Type = "Type";
				private const string c_Value = "Value";

				public PropsTable()
				{
					base.RegisterProp(c_Type
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, GS1CompositeOptionsSerializer o)
					  {
						  w.WriteEnum(c_Type, o.Options.Type);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, GS1CompositeOptionsSerializer o)
					  {
						  o.Options.Type = r.ReadEnum<C1.BarCode.GS1CompositeType>();
					  });
					base.RegisterProp(c_Value
					  , delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, GS1CompositeOptionsSerializer o)
					  {
						  // Uses WriteString, not WriteIfNotNullOrEmpty, so unlike
						  // SupplementNumber the value is passed to the writer even when it is
						  // empty.
						  w.WriteString(c_Value, o.Options.Value);
					  }
					  , delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, GS1CompositeOptionsSerializer o)
					  {
						  o.Options.Value = r.ReadString();
					  });
				}
			}

			/// <summary>
			/// Same lazy typed view: cast, cache, or fall back to a new GS1CompositeOptions.
			/// </summary>
			public new C1.BarCode.GS1CompositeOptions Options
			{
				get
				{
					if (_options != null) return _options;
					_options = base.Options as C1.BarCode.GS1CompositeOptions;
					if (_options == null) _options = new C1.BarCode.GS1CompositeOptions();
					return _options;
				}
			}

			internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}
		}
		#endregion

		#region IC1Serializable Members

		void C1.Win.BeldaTor.Serialization.IC1Serializable.Serialize(C1.Win.BeldaTor.Serialization.C1WriterBase writer)
		{
			// Walks every property registered in the table. Child objects are nested through their
			// wrappers, and only when they hold non-default values.
			this.GetPropsTable().Serialize(writer, this);
		}

		void C1.Win.BeldaTor.Serialization.IC1Serializable.Deserialize(C1.Win.BeldaTor.Serialization.C1ReaderBase reader)
		{
			// Reads into this instance in place. Scalars go through the setters, and children are
			// filled through wrappers around the existing child objects.
			this.GetPropsTable().Deserialize(reader, this);
		}

		/// <summary>
		/// Does nothing; all reading goes through the table used in Deserialize.
		/// </summary>
		void C1.Win.BeldaTor.Serialization.IC1Serializable.ReadProp(C1.Win.BeldaTor.Serialization.C1ReaderBase reader)
		{
		}

		#endregion
		#region Implementation of DesignSerialization(reset) methods for non-primitive types

		/// <summary>
		/// Designer pair for SupplementNumber. The component model finds
		/// ShouldSerialize&lt;Name&gt; and Reset&lt;Name&gt; by reflection using the property name,
		/// so these methods may be private but must be renamed together with the property. Null and
		/// empty both count as the default here.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeSupplementNumber()
		{
			return !string.IsNullOrEmpty(_supplementNumber);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetSupplementNumber()
		{
			// Resets to empty rather than null, so the getter returns a non-null string after a
			// reset. It writes the field directly, so no notification is sent.
			_supplementNumber = string.Empty;
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeSizeOptions()
		{
			// SizeOptions has no DefaultValue attribute, so the designer relies on this pair to
			// decide whether to persist the property and whether to offer Reset. The default test
			// is left to the child object.
			return _sizeOptions.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetSizeOptions()
		{
			// Resets the existing child in place instead of replacing it, so the child keeps this
			// instance as its listener.
			_sizeOptions.Reset();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeCode49()
		{
			// Same pairing for each symbology child below: both the default test and the reset are
			// delegated to the child, and the child instance never changes.
			return _code49Options.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetCode49()
		{
			_code49Options.Reset();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeQRCode()
		{
			return _qrCodeOptions.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetQRCode()
		{
			_qrCodeOptions.Reset();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializePDF417()
		{
			return _pdf417Options.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetPDF417()
		{
			_pdf417Options.Reset();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeMicroPDF417()
		{
			return _microPDF417Options.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetMicroPDF417()
		{
			_microPDF417Options.Reset();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeGS1Composite()
		{
			return _gs1CompositeOptions.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetGS1Composite()
		{
			_gs1CompositeOptions.Reset();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeRssExpandedStacked()
		{
			return _rssExpandedStackedOptions.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetRssExpandedStacked()
		{
			_rssExpandedStackedOptions.Reset();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDataMatrix()
		{
			return _dataMatrixOptions.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetDataMatrix()
		{
			_dataMatrixOptions.Reset();
		}

		#endregion
		#endregion
		#region ** properties

		#region ** public

		#region ** non-browsable

		/// <summary>
		/// Hidden from the designer and from code completion. Whatever object is stored here
		/// receives ChangeValue(this) after every change, including changes inside child objects.
		/// Replacing it needs no unhooking, because the children point at this instance and not at
		/// the listener.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1.BarCode.INotify Notify
		{
			get { return _notify; }
			set { _notify = value; }
		}


		/// <summary>
		/// True when anything differs from its default. The terms are evaluated left to right and
		/// stop at the first true one. For example, with CheckSumEnabled set to false the first
		/// term is true and the children are never queried. This method tests the same fourteen
		/// fields that Reset restores, so the two stay in step.
		/// </summary>
		public bool ShouldSerialize()
		{
			return !_checkSumEnabled ||
						 !_captionGrouping ||
						 _textAlign != c_DefTextAlign ||
						 this.ShouldSerializeSupplementNumber() ||
						 _barcodeDirection != c_DefBarcodeDirection ||
						 _captionPosition != c_DefCaptionPosition ||
						 _sizeOptions.ShouldSerialize() ||
						 _qrCodeOptions.ShouldSerialize() ||
						 _code49Options.ShouldSerialize() ||
						 _pdf417Options.ShouldSerialize() ||
						 _microPDF417Options.ShouldSerialize() ||
						 _gs1CompositeOptions.ShouldSerialize() ||
						 _rssExpandedStackedOptions.ShouldSerialize() ||
						 _dataMatrixOptions.ShouldSerialize();
		}
		/// <summary>
		/// Restores every field that ShouldSerialize tests. Scalars are written directly rather
		/// than through the setters, so no notification is sent for them. Children are reset in
		/// place and keep their listener links.
		/// </summary>
		public void Reset()
		{
			this._checkSumEnabled = c_DefCheckSumEnabled;
			this._captionGrouping = c_DefCaptionGrouping;
			this._textAlign = c_DefTextAlign;
			// Goes through ResetSupplementNumber, so the result is empty, not null.
			this.ResetSupplementNumber();
			this._barcodeDirection = c_DefBarcodeDirection;
			this._captionPosition = c_DefCaptionPosition;
			this._sizeOptions.Reset();
			this._qrCodeOptions.Reset();
			this._code49Options.Reset();
			this._pdf417Options.Reset();
			this._microPDF417Options.Reset();
			this._gs1CompositeOptions.Reset();
			this._rssExpandedStackedOptions.Reset();
			this._dataMatrixOptions.Reset();
		}

		/// <summary>
		/// Shows only the runtime type name in parentheses: "(BarcodeOptions)" for this class, or
		/// the derived class's name for a subclass.
		/// </summary>
		public override string ToString()
		{
			return "(" + GetType().Name + ")";
		}


		/// <summary>
		/// Copies every setting from source into this instance without replacing any child object.
		/// The children copy through their own AssignFrom, so their listener links to this instance
		/// survive. Scalars are written directly, so this method sends no notification of its own.
		/// The Notify listener is not copied, and a null source throws NullReferenceException at
		/// the first field read.
		/// </summary>
		public void AssignFrom(BarcodeOptions source)
		{
			this._checkSumEnabled = source._checkSumEnabled;
			this._captionGrouping = source._captionGrouping;
			this._textAlign = source._textAlign;
			// Shares the string reference with source; strings are immutable, so later edits on
			// either side do not affect the other.
			this._supplementNumber = source._supplementNumber;
			this._barcodeDirection = source._barcodeDirection;
			this._captionPosition = source._captionPosition;
			this._sizeOptions.AssignFrom(source._sizeOptions);
			this._qrCodeOptions.AssignFrom(source._qrCodeOptions);
			this._code49Options.AssignFrom(source._code49Options);
			this._pdf417Options.AssignFrom(source._pdf417Options);
			this._microPDF417Options.AssignFrom(source._microPDF417Options);
			this._gs1CompositeOptions.AssignFrom(source._gs1CompositeOptions);
			this._rssExpandedStackedOptions.AssignFrom(source._rssExpandedStackedOptions);
			this._dataMatrixOptions.AssignFrom(source._dataMatrixOptions);
		}

		#endregion
		#region ** browsable

		/// <summary>
		/// Expandable in the property grid because of ExpandableObjectConverter. There is no
		/// DefaultValue here, so persistence uses ShouldSerializeSizeOptions and ResetSizeOptions.
		/// </summary>
		[C1Description(typeof(AttrStrings), "BarcodeOptions.SizeOptions", "Specifies options affecting the size of the barcode."), C1Category(typeof(AttrStrings), "Appearance"),
		TypeConverter( typeof(ExpandableObjectConverter) )]
		public BarcodeSizeOptions SizeOptions
		{
			get { return _sizeOptions; }
			set
			{
				// Rejects null, which keeps _sizeOptions non-null for ShouldSerialize, Reset and
				// AssignFrom.
				if (value == null) throw new ArgumentNullException();
				// Assigning the same instance again does nothing and sends no notification.
				if (_sizeOptions == value) return;
				// Unhooks the old child so its later changes no longer reach this object. The new
				// child is then hooked, and a single notification reports the swap.
				_sizeOptions.SetNotify(null);
				_sizeOptions = value;
				_sizeOptions.SetNotify(this);
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefCaptionGrouping),
		C1Description(typeof(AttrStrings), "BarcodeOptions.CaptionGrouping", "Indicates whether to split the caption text into groups for barcode types that support it."), C1Category(typeof(AttrStrings), "Appearance")]
		public bool CaptionGrouping
		{
			get { return _captionGrouping; }
			set
			{
				// Every setter returns early when the value is unchanged, so assigning the current
				// value sends no notification.
				if (value == _captionGrouping) return;

				_captionGrouping = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefCaptionPosition)]
		[C1Description(typeof(AttrStrings), "BarcodeOptions.CaptionPosition", "Specifies the vertical position of caption relative to barcode."), C1Category(typeof(AttrStrings), "Appearance")]
		public C1.BarCode.BarCodeCaptionPosition CaptionPosition
		{
			get { return _captionPosition; }
			set
			{
				if (_captionPosition == value) return;

				_captionPosition = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefCheckSumEnabled),
		C1Description(typeof(AttrStrings), "BarcodeOptions.CheckSumEnabled", "Specifies whether a checksum of the barcode will be computed and included in the barcode when applicable."), C1Category(typeof(AttrStrings), "Behavior")]
		public bool CheckSumEnabled
		{
			get { return _checkSumEnabled; }
			set
			{
				if (_checkSumEnabled == value)
					return;
				_checkSumEnabled = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// There is no null check and no DefaultValue attribute. Null may be stored; it is treated
		/// as default by ShouldSerializeSupplementNumber and skipped on write.
		/// </summary>
		[C1Description(typeof(AttrStrings), "BarcodeOptions.SupplementNumber", "Specifies the supplement for the barcode data, supplement is 2/5 digit for EAN/UPC symbologies.")]
		public string SupplementNumber
		{
			get { return _supplementNumber; }
			set
			{
				// Uses string equality, so assigning an equal string sends nothing. Switching
				// between null and empty does notify, because null does not equal an empty string.
				if (_supplementNumber == value) return;
				_supplementNumber = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefTextAlign),
		C1Description(typeof(AttrStrings), "BarcodeOptions.TextAlign", "Specifies the caption text alignment."), C1Category(typeof(AttrStrings), "Appearance")]
		public C1.BarCode.TextAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign == value) return;
				_textAlign = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefBarcodeDirection)]
		[C1Description(typeof(AttrStrings), "BarcodeOptions.BarCodeDirection", "Specifies the direction of the barcode."), C1Category(typeof(AttrStrings), "Appearance")]
		public C1.BarCode.BarCodeDirection BarCodeDirection
		{
			get { return _barcodeDirection; }
			set
			{
				if (_barcodeDirection == value) return;

				_barcodeDirection = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// DesignerSerializationVisibility.Content makes the designer persist the child's
		/// properties rather than assign a new child, so the existing instance and its listener
		/// link are kept. The other symbology properties below carry the same attributes.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter( typeof(ExpandableObjectConverter) )]
		[C1Description(typeof(AttrStrings), "BarcodeOptions.Code49", "Additional options for Code49 barcodes.")]
		public C1.BarCode.Code49Options Code49
		{
			get { return _code49Options; }
			set
			{
				// Same swap sequence as SizeOptions: reject null, ignore the same instance, unhook
				// the old child, hook the new one, notify once.
				if (value == null) throw new ArgumentNullException("value");
				if (_code49Options == value) return;
				_code49Options.SetNotify(null);
				_code49Options = value;
				_code49Options.SetNotify(this);
				OnPropertyChanged();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Description(typeof(AttrStrings), "BarcodeOptions.QRCode", "Additional options for QR barcodes.")]
		public C1.BarCode.QRCodeOptions QRCode
		{
			get { return _qrCodeOptions; }
			set
			{
				// Null is rejected so that ShouldSerialize, Reset and AssignFrom can use the child
				// without null checks.
				if (value == null) throw new ArgumentNullException("value");
				if (_qrCodeOptions == value) return;
				// Without this unhooking, the replaced QR options would keep raising ChangeValue
				// on this instance whenever they are edited elsewhere.
				_qrCodeOptions.SetNotify(null);
				_qrCodeOptions = value;
				_qrCodeOptions.SetNotify(this);
				OnPropertyChanged();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
    [C1Description(typeof(AttrStrings), "BarcodeOptions.PDF417", "Additional options for PDF417 barcodes.")]
		public C1.BarCode.PDF417Options PDF417
		{
			get { return _pdf417Options; }
			set
			{
				// Same swap sequence for the PDF417 child.
				if (value == null) throw new ArgumentNullException("value");
				if (_pdf417Options == value) return;
				_pdf417Options.SetNotify(null);
				_pdf417Options = value;
				_pdf417Options.SetNotify(this);
				OnPropertyChanged();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Description(typeof(AttrStrings), "BarcodeOptions.MicroPDF417", "Additional options for MicroPDF417 barcodes.")]
		public C1.BarCode.MicroPDF417Options MicroPDF417
		{
			get { return _microPDF417Options; }
			set
			{
				// Same swap sequence for the MicroPDF417 child.
				if (value == null) throw new ArgumentNullException("value");
				if (_microPDF417Options == value) return;
				_microPDF417Options.SetNotify(null);
				_microPDF417Options = value;
				_microPDF417Options.SetNotify(this);
				OnPropertyChanged();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Description(typeof(AttrStrings), "BarcodeOptions.GS1Composite", "Additional options for composite barcodes.")]
		public C1.BarCode.GS1CompositeOptions GS1Composite
		{
			get { return _gs1CompositeOptions; }
			set
			{
				// Same swap sequence for the composite child.
				if (value == null) throw new ArgumentNullException("value");
				if (_gs1CompositeOptions == value) return;
				_gs1CompositeOptions.SetNotify(null);
				_gs1CompositeOptions = value;
				_gs1CompositeOptions.SetNotify(this);
				OnPropertyChanged();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Description(typeof(AttrStrings), "BarcodeOptions.RssExpandedStacked", "Additional options for RSS expanded stacked barcodes.")]
		public C1.BarCode.RssExpandedStackedOptions RssExpandedStacked
		{
			get { return _rssExpandedStackedOptions; }
			set
			{
				// Same swap sequence for the RSS expanded stacked child.
				if (value == null) throw new ArgumentNullException("value");
				if (_rssExpandedStackedOptions == value) return;
				_rssExpandedStackedOptions.SetNotify(null);
				_rssExpandedStackedOptions = value;
				_rssExpandedStackedOptions.SetNotify(this);
				OnPropertyChanged();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Description(typeof(AttrStrings), "BarcodeOptions.DataMatrix", "Additional options for DataMatrix barcodes.")]
		public C1.BarCode.DataMatrixOptions DataMatrix
		{
			get { return _dataMatrixOptions; }
			set
			{
				// Same swap sequence for the DataMatrix child.
				if (value == null) throw new ArgumentNullException("value");
				if (_dataMatrixOptions == value) return;
				_dataMatrixOptions.SetNotify(null);
				_dataMatrixOptions = value;
				_dataMatrixOptions.SetNotify(this);
				OnPropertyChanged();
			}
		}
		#endregion

		#region ** ICloneable interface implementation

		/// <summary>
		/// Builds a new instance with its own fresh children and copies the values in. The clone
		/// shares no child object with this one, and it has no Notify listener until one is
		/// assigned.
		/// </summary>
		public object Clone()
		{
			BarcodeOptions opts = new BarcodeOptions();
			// AssignFrom copies into the clone's own children, each already hooked to the clone by
			// its constructor.
			opts.AssignFrom(this);
			return opts;
		}

		#endregion

		#endregion
		#endregion

		#region INotifyListener Members

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		void C1.BarCode.INotify.ChangeValue(object sender)
		{
			this.OnPropertyChanged();
		}

		/// <summary>
		/// The single exit point for change notification. It does nothing while Notify is null, for
		/// example during construction and in a fresh Clone.
		/// </summary>
		private void OnPropertyChanged()
		{
			if (_notify != null)
			{
				_notify.ChangeValue(this);
			}
		}

		#endregion
	}
	#endregion
}
