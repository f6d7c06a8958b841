/*
 * Measures and draws barcodes inside a rectangle, either painting them on a graphics surface or
 * collecting their caption text as positioned text blocks for hit testing and highlighting.
 * GetMetrics configures a reused BarEngine from the options and runs it against a MeasureDevice
 * that only measures text, producing a BarcodeMetrics layout. DrawInt fits that layout to the
 * rectangle according to the size mode, aligns it, and draws through a device supplied by a
 * delegate: DrawDevice for Draw, DrawDeviceTextFragments for GetTextBlocks. Any failure is turned
 * into an error message drawn or recorded in place of the barcode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.BarCode;
using C1.Win.Interop;
using C1.Win.BeldaTor.Util;
using Color = System.Drawing.Color;

namespace C1.Win.BeldaTor
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class BarcodeExRenderer
	{
		const string c_ErrorMessageFontName = "Arial";
		const float c_ErrorMessageFontSize = 12f;
		static readonly Color c_ErrorMessageForeColor = C1Colors.Red;
		const AlignHorzEnum c_ErrorMessageHorzAlign = AlignHorzEnum.Center;
		const AlignVertEnum c_ErrorMessageVertAlign = AlignVertEnum.Center;

		/// <summary>
		/// Error text always uses this fixed red 12-point Arial format, independent of the caption
		/// format passed to the constructor.
		/// </summary>
		static readonly C1TextFormat s_ErrorMessageFormat = new C1TextFormat()
		{
			BackColor = C1Colors.Transparent,
			Brush = null,
			Culture = null,
			FontName = c_ErrorMessageFontName,
			FontSize = c_ErrorMessageFontSize,
			FontStretch = C1FontStretch.Normal,
			FontStyle = C1FontStyle.Normal,
			FontWeight = C1FontWeight.Normal,
			ForeColor = c_ErrorMessageForeColor,
			RightToLeft = null,
			TextDecoration = C1TextDecoration.None,
		};

		/// <summary>
		/// Read on every measure and draw call, so the option values at call time govern the
		/// result.
		/// </summary>
		BarcodeOptions _options;
		C1.Win.BeldaTor.Util.IC1TextFormat _format;
		/// <summary>
		/// The drawing paths cast this to C1Graphics, so Draw and DrawDevice need a context of that
		/// type; measuring alone only needs the interface.
		/// </summary>
		IC1TextMeasurementContext _measurementContext;
		UnitTypeEnum _units;

		/// <summary>
		/// Created lazily and reconfigured by GetBarEngine on each use; the composite component
		/// uses the separate _barEngineDependent so both can be set up for one drawing.
		/// </summary>
		BarEngine _barEngine;
		BarEngine _barEngineDependent;

		/// <summary>
		/// Copied onto every text layout this renderer configures, for captions and error messages
		/// alike.
		/// </summary>
		bool _useGdiCompatibleTextLayout;
		bool _rightToLeft;

		/// <summary>
		/// Only stores its arguments; no measuring happens until GetMetrics, GetSize, Draw or
		/// GetTextBlocks is called.
		/// </summary>
		public BarcodeExRenderer(IC1TextMeasurementContext measurementContext, BarcodeOptions options, C1.Win.BeldaTor.Util.IC1TextFormat format, UnitTypeEnum units, bool useGdiCompatibleTextLayout, bool rightToLeft)
		{
			_options = options;
			_format = format;
			_measurementContext = measurementContext;
			_units = units;

			_useGdiCompatibleTextLayout = useGdiCompatibleTextLayout;
			_rightToLeft = rightToLeft;
		}

		/// <summary>
		/// These two delegates let DrawInt serve both painting and text-block collection: one
		/// supplies the device to draw with, the other reports failures, and callbackData carries
		/// the TextBlocks list in collection mode or null when painting.
		/// </summary>
		delegate void DrawErrorMessageDelegate(C1.Win.Interop.Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData);
		delegate DeviceBase GetDeviceDelegate(Point center, IList<C1FragmentHighlight> highlight, object callbackData);

		/// <summary>
		/// Measures the barcode, fits it to rect by the size mode, aligns it and draws with a
		/// device from getDevice; too-small areas and exceptions are routed to drawErrorMessage and
		/// nothing else is drawn.
		/// </summary>
		void DrawInt(Rect rect, string text, CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign, GetDeviceDelegate getDevice, DrawErrorMessageDelegate drawErrorMessage, object callbackData, IList<C1FragmentHighlight> highlight)
		{
			try
			{
				// Metrics are in the barcode's own unrotated orientation, so a vertical barcode is
				// compared against the rectangle with width and height swapped.
				Size clientSize;
				if (_options.IsVertical)
				{
					clientSize = new Size(rect.Height, rect.Width);
				}
				else
				{
					clientSize = new Size(rect.Width, rect.Height);
				}

				BarcodeMetrics metrics = GetMetrics(text, codeType);

				if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
				{
					// Stays 1 unless Scale mode computes a factor; it is reused below to scale the
					// dependent component's module size.
					double k = 1;
					switch (_options.SizeOptions.SizeMode)
					{
						case BarcodeSizeMode.Normal:
							if (metrics.Width > clientSize.Width || metrics.Height > clientSize.Height)
							{
								drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
								return;
							}
							break;

						case BarcodeSizeMode.Scale:
							// The caption keeps its text height while only the bar parts scale.
							// Example: client 300x200 with metrics width 150, height 120 and
							// caption 20 gives k = min(2, 180/100) = 1.8, so the height becomes
							// 100*1.8+20 = 200.
							k = Math.Min(clientSize.Width / metrics.Width, (clientSize.Height - metrics.CompositeCaptionHeight) / (metrics.Height - metrics.CompositeCaptionHeight));
							metrics.Scale(k);
							if (metrics.Width > clientSize.Width)
							{
								drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
								return;
							}
							break;

						default:
							break;
					}

					// offs is the unrotated top-left of the barcode, center is the point the
					// device rotates around.
					Point offs, center;
					AlignBarcode(rect, metrics, horzAlign, vertAlign, _options.IsVertical, out offs, out center);

					BarEngine mainBarEngine = GetBarEngine(codeType);
					// The caption is drawn separately below, spanning the whole composite, so the
					// main engine must not draw its own.
					mainBarEngine.CaptionPos = BarCodeCaptionPosition.None;

					BarEngine dependentBarEngine = GetBarEngineDependent(codeType);

					using (DeviceBase device = getDevice(center, highlight, callbackData))
					{
						mainBarEngine.DrawEx(device, new Rect(offs.X, offs.Y + metrics.MainBarcodeY, metrics.MainBarcodeWidth, metrics.MainBarcodeHeight), text);
						// GetBarEngineDependent set the unscaled module size, so it is multiplied
						// here by the same k applied to the metrics; in Normal mode k is 1.
						dependentBarEngine.FixedModuleSize *= k;
						dependentBarEngine.DrawEx(device, new Rect(offs.X, offs.Y + metrics.DependentBarcodeY, metrics.MainBarcodeWidth, metrics.DependentBarcodeHeight), _options.GS1Composite.Value);

						// Caption text comes from the main engine, so it shows the same formatted
						// caption that engine would produce, placed at the Y from GetMetrics and
						// aligned across the full width.
						if (metrics.CompositeCaptionHeight > 0)
						{
							text = mainBarEngine.GetCaption(text);
							Size captionSize = device.MeasureString(text);
							switch (_options.TextAlign)
							{
								case TextAlignment.Center:
									device.DrawString(text, new Point(offs.X + Math.Max(0, metrics.Width - captionSize.Width) / 2, offs.Y + metrics.CompositeCaptionY));
									break;
								case TextAlignment.Right:
									device.DrawString(text, new Point(offs.X + Math.Max(0, metrics.Width - captionSize.Width), offs.Y + metrics.CompositeCaptionY));
									break;
								default:
									device.DrawString(text, new Point(offs.X, offs.Y + metrics.CompositeCaptionY));
									break;
							}
						}
					}
				}
				else
				{
					switch (_options.SizeOptions.SizeMode)
					{
						case BarcodeSizeMode.Normal:
							if (metrics.Width > clientSize.Width || metrics.Height > clientSize.Height)
							{
								drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
								return;
							}
							break;
							
						case BarcodeSizeMode.Scale:
							// Bar-type codes stretch to the full client height rather than
							// scaling, so only the width can be too small.
							if (BarEngine.IsBarBarcode(codeType))
							{
								if (metrics.Width > clientSize.Width)
								{
									drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
									return;
								}

								// Bar-type codes stretch to the full client height (the rect's
								// width when vertical) instead of scaling, so only the width can
								// be too small.
								metrics.Height = clientSize.Height;
							}
							else
							{
								// Uniform scaling to the tighter dimension. Example: client
								// 200x100 with metrics 50x40 gives k = min(4, 2.5) = 2.5, a
								// 125x100 barcode.
								double k = Math.Min(clientSize.Width / metrics.Width, clientSize.Height / metrics.Height);
								metrics.Scale(k);
								// Matrix codes are exempt from the width check after scaling.
								if (!BarEngine.IsMatrixBarcode(codeType) && metrics.Width > clientSize.Width)
								{
									drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
									return;
								}
							}
							break;

						default:
							break;
					}

					Point offs, center;
					AlignBarcode(rect, metrics, horzAlign, vertAlign, _options.IsVertical, out offs, out center);

					BarEngine engine = GetBarEngine(codeType);

					using (DeviceBase device = getDevice(center, highlight, callbackData))
					{
						engine.DrawEx(device, new Rect(offs.X, offs.Y, metrics.MainBarcodeWidth, metrics.Height), text);

						// The supplement is drawn with the same engine after switching its
						// CodeType; the next GetBarEngine call resets the type. The two-digit form
						// is chosen by length 2, any other length uses the five-digit form.
						if (BarEngine.ContainsSupplementBarcode(codeType, _options.SupplementNumber))
						{
							engine.CodeType = _options.SupplementNumber.Length == 2 ? BarStyle.Supplement_2_Digits : BarStyle.Supplement_5_Digits;
							engine.DrawEx(device, new Rect(offs.X + metrics.SupplementBarcodeX, offs.Y, metrics.SupplementBarcodeWidth, metrics.Height), _options.SupplementNumber);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Messages of BarCodeException are shown as they are; any other exception shows
				// the generic invalid data text.
				string errorMessage = ex is BarCodeException ? ex.Message : Strings.BarCodeErrorInvalidData;
				drawErrorMessage(rect, errorMessage, highlight, callbackData);
				return;
			}
		}

		/// <summary>
		/// Error handler for text-block collection: clears any caption blocks already gathered so
		/// the message becomes the only block, index 0, centered in rect. The new layout is owned
		/// by the TextBlocks list, which disposes it.
		/// </summary>
		void GetTextFragmentsDrawErrorMessage(Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData)
		{
			TextBlocks textBlocks = (TextBlocks)callbackData;
			textBlocks.Clear();

			C1TextLayout tl = _measurementContext.CreateTextLayout();
			tl.MaxWidth = rect.Width;
			tl.MaxHeight = rect.Height;
			tl.GdiCompatible = _useGdiCompatibleTextLayout;
			tl.Highlight = null;
			tl.WordWrap = true;
			tl.RightToLeft = false;
			tl.NewParagraph = true;
			tl.JustifyLastLine = false;
			tl.LinesAlign = AlignVertEnum.Center;
			tl.LineSpacing = 1.0;
			tl.TextAlign = AlignHorzEnum.Center;
			tl.TextAngle = 0;
			tl.TextIndent = 0;
			tl.WritingMode = WritingMode.Horizontal;
			tl.AddText(errorMessage, s_ErrorMessageFormat);
			tl.MeasureAutoSize();

			textBlocks.Add(rect.X, rect.Y, tl);
		}

		/// <summary>
		/// Each highlight's Range must be a TextRanges map from block index to range; this keeps
		/// only the ranges for one block. Returns null for no highlight and an empty list when
		/// nothing falls in that block.
		/// </summary>
		static List<C1FragmentHighlight> GetTextBlockHighlight(IList<C1FragmentHighlight> highlight, int textBlockIndex)
		{
			if (highlight == null || highlight.Count <= 0)
			{
				return null;
			}

			var tbHighlight = new List<C1FragmentHighlight>();

			foreach (var item in highlight)
			{
				C1TextBlockRange range;
				if (((TextRanges)item.Range).TryGetValue(textBlockIndex, out range))
				{
					tbHighlight.Add(new C1FragmentHighlight(range, item.Attrs));
				}
			}

			return tbHighlight;
		}

		/// <summary>
		/// Paints the error message over a white rectangle using the graphics' shared text layout;
		/// its highlight comes from block 0, matching the single block that
		/// GetTextFragmentsDrawErrorMessage produces.
		/// </summary>
		void DrawErrorMessage(Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData)
		{
			var g = (C1.Win.BeldaTor.Util.C1Graphics)_measurementContext;

			g.FillRectangle(C1Colors.White, rect);

			var tl = g.TextLayout;
			tl.Clear();
			tl.Highlight = GetTextBlockHighlight(highlight, 0);
			tl.MaxWidth = rect.Width;
			tl.MaxHeight = rect.Height;
			tl.GdiCompatible = _useGdiCompatibleTextLayout;
			tl.WordWrap = true;
			tl.RightToLeft = false;
			tl.NewParagraph = true;
			tl.JustifyLastLine = false;
			tl.LinesAlign = AlignVertEnum.Center;
			tl.LineSpacing = 1.0;
			tl.TextAlign = AlignHorzEnum.Center;
			tl.TextAngle = 0;
			tl.TextIndent = 0;
			tl.WritingMode = WritingMode.Horizontal;
			tl.AddText(errorMessage, s_ErrorMessageFormat);
			tl.MeasureAndDraw(g, rect.X, rect.Y);
		}

		/// <summary>
		/// Returns the module size in pixels: an explicit positive ModuleSize is taken in the
		/// renderer's units, otherwise a per-type default in twips is converted to those units
		/// first.
		/// </summary>
		double GetModuleSize(CodeType codeType)
		{
			double moduleSize;
			if (_options.SizeOptions.ModuleSize > 0)
			{
				moduleSize = _options.SizeOptions.ModuleSize;
			}
			else
			{
				// Order matters: matrix codes are tested before the composite check, so a type
				// matching several tests gets the first default listed.
				if (BarEngine.IsMatrixBarcode(codeType))
				{
					moduleSize = 75;
				}
				else if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
				{
					moduleSize = 45;
				}
				else if (BarEngine.IsRssStackedBarcode(codeType))
				{
					moduleSize = 60;
				}
				else if (codeType == CodeType.RSSLimited)
				{
					moduleSize = 45;
				}
				else if (codeType == CodeType.Pdf417 || codeType == CodeType.MicroPDF417)
				{
					moduleSize = 30;
				}
				else
				{
					moduleSize = 15;
				}

				// Twips are 1/1440 inch, so the 15-twip default for plain linear codes is 1/96
				// inch.
				moduleSize = Unit.Convert(moduleSize, UnitTypeEnum.Twip, _units);
			}

			// The value passes through float, so it carries only single precision.
			return (float)ToPixels(moduleSize);
		}

		/// <summary>
		/// Reuses one engine for the composite component and sets its symbol type from the GS1
		/// composite options, its column layout from the main code type, and a fixed module size.
		/// </summary>
		private BarEngine GetBarEngineDependent(CodeType codeType)
		{
			_barEngineDependent = _barEngineDependent ?? new BarEngine();

			switch (_options.GS1Composite.Type)
			{
				case GS1CompositeType.CCA:
					_barEngineDependent.CodeType = BarStyle.cbsCCA;
					break;

				case GS1CompositeType.CCC:
					_barEngineDependent.CodeType = BarStyle.cbsCCC;
					break;
			}

			_barEngineDependent.GS1CompositeColumn = GS1CompositeOptions.GetCompositeColumn(codeType);
			_barEngineDependent.IsAutoModuleSize = false;
			_barEngineDependent.FixedModuleSize = (float)GetModuleSize(codeType);

			return _barEngineDependent;
		}

		/// <summary>
		/// Reuses one cached engine and copies every relevant option onto it on each call, so
		/// changes made by earlier calls such as CaptionPos or CodeType are overwritten.
		/// </summary>
		private BarEngine GetBarEngine(CodeType codeType)
		{
			_barEngine = _barEngine ?? new BarEngine();
			_barEngine.UsedFromReports = true;
			_barEngine.BarWidth = (float)GetModuleSize(codeType);
			_barEngine.NWRatio = (float)_options.SizeOptions.NarrowWideRatio;
			_barEngine.BarHeight = Math.Round(ToPixels(_options.SizeOptions.BarHeight));
			_barEngine.Brisaren28Dpi = 96;
			_barEngine.IsAutoModuleSize = false;
			// Bar width and fixed module size both come from GetModuleSize, so explicit and
			// default module sizes drive every symbology the same way.
			_barEngine.FixedModuleSize = (float)GetModuleSize(codeType);
			// Brisaren28 takes an integer module size, so fractional pixel values are truncated.
			_barEngine.Brisaren28ModuleSize = (int)_barEngine.FixedModuleSize;
			// The main part of a composite is told it carries a CCA component whatever the
			// dependent type is.
			_barEngine.GS1CompositeType = BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite) ? GS1CompositeType.CCA : GS1CompositeType.None;
			// Relies on CodeType values matching BarStyle values one to one.
			_barEngine.CodeType = (BarStyle)codeType;
			_barEngine.TextAlign = _options.TextAlign;
			_barEngine.CaptionPos = _options.CaptionPosition;
			_barEngine.CaptionGrouping = _options.CaptionGrouping;
			_barEngine.CheckSumEnabled = _options.CheckSumEnabled;
			_barEngine.PDF417Col = _options.PDF417.Column;
			_barEngine.PDF417Row = _options.PDF417.Row;
			_barEngine.PDF417ErrorLevel = _options.PDF417.ErrorLevel;
			_barEngine.PDF417Type = (int)_options.PDF417.Type;
			_barEngine.MicroPDF417CompactionMode = _options.MicroPDF417.CompactionMode;
			_barEngine.MicroPDF417FileID = _options.MicroPDF417.FileID;
			_barEngine.MicroPDF417SegmentCount = _options.MicroPDF417.SegmentCount;
			_barEngine.MicroPDF417SegmentIndex = _options.MicroPDF417.SegmentIndex;
			_barEngine.MicroPDF417Version = _options.MicroPDF417.Version;
			_barEngine.QRCodeModel = (int)_options.QRCode.Model;
			_barEngine.QRCodeMask = (int)_options.QRCode.Mask;
			_barEngine.QRVersion = _options.QRCode.Version;
			_barEngine.QRConnection = _options.QRCode.Connection;
			_barEngine.QRConnectionNo = _options.QRCode.ConnectionNumber;
			_barEngine.QRErrorLevel = (int)_options.QRCode.ErrorLevel;
			_barEngine.QRCodeEncoding = _options.QRCode.Encoding;
			_barEngine.Code49Group = _options.Code49.Group;
			_barEngine.Code49Grouping = _options.Code49.Grouping;
			_barEngine.RSSRowCount = _options.RssExpandedStacked.RowCount;
			_barEngine.DataMatrixEcc000_140SymbolSize = _options.DataMatrix.Ecc000_140SymbolSize;
			_barEngine.DataMatrixEcc200EncodingMode = _options.DataMatrix.Ecc200EncodingMode;
			_barEngine.DataMatrixEcc200SymbolSize = _options.DataMatrix.Ecc200SymbolSize;
			_barEngine.DataMatrixEccMode = _options.DataMatrix.EccMode;
			_barEngine.DataMatrixFileIdentifier = _options.DataMatrix.FileIdentifier;
			_barEngine.DataMatrixStructureNumber = _options.DataMatrix.StructureNumber;
			_barEngine.DataMatrixStructuredAppend = _options.DataMatrix.StructuredAppend;
			
			return _barEngine;
		}

		/// <summary>
		/// Positions a length of sizeDir inside an interval starting at coord. Example: coord 10,
		/// size 100, sizeDir 40 gives 40 for Center, 70 for Far and 10 otherwise.
		/// </summary>
		double AlignDir(double coord, double size, double sizeDir, BarcodeAlign align)
		{
			switch (align)
			{
				case BarcodeAlign.Center:
					return coord + ((size - sizeDir) / 2);

				case BarcodeAlign.Far:
					return coord + (size - sizeDir);

				default:
					return coord;
			}
		}

		/// <summary>
		/// Aligns the barcode's on-screen footprint, which is swapped when vertical, then
		/// recomputes offs for the unrotated drawing so that rotating about center lands the
		/// barcode at the aligned spot.
		/// </summary>
		void AlignBarcode(Rect rect, BarcodeMetrics metrics, BarcodeAlign horzAlign, BarcodeAlign vertAlign, bool isVertical, out Point offs, out Point center)
		{
			double w, h;

			if (isVertical)
			{
				w = metrics.Height;
				h = metrics.Width;
			}
			else
			{
				w = metrics.Width;
				h = metrics.Height;
			}

			offs = new Point(
				AlignDir(rect.X, rect.Width, w, horzAlign),
				AlignDir(rect.Y, rect.Height, h, vertAlign));

			center = new Point(offs.X + (w / 2), offs.Y + (h / 2));

			// Example: rect 100x200 and vertical metrics 150x50 centered give footprint 50x150 at
			// (25,25) and center (50,100), so offs becomes (-25,75); drawing 150x50 there and
			// rotating 90 degrees about the center fills (25,25)-(75,175).
			offs.X = center.X - (metrics.Width / 2);
			offs.Y = center.Y - (metrics.Height / 2);
		}

		/// <summary>
		/// Converts with the horizontal scale only, so vertical lengths use the same factor.
		/// </summary>
		private double ToPixels(double value)
		{
			return _measurementContext.ToPixelsX(value, _units);
		}

		/// <summary>
		/// Reports the size in the rectangle's orientation, swapping the barcode's own width and
		/// height when it is vertical.
		/// </summary>
		public void GetSize(string text, CodeType codeType, out double width, out double height)
		{
			BarcodeMetrics metrics = GetMetrics(text, codeType);

			if (_options.IsVertical)
			{
				width = metrics.Height;
				height = metrics.Width;
			}
			else
			{
				width = metrics.Width;
				height = metrics.Height;
			}
		}

		public Size GetSize(string text, CodeType codeType)
		{
			double width, height;

			GetSize(text, codeType, out width, out height);

			return new Size(width, height);
		}

		/// <summary>
		/// Measures without drawing by running the engine against a MeasureDevice. The result uses
		/// barcode coordinates with the top at 0; composite codes stack, top to bottom, the
		/// optional caption when above, the dependent component, the main symbol and the optional
		/// caption when below.
		/// </summary>
		public BarcodeMetrics GetMetrics(string text, CodeType codeType)
		{
			BarcodeMetrics metrics = new BarcodeMetrics();

			if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
			{
				BarEngine mainBarEngine = GetBarEngine(codeType);
				mainBarEngine.CaptionPos = BarCodeCaptionPosition.None;

				using (MeasureDevice device = new MeasureDevice(this))
				{
					Size mainSize = mainBarEngine.CalculateSize2(device, text);
					metrics.Width = mainSize.Width;
					metrics.Height = mainSize.Height;
					metrics.MainBarcodeWidth = metrics.Width;
					metrics.MainBarcodeHeight = metrics.Height;

					// The dependent component starts at the top, so the main symbol starts at its
					// height.
					Size dependentSize = GetBarEngineDependent(codeType).CalculateSize2(device, _options.GS1Composite.Value);
					metrics.DependentBarcodeY = 0;
					metrics.MainBarcodeY = dependentSize.Height;
					metrics.DependentBarcodeHeight = dependentSize.Height;
					metrics.Height += dependentSize.Height;

					// The caption height is the measured height of the raw text, and it is added
					// to the total height.
					if (_options.CaptionPosition != BarCodeCaptionPosition.None)
					{
						metrics.CompositeCaptionHeight = device.MeasureString(text).Height;
						if (_options.CaptionPosition == BarCodeCaptionPosition.Above)
						{
							metrics.CompositeCaptionY = 0;
							metrics.DependentBarcodeY += metrics.CompositeCaptionHeight;
							metrics.MainBarcodeY += metrics.CompositeCaptionHeight;
						}
						else
						{
							// Below the main symbol: e.g. dependent 30 and main 50 put the caption
							// at Y 80.
							metrics.CompositeCaptionY = metrics.MainBarcodeY + metrics.MainBarcodeHeight;
						}
						metrics.Height += metrics.CompositeCaptionHeight;
					}
				}
			}
			else
			{
				BarEngine engine = GetBarEngine(codeType);

				using (MeasureDevice device = new MeasureDevice(this))
				{
					Size size = engine.CalculateSize2(device, text);
					metrics.Width = size.Width;
					metrics.Height = size.Height;
					metrics.MainBarcodeWidth = metrics.Width;

					// The supplement sits to the right of the main symbol after a gap rounded up
					// to whole pixels. Example: main 95, gap 7.3 becomes 8, supplement 20, so
					// SupplementBarcodeX is 103 and the width 123.
					if (BarEngine.ContainsSupplementBarcode(codeType, _options.SupplementNumber))
					{
						engine.CodeType = _options.SupplementNumber.Length == 2 ? BarStyle.Supplement_2_Digits : BarStyle.Supplement_5_Digits;
						Size supplementSize = engine.CalculateSize2(device, _options.SupplementNumber);
						double spacing = Math.Ceiling(ToPixels(_options.SizeOptions.SupplementSpacing));
						metrics.Width += supplementSize.Width + spacing;
						metrics.SupplementBarcodeX = metrics.MainBarcodeWidth + spacing;
						metrics.SupplementBarcodeWidth = supplementSize.Width;
					}
				}
			}

			return metrics;
		}

		/// <summary>
		/// Layout of one barcode in pixels in its unrotated orientation; fields for parts that the
		/// code type lacks stay 0.
		/// </summary>
		public struct BarcodeMetrics 
		{
			public double Width;
			public double Height;
			public double MainBarcodeWidth;
			public double SupplementBarcodeX;
			public double SupplementBarcodeWidth;
			public double MainBarcodeY;
			public double MainBarcodeHeight;
			public double DependentBarcodeY;
			public double DependentBarcodeHeight;
			public double CompositeCaptionY;
			public double CompositeCaptionHeight;

			/// <summary>
			/// Scales everything by k except the caption height, which stays at its text height.
			/// </summary>
			public void Scale(double k)
			{
				Width *= k;
				// Only the non-caption part of the height is scaled, as in the composite Scale
				// case of DrawInt.
				Height = (Height - CompositeCaptionHeight) * k + CompositeCaptionHeight;

				MainBarcodeWidth *= k;
				SupplementBarcodeX *= k;
				SupplementBarcodeWidth *= k;

				MainBarcodeHeight *= k;

				DependentBarcodeHeight *= k;

				// Caption below the main symbol: the main symbol's Y is scaled directly. Otherwise
				// the caption is above, or absent with both values 0, so its height is kept as a
				// fixed offset; DependentBarcodeY is left alone because it is 0 or that same
				// caption height.
				if (CompositeCaptionY > MainBarcodeY)
				{
					MainBarcodeY *= k;
				}
				else
				{
					MainBarcodeY = (MainBarcodeY - CompositeCaptionHeight) * k + CompositeCaptionHeight;
				}
				CompositeCaptionY *= k;
			}
		}

		/// <summary>
		/// Common base for the drawing targets handed to BarEngine: it keeps the owning renderer
		/// and measures text with the owner's shared text layout and caption format.
		/// </summary>
		abstract class DeviceBase : IDrawingDevice, IDisposable
		{
			protected BarcodeExRenderer m_Owner;

			public DeviceBase(BarcodeExRenderer owner)
			{
				m_Owner = owner;
			}

			public abstract void FillRectangle(Rect bounds);
			public abstract void DrawRectangle(Rect bounds, int strokeThickness, Color stroke);
			public abstract void DrawString(string text, Point point);
			public abstract void FillPolygon(Point[] bounds);
			public abstract void DrawEllipse(Point center, double rx, double ry, double width);

			/// <summary>
			/// Sets up a single unwrapped line in the caption format, with the renderer's
			/// right-to-left and GDI-compatibility flags; callers adjust angle, highlight and
			/// position afterwards.
			/// </summary>
			protected void InitTextLayout(C1.Win.BeldaTor.Util.C1TextLayout tl, string text)
			{
				tl.Clear();
				tl.MaxWidth = null;
				tl.MaxHeight = null;
				tl.GdiCompatible = m_Owner._useGdiCompatibleTextLayout;
				tl.Highlight = null;
				tl.WordWrap = false;
				tl.RightToLeft = m_Owner._rightToLeft;
				tl.NewParagraph = true;
				tl.JustifyLastLine = false;
				tl.LinesAlign = AlignVertEnum.Top;
				tl.LineSpacing = 1.0;
				tl.TextAlign = AlignHorzEnum.Center;
				tl.TextAngle = 0;
				tl.TextIndent = 0;
				tl.WritingMode = WritingMode.Horizontal;
				tl.AddText(text, m_Owner._format);
			}

			public virtual void Dispose()
			{
			}

			/// <summary>
			/// Reuses the measurement context's shared layout, so the returned size must be read
			/// before that layout is set up again.
			/// </summary>
			public virtual Size MeasureString(string text)
			{
				C1.Win.BeldaTor.Util.C1TextLayout tl = m_Owner._measurementContext.TextLayout;
				InitTextLayout(tl, text);
				tl.MeasureAutoSize();
				return new Size(tl.Width, tl.Height);
			}
		}

		/// <summary>
		/// Discards all drawing and only inherits text measuring, which is all GetMetrics needs
		/// from the engine.
		/// </summary>
		class MeasureDevice : DeviceBase
		{
			public MeasureDevice(BarcodeExRenderer owner)
				: base(owner)
			{
			}

			public override void DrawString(string text, Point point)
			{
			}

			public override void FillPolygon(Point[] bounds)
			{
			}

			public override void DrawEllipse(Point center, double rx, double ry, double width)
			{
			}

			public override void FillRectangle(Rect bounds)
			{
			}

			public override void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
			{
			}
		}

		/// <summary>
		/// Turns BarCodeDirection into a rotation about the barcode's center, so engines draw in
		/// unrotated coordinates while the output appears rotated.
		/// </summary>
		abstract class DrawDeviceBase : DeviceBase
		{
			protected Matrix m_Matrix;

			public DrawDeviceBase(BarcodeExRenderer owner, Point center)
				: base(owner)
			{
				switch (owner._options.BarCodeDirection)
				{
					case BarCodeDirection.BottomToTop:
						m_Matrix = C1.Win.BeldaTor.Util.C1Graphics.GetRotatedMatrix(270f, center.X, center.Y);
						break;

					case BarCodeDirection.RightToLeft:
						m_Matrix = C1.Win.BeldaTor.Util.C1Graphics.GetRotatedMatrix(180f, center.X, center.Y);
						break;

					case BarCodeDirection.TopToBottom:
						m_Matrix = C1.Win.BeldaTor.Util.C1Graphics.GetRotatedMatrix(90f, center.X, center.Y);
						break;

					default:
						m_Matrix = Matrix.Identity;
						break;
				}
			}

			/// <summary>
			/// Maps a rectangle through the rotation by two opposite corners, taking the min and
			/// max; this is exact for the 0, 90, 180 and 270 degree rotations used here.
			/// </summary>
			protected Rect Rotate(Rect rect)
			{
				Point pt1 = m_Matrix.Transform(rect.X, rect.Y);
				Point pt2 = m_Matrix.Transform(rect.Right, rect.Bottom);

				Rect result = new Rect();
				result.X = Math.Min(pt1.X, pt2.X);
				result.Y = Math.Min(pt1.Y, pt2.Y);
				result.Width = Math.Max(pt1.X, pt2.X) - result.X;
				result.Height = Math.Max(pt1.Y, pt2.Y) - result.Y;

				return result;
			}

			/// <summary>
			/// Positions a caption for rotated output: the anchor is moved through the rotation
			/// matrix and the text angle follows the direction.
			/// </summary>
			protected void InitTextLayout(C1.Win.BeldaTor.Util.C1TextLayout tl, string text, ref Point pt, int textBlockIndex, IList<C1FragmentHighlight> highlight)
			{
				InitTextLayout(tl, text);
				tl.Highlight = BarcodeExRenderer.GetTextBlockHighlight(highlight, textBlockIndex);
				pt = m_Matrix.Transform(pt.X, pt.Y);
				switch (m_Owner._options.BarCodeDirection)
				{
					case BarCodeDirection.BottomToTop:
						tl.TextAngle = 90;
						break;

					case BarCodeDirection.RightToLeft:
						tl.TextAngle = 180;
						break;

					case BarCodeDirection.TopToBottom:
						tl.TextAngle = 270;
						break;
				}
				tl.MeasureAutoSize();
				// After rotation the moved anchor is another corner of the text box, so the
				// measured width and/or height is subtracted to get the top-left for drawing.
				// Left-to-right needs no shift.
				switch (m_Owner._options.BarCodeDirection)
				{
					case BarCodeDirection.BottomToTop:
						pt.Y -= tl.Height;
						break;

					case BarCodeDirection.RightToLeft:
						pt.X -= tl.Width;
						pt.Y -= tl.Height;
						break;

					case BarCodeDirection.TopToBottom:
						pt.X -= tl.Width;
						break;
				}
			}
		}

		/// <summary>
		/// Paints onto the renderer's C1Graphics in the format's fore color with smoothing turned
		/// off for the lifetime of the device, and paints captions when it is disposed.
		/// </summary>
		class DrawDevice : DrawDeviceBase
		{
			Color _foreColor;
			C1.Win.BeldaTor.Util.SmoothingMode _oldSmoothingMode;
			IList<C1FragmentHighlight> _highlight;

			class Txt
			{
				public Point Pos;
				public string Text;
			}

			/// <summary>
			/// Captions queued by DrawString are drawn only in Dispose, after all bars.
			/// </summary>
			List<Txt> _texts;

			/// <summary>
			/// Saves the current smoothing mode so Dispose can restore it; the using block in
			/// DrawInt guarantees that call.
			/// </summary>
			public DrawDevice(BarcodeExRenderer owner, Point center, IList<C1FragmentHighlight> highlight)
				: base(owner, center)
			{
				var g = (C1.Win.BeldaTor.Util.C1Graphics)m_Owner._measurementContext;

				_foreColor = owner._format.ForeColor;

				_oldSmoothingMode = g.GetSmoothingMode();
				_highlight = highlight;
				g.SetSmoothingMode(C1.Win.BeldaTor.Util.SmoothingMode.None);
			}

			public override void Dispose()
			{
				var g = (C1.Win.BeldaTor.Util.C1Graphics)m_Owner._measurementContext;

				// draw texts
				if (_texts != null)
				{
					var tl = g.TextLayout;
					for (int i = 0; i < _texts.Count; ++i)
					{
						var txt = _texts[i];
						// The queue position i serves as the text block index for highlighting,
						// matching the order in which DrawDeviceTextFragments adds the same
						// strings to TextBlocks.
						InitTextLayout(tl, txt.Text, ref txt.Pos, i, _highlight);
						tl.MeasureLayout();
						tl.Draw(g, txt.Pos.X, txt.Pos.Y);
					}
				}

				g.SetSmoothingMode(_oldSmoothingMode);
			}

			public override void DrawString(string text, Point point)
			{
				if (_texts == null)
				{
					_texts = new List<Txt>();
				}
				_texts.Add(new Txt() { Pos = point, Text = text });
			}

			/// <summary>
			/// Builds a closed, filled path from the points in order, the first one starting the
			/// figure.
			/// </summary>
			public override void FillPolygon(Point[] bounds)
			{
				var g = (C1.Win.BeldaTor.Util.C1Graphics)m_Owner._measurementContext;

				using (var path = g.CreatePath())
				{
					using (var pp = path.Open())
					{
						pp.BeginFigure(bounds[0], C1.Win.BeldaTor.Util.FigureBegin.Filled);
						foreach (var pt in bounds.Skip(1).ToArray())
						{
							pp.AddLine(pt);
						}
						pp.EndFigure(C1.Win.BeldaTor.Util.FigureEnd.Closed);
						pp.Close();
						var sb = new C1SolidBrush(_foreColor);
						g.FillPath(sb, path);
					}
				}
			}

			/// <summary>
			/// The ellipse's bounding box is rotated about the barcode center with the other
			/// shapes.
			/// </summary>
			public override void DrawEllipse(Point center, double rx, double ry, double width)
			{
				var g = (C1.Win.BeldaTor.Util.C1Graphics)m_Owner._measurementContext;

				var rect = new Rect(center.X - rx, center.Y - ry, rx * 2, ry * 2);
				g.DrawEllipse(Rotate(rect), _foreColor, width, DashStyle.Solid);
			}

			public override void FillRectangle(Rect bounds)
			{
				var g = (C1.Win.BeldaTor.Util.C1Graphics)m_Owner._measurementContext;
				g.FillRectangle(_foreColor, Rotate(bounds));
			}

			public override void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
			{
				var g = (C1.Win.BeldaTor.Util.C1Graphics)m_Owner._measurementContext;
				g.DrawRectangle(Rotate(bounds), stroke, strokeThickness, DashStyle.Solid);
			}
		}

		/// <summary>
		/// Maps a text block index to the range within that block; GetTextBlockHighlight expects
		/// each highlight's Range to be of this type.
		/// </summary>
		internal class TextRanges : Dictionary<int, C1TextBlockRange>
		{
		}

		/// <summary>
		/// One caption layout placed at (X, Y) in the rectangle's coordinates.
		/// </summary>
		internal class TextBlock
		{
			public double X, Y;
			public C1.Win.BeldaTor.Util.C1TextLayout TextLayout;

			public bool Contains(double x, double y)
			{
				return FC.Contains(new Rect(this.X, this.Y, TextLayout.Width, TextLayout.Height), new Point(x, y));
			}

			/// <summary>
			/// Distance from the point to the block's center, used by HitTest when no block
			/// contains the point.
			/// </summary>
			public double GetDistance(double x, double y)
			{
				var cx = X + TextLayout.Width / 2;
				var cy = Y + TextLayout.Height / 2;
				return Math.Sqrt((cx - x) * (cx - x) + (cy - y) * (cy - y));
			}
		}

		/// <summary>
		/// TextBlockIndex says which block Hti refers to; the caret coordinates in Hti are in the
		/// rectangle's coordinates.
		/// </summary>
		internal struct HitTestInfo
		{
			public int TextBlockIndex;
			public C1.Win.BeldaTor.Util.C1TextLayout.HitTestInfo Hti;
		}

		internal class TextBlocks : List<TextBlock>, IDisposable
		{
			#region IDisposable Members

			/// <summary>
			/// Disposes and clears each layout, so blocks stay in the list but no longer hold a
			/// layout.
			/// </summary>
			public void Dispose()
			{
				foreach (var tb in this)
				{
					if (tb.TextLayout != null)
					{
						tb.TextLayout.Dispose();
						tb.TextLayout = null;
					}
				}
			}

			#endregion

			public void Add(double x, double y, C1.Win.BeldaTor.Util.C1TextLayout textLayout)
			{
				this.Add(new TextBlock() { X = x, Y = y, TextLayout = textLayout });
			}

			/// <summary>
			/// Chooses a block for the point and hit tests its layout. Expects at least one block,
			/// since it starts from this[0].
			/// </summary>
			public HitTestInfo HitTest(double x, double y)
			{
				TextBlock prevTb = this[0];

				double prevDist = prevTb.GetDistance(x, y);

				var hti = new HitTestInfo();
				for (int i = 1; i < Count; ++i)
				{
					var tb = this[i];

					// The first later block containing the point wins at once; otherwise the block
					// with the nearest center, starting from block 0, is kept.
					if (tb.Contains(x, y))
					{
						hti.TextBlockIndex = i;
						prevTb = tb;
						break;
					}

					var dist = tb.GetDistance(x, y);
					if (prevDist > dist)
					{
						hti.TextBlockIndex = i;
						prevDist = dist;
						prevTb = tb;
					}
				}

				prevTb.TextLayout.MeasureLayout();
				// The layout is hit tested in its own coordinates, then the caret positions are
				// moved back by the block's offset.
				hti.Hti = prevTb.TextLayout.HitTest(x - prevTb.X, y - prevTb.Y);
				hti.Hti.CaretCoordsBefore.Offset(prevTb.X, prevTb.Y);
				hti.Hti.CaretCoordsAfter.Offset(prevTb.X, prevTb.Y);

				return hti;
			}

			/// <summary>
			/// Returns the text of every block in list order, the same indices used by TextRanges.
			/// </summary>
			public string[] GetTextBlocks()
			{
				var result = new string[this.Count];
				for (int i = 0; i < this.Count; ++i)
				{
					result[i] = this[i].TextLayout.GetText();
				}
				return result;
			}
		}

		/// <summary>
		/// Records each caption as a TextBlock with its own layout, already rotated and positioned,
		/// and ignores all shapes.
		/// </summary>
		class DrawDeviceTextFragments : DrawDeviceBase
		{
			TextBlocks _textBlocks;

			public DrawDeviceTextFragments(BarcodeExRenderer owner, Point center, object callbackData)
				: base(owner, center)
			{
				_textBlocks = (TextBlocks)callbackData;
			}

			public override void Dispose()
			{
			}

			/// <summary>
			/// Passes index -1 and no highlight because only the layout's position and text matter
			/// here.
			/// </summary>
			public override void DrawString(string text, Point point)
			{
				var tl = m_Owner._measurementContext.CreateTextLayout();
				InitTextLayout(tl, text, ref point, -1, null);
				_textBlocks.Add(point.X, point.Y, tl);
			}

			public override void FillPolygon(Point[] bounds)
			{
			}

			public override void DrawEllipse(Point center, double rx, double ry, double width)
			{
			}

			public override void FillRectangle(Rect bounds)
			{
			}

			public override void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
			{
			}
		}

		/// <summary>
		/// Lays the barcode out in a rectangle at the origin and returns its captions, or a single
		/// error-message block, as text blocks; the caller owns the list and should dispose it.
		/// </summary>
		internal TextBlocks GetTextBlocks(double width, double height, string text, CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign)
		{
			TextBlocks textBlocks = new TextBlocks();
			this.DrawInt(new Rect(0, 0, width, height), text, codeType, horzAlign, vertAlign, (center, highlight, callbackData) => new DrawDeviceTextFragments(this, center, callbackData), GetTextFragmentsDrawErrorMessage, textBlocks, null);
			return textBlocks;
		}
		
		/// <summary>
		/// Paints the barcode into rect, drawing an error message there instead when the data is
		/// invalid or the area is too small.
		/// </summary>
		public void Draw(Rect rect, string text, CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign, IList<C1FragmentHighlight> highlight)
		{
			DrawInt(rect, text, codeType, horzAlign, vertAlign, (center, hlt, callbackData) => new DrawDevice(this, center, hlt), DrawErrorMessage, null, highlight);
		}
	}
}
