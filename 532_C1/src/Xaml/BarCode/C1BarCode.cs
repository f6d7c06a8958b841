using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using C1.BarCode;
using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.BarCode
{
	/// <summary>
	/// The C1BarCode is a control for creating barcodes.
	/// </summary>
	[TemplatePart(Name = C1BarCode.LayoutRootElementName, Type = typeof(Grid))]
	public partial class C1BarCode : Control, C1.BarCode.INotify
	{
		#region Dependency Properties

		/// <summary>
		/// Identifies the <see cref="FontSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FontSizeProperty =
			DependencyProperty.Register("FontSize", typeof(double), typeof(C1BarCode), new PropertyMetadata(12.0, OnFontSizePropertyChanged));

		private static void OnFontSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (double)e.OldValue;
			owner.OnFontPropertyChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the size of the caption font in points.
		/// </summary>
		/// <remarks>The caption font is measured in points.</remarks>
		/// <value>
		/// The size of the caption font in points.
		/// The default value is 12.
		/// </value>
		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Foreground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ForegroundProperty =
			DependencyProperty.Register("Foreground", typeof(Brush), typeof(C1BarCode), new PropertyMetadata(null, OnForegroundPropertyChanged));

		private static void OnForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (Brush)e.OldValue;
			owner.OnFontPropertyChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the brush used to determine how the barcode is drawn and to determine its color.
		/// </summary>
		public Brush Foreground
		{
			get { return (Brush)GetValue(ForegroundProperty); }
			set { SetValue(ForegroundProperty, value); }
		}

		/// <summary>
		/// Gets the actual width and height required for drawing barcodes.
		/// </summary>
		/// <remarks>
		/// In principle, C1BarCode is drawing according to Width and Height properties, but sometimes the necessary
		/// measures to draw exceed Width and Height. In this case, the actual size to be drawn is returned in
		/// the WholeSize property. Even if C1BarCode is AutoSize = True, WholeSize is equivalent to the actual
		/// drawing size.
		/// </remarks>
		public WholeSize WholeSize
		{
			get
			{
				return new WholeSize(_wholeWidth, _wholeHeight);
			}
		}

		/// <summary>
		/// Gets the exception that occurred during encoding.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The <see cref="EncodingException"/> property is valid when an unrecoverable exception occurs while
		/// performing the barcode drawing.
		/// </para>
		/// </remarks>
		public BarCodeException EncodingException
		{
			get
			{
				return _encodingException;
			}
		}

		/// <summary>
		/// Gets the control image.
		/// </summary>
		/// <remarks>Returns an image that represents itself as the control.</remarks>
		public Image Image
		{
			get
			{
				var result = new Image();
				RenderTargetBitmap img = new RenderTargetBitmap();
				img.RenderAsync(this);
				result.Source = img;
				return result;
			}
		}

		/// <summary>
		/// Identifies the <see cref="QuietZone"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty QuietZoneProperty =
			DependencyProperty.Register("QuietZone", typeof(C1.BarCode.QuietZone), typeof(C1BarCode), new PropertyMetadata(null, OnQuietZonePropertyChanged));

		private static void OnQuietZonePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.QuietZone)e.OldValue;
			owner.OnQuietZoneChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the margin to draw blanks around barcodes.
		/// </summary>
		/// <value>
		/// The <see cref="QuietZone"/> object.
		/// </value>
		public C1.BarCode.QuietZone QuietZone
		{
			get { return (C1.BarCode.QuietZone)this.GetValue(C1BarCode.QuietZoneProperty); }
			set { this.SetValue(C1BarCode.QuietZoneProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="QRCodeOptions"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty QRCodeOptionsProperty =
			DependencyProperty.Register("QRCodeOptions", typeof(C1.BarCode.QRCodeOptions), typeof(C1BarCode), new PropertyMetadata(null, OnQRCodeOptionsPropertyChanged));

		private static void OnQRCodeOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.QRCodeOptions)e.OldValue;
			owner.OnQRCodeOptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to QR code.
		/// </summary>
		/// <value>
		/// The <see cref="QRCodeOptions"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="QRCodeOptions"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.QRCodeOptions QRCodeOptions
		{
			get { return (C1.BarCode.QRCodeOptions)this.GetValue(C1BarCode.QRCodeOptionsProperty); }
			set { this.SetValue(C1BarCode.QRCodeOptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PDF417Options"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PDF417OptionsProperty =
			DependencyProperty.Register("PDF417Options", typeof(C1.BarCode.PDF417Options), typeof(C1BarCode), new PropertyMetadata(null, OnPDF417OptionsPropertyChanged));

		private static void OnPDF417OptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.PDF417Options)e.OldValue;
			owner.OnPDF417OptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to PDF 417.
		/// </summary>
		/// <value>
		/// The <see cref="PDF417Options"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="PDF417Options"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.PDF417Options PDF417Options
		{
			get { return (C1.BarCode.PDF417Options)this.GetValue(C1BarCode.PDF417OptionsProperty); }
			set { this.SetValue(C1BarCode.PDF417OptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Code49Options"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty Code49OptionsProperty =
			DependencyProperty.Register("Code49Options", typeof(C1.BarCode.Code49Options), typeof(C1BarCode), new PropertyMetadata(null, OnCode49OptionsPropertyChanged));

		private static void OnCode49OptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.Code49Options)e.OldValue;
			owner.OnCode49OptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to Code 49.
		/// </summary>
		/// <value>
		/// The <see cref="Code49Options"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="Code49Options"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.Code49Options Code49Options
		{
			get { return (C1.BarCode.Code49Options)this.GetValue(C1BarCode.Code49OptionsProperty); }
			set { this.SetValue(C1BarCode.Code49OptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="RssExpandedStackedOptions"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RssExpandedStackedOptionsProperty =
			DependencyProperty.Register("RssExpandedStackedOptions", typeof(C1.BarCode.RssExpandedStackedOptions), typeof(C1BarCode), new PropertyMetadata(null, OnRssExpandedStackedOptionsPropertyChanged));

		private static void OnRssExpandedStackedOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.RssExpandedStackedOptions)e.OldValue;
			owner.OnRssExpandedStackedOptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to RSS expanded stacked.
		/// </summary>
		/// <value>
		/// The <see cref="RssExpandedStackedOptions"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="RssExpandedStackedOptions"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.RssExpandedStackedOptions RssExpandedStackedOptions
		{
			get { return (C1.BarCode.RssExpandedStackedOptions)this.GetValue(C1BarCode.RssExpandedStackedOptionsProperty); }
			set { this.SetValue(C1BarCode.RssExpandedStackedOptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Code25intlvOptions"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty Code25intlvOptionsProperty =
			DependencyProperty.Register("Code25intlvOptions", typeof(C1.BarCode.Code25intlvOptions), typeof(C1BarCode), new PropertyMetadata(null, OnCode25intlvOptionsPropertyChanged));

		private static void OnCode25intlvOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.Code25intlvOptions)e.OldValue;
			owner.OnCode25intlvOptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to code 2 of 5 Interleaved.
		/// </summary>
		/// <value>
		/// The <see cref="Code25intlvOptions"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="Code25intlvOptions"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.Code25intlvOptions Code25intlvOptions
		{
			get { return (C1.BarCode.Code25intlvOptions)this.GetValue(C1BarCode.Code25intlvOptionsProperty); }
			set { this.SetValue(C1BarCode.Code25intlvOptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MicroPDF417Options"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MicroPDF417OptionsProperty =
			DependencyProperty.Register("MicroPDF417Options", typeof(C1.BarCode.MicroPDF417Options), typeof(C1BarCode), new PropertyMetadata(null, OnMicroPDF417OptionsPropertyChanged));

		private static void OnMicroPDF417OptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.MicroPDF417Options)e.OldValue;
			owner.OnMicroPDF417OptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to Micro PDF 417.
		/// </summary>
		/// <value>
		/// The <see cref="MicroPDF417Options"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="MicroPDF417Options"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.MicroPDF417Options MicroPDF417Options
		{
			get { return (C1.BarCode.MicroPDF417Options)this.GetValue(C1BarCode.MicroPDF417OptionsProperty); }
			set { this.SetValue(C1BarCode.MicroPDF417OptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="GS1CompositeOptions"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GS1CompositeOptionsProperty =
			DependencyProperty.Register("GS1CompositeOptions", typeof(C1.BarCode.GS1CompositeOptions), typeof(C1BarCode), new PropertyMetadata(null, OnGS1CompositeOptionsPropertyChanged));

		private static void OnGS1CompositeOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.GS1CompositeOptions)e.OldValue;
			owner.OnGS1CompositeOptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to GS1 composite barcode.
		/// </summary>
		/// <value>
		/// The <see cref="GS1CompositeOptions"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="GS1CompositeOptions"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.GS1CompositeOptions GS1CompositeOptions
		{
			get { return (C1.BarCode.GS1CompositeOptions)this.GetValue(C1BarCode.GS1CompositeOptionsProperty); }
			set { this.SetValue(C1BarCode.GS1CompositeOptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DataMatrixOptions"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DataMatrixOptionsProperty =
			DependencyProperty.Register("DataMatrixOptions", typeof(C1.BarCode.DataMatrixOptions), typeof(C1BarCode), new PropertyMetadata(null, OnDataMatrixOptionsPropertyChanged));

		private static void OnDataMatrixOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.DataMatrixOptions)e.OldValue;
			owner.OnDataMatrixOptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to Data Matrix.
		/// </summary>
		/// <value>
		/// The <see cref="DataMatrixOptions"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="DataMatrixOptions"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.DataMatrixOptions DataMatrixOptions
		{
			get { return (C1.BarCode.DataMatrixOptions)this.GetValue(C1BarCode.DataMatrixOptionsProperty); }
			set { this.SetValue(C1BarCode.DataMatrixOptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Ean128Fnc1Options"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty Ean128Fnc1OptionsProperty =
			DependencyProperty.Register("Ean128Fnc1Options", typeof(C1.BarCode.Ean128Fnc1Options), typeof(C1BarCode), new PropertyMetadata(null, OnEan128Fnc1OptionsPropertyChanged));

		private static void OnEan128Fnc1OptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.Ean128Fnc1Options)e.OldValue;
			owner.OnEan128Fnc1OptionsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the options related to EAN/UCC-128 with FNC1 code.
		/// </summary>
		/// <value>
		/// The <see cref="Ean128Fnc1Options"/> object.
		/// </value>
		/// <remarks>
		/// If the value of the <see cref="Ean128Fnc1Options"/> is changed, the display of the control is updated.
		/// You can customize the appearance of the control by changing this object.
		/// </remarks>
		public C1.BarCode.Ean128Fnc1Options Ean128Fnc1Options
		{
			get { return (C1.BarCode.Ean128Fnc1Options)this.GetValue(C1BarCode.Ean128Fnc1OptionsProperty); }
			set { this.SetValue(C1BarCode.Ean128Fnc1OptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Text"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(C1BarCode), new PropertyMetadata(null, OnTextPropertyChanged));

		private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (string)e.OldValue;
			owner.OnTextChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the string to encode.
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(C1BarCode.TextProperty); }
			set { SetValue(C1BarCode.TextProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MessageValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MessageValueProperty =
			DependencyProperty.Register("MessageValue", typeof(string), typeof(C1BarCode), new PropertyMetadata(null, OnMessageValuePropertyChanged));

		private static void OnMessageValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (string)e.OldValue;
			owner.OnMessageValueChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value usually used to display warning messages when calculating the check digits.
		/// </summary>
		public string MessageValue
		{
			get { return (string)GetValue(C1BarCode.MessageValueProperty); }
			set { SetValue(C1BarCode.MessageValueProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="AddNumber"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AddNumberProperty =
			DependencyProperty.Register("AddNumber", typeof(string), typeof(C1BarCode), new PropertyMetadata(null, OnAddNumberPropertyChanged));

		private static void OnAddNumberPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (string)e.OldValue;
			owner.OnAddNumberChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the Add''l number(Add-on) of the barcode.
		/// </summary>
		/// <remarks>
		/// If a valid add-on number is set, a narrow barcode will be drawn and a small vertical space will appear
		/// before the barcode.
		/// This property can be specified even if the space is 0 (zero).
		/// </remarks>
		/// <remarks>
		/// Valid addition numbers are:
		/// <list type="bullet">
		///		<item>If the barcode type is EAN-13, UPC-A, UPC-E0, UPC-E1: 2-digit additional number or 5-digit additional number.</item>
		///		<item>If the barcode type is EAN-8: 2-digit additional number or 5-digit additional number.</item>
		/// </list>
		/// If the barcode type is not a supported type, the additional number will be ignored and the barcode will be drawn normally.
		/// If the barcode type is supported, but the added number does not match the above, it will be drawn without an additional number
		/// (if there is a drawing space).
		/// </remarks>
		public string AddNumber
		{
			get { return (string)GetValue(C1BarCode.AddNumberProperty); }
			set { SetValue(C1BarCode.AddNumberProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CodeType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CodeTypeProperty =
			DependencyProperty.Register("CodeType", typeof(C1.BarCode.CodeType), typeof(C1BarCode), new PropertyMetadata(C1.BarCode.CodeType.Ansi39,
				OnCodeTypePropertyChanged));

		private static void OnCodeTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.CodeType)e.OldValue;
			owner.OnCodeTypeChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the symbology of barcodes to encode.
		/// </summary>
		public C1.BarCode.CodeType CodeType
		{
			get { return (C1.BarCode.CodeType)GetValue(C1BarCode.CodeTypeProperty); }
			set { SetValue(C1BarCode.CodeTypeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CaptionPosition"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionPositionProperty =
			DependencyProperty.Register("CaptionPosition", typeof(C1.BarCode.BarCodeCaptionPosition), typeof(C1BarCode),
				new PropertyMetadata(C1.BarCode.BarCodeCaptionPosition.None, OnCaptionPositionPropertyChanged));

		private static void OnCaptionPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.BarCodeCaptionPosition)e.OldValue;
			owner.OnCaptionPositionChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the text position with the barcode.
		/// </summary>
		/// <remarks>If <see cref="CaptionPosition"/> is set, the size of the entire barcode will be changed
		/// (if AutoSize = True).</remarks>
		public C1.BarCode.BarCodeCaptionPosition CaptionPosition
		{
			get { return (C1.BarCode.BarCodeCaptionPosition)GetValue(C1BarCode.CaptionPositionProperty); }
			set { SetValue(C1BarCode.CaptionPositionProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TextAlign"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextAlignProperty =
			DependencyProperty.Register("TextAlign", typeof(TextAlignment), typeof(C1BarCode), new PropertyMetadata(TextAlignment.Center,
				OnTextAlignPropertyChanged));

		private static void OnTextAlignPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (TextAlignment)e.OldValue;
			owner.OnTextAlignChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the position of the text depending the barcode.
		/// </summary>
		public TextAlignment TextAlign
		{
			get { return (TextAlignment)GetValue(C1BarCode.TextAlignProperty); }
			set { SetValue(C1BarCode.TextAlignProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CaptionGrouping"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionGroupingProperty =
			DependencyProperty.Register("CaptionGrouping", typeof(bool), typeof(C1BarCode), new PropertyMetadata(true,
				OnCaptionGroupingPropertyChanged));

		private static void OnCaptionGroupingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (bool)e.OldValue;
			owner.OnCaptionGroupingChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the characters of the caption are grouped in the barcode and can be merged.
		/// </summary>
		public bool CaptionGrouping
		{
			get { return (bool)GetValue(C1BarCode.CaptionGroupingProperty); }
			set { SetValue(C1BarCode.CaptionGroupingProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="BarDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BarDirectionProperty =
			DependencyProperty.Register("BarDirection", typeof(C1.BarCode.BarCodeDirection), typeof(C1BarCode),
				new PropertyMetadata(C1.BarCode.BarCodeDirection.LeftToRight, OnBarDirectionPropertyChanged));

		private static void OnBarDirectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (C1.BarCode.BarCodeDirection)e.OldValue;
			owner.OnBarDirectionChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the direction of the barcodes.
		/// </summary>
		public C1.BarCode.BarCodeDirection BarDirection
		{
			get { return (C1.BarCode.BarCodeDirection)GetValue(C1BarCode.BarDirectionProperty); }
			set { SetValue(C1BarCode.BarDirectionProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="FixLength"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FixLengthProperty =
			DependencyProperty.Register("FixLength", typeof(int), typeof(C1BarCode), new PropertyMetadata(-1,
				OnFixLengthPropertyChanged));

		private static void OnFixLengthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (int)e.OldValue;
			owner.OnFixLengthChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a fixed data length upon encoding.
		/// </summary>
		public int FixLength
		{
			get { return (int)GetValue(C1BarCode.FixLengthProperty); }
			set { SetValue(C1BarCode.FixLengthProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CheckSumEnabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckSumEnabledProperty =
			DependencyProperty.Register("CheckSumEnabled", typeof(bool), typeof(C1BarCode), new PropertyMetadata(true,
				OnCheckSumEnabledPropertyChanged));

		private static void OnCheckSumEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (bool)e.OldValue;
			owner.OnCheckSumEnabledChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether a check digit is output.
		/// </summary>
		public bool CheckSumEnabled
		{
			get { return (bool)GetValue(C1BarCode.CheckSumEnabledProperty); }
			set { SetValue(C1BarCode.CheckSumEnabledProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="EncodingExceptionTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EncodingExceptionTemplateProperty =
			DependencyProperty.Register("EncodingExceptionTemplate", typeof(DataTemplate), typeof(C1BarCode), null);

		/// <summary>
		/// Gets or sets a template with which an exception that has occurred in encoding is displayed.
		/// </summary>
		/// <remarks>
		/// If an exception occurs during encoding, the exception is embedded in the EncodingException property of
		/// the control, causing the exception to be displayed using the template specified for the EncodingExceptionTemplate.
		/// </remarks>
		public DataTemplate EncodingExceptionTemplate
		{
			get { return (DataTemplate)GetValue(C1BarCode.EncodingExceptionTemplateProperty); }
			set { SetValue(C1BarCode.EncodingExceptionTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="AutoSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoSizeProperty =
			DependencyProperty.Register("AutoSize", typeof(bool), typeof(C1BarCode), new PropertyMetadata(true,
				OnAutoSizePropertyChanged));

		private static void OnAutoSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (bool)e.OldValue;
			owner.OnAutoSizeChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to resize to accommodate the composition of the control
		/// according to the composition of the barcodes.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If AutoSize is set to True, C1BarCode sets the Width and Height properties internally according
		/// to the composition of the barcode to accommodate the size required for 1-dimensional barcode,
		/// 2-dimensional barcode drawing.
		/// </para>
		/// <para>
		/// If AutoSize = True, the WholeSize property will return a value equal to Width and Height (no corresponding
		/// calculations are performed even if Width and Height are set). If AutoSize = False, WholeSize
		/// returns the actual size of the barcode (in the World coordinate system, ignoring any ScaleX and ScaleY).
		/// </para>
		/// <para>
		/// If AutoSize = False and drawing characters would exceed Width and Height, barcodes can exceed the
		/// range of the control.
		/// </para>
		/// <para>
		/// If you want to rescale the barcode, you can transform it by using the RenderTransform property.
		/// In that case, it is recommended to use the composite transform (CompositeTransform) and use the
		/// TranslateX, TranslateY, ScaleX, and ScaleY properties. You can also use the rotate transform (RotateTransform)
		/// and use the Angle property to rotate the barcode.
		/// </para>
		/// </remarks>
		public bool AutoSize
		{
			get { return (bool)GetValue(C1BarCode.AutoSizeProperty); }
			set { SetValue(C1BarCode.AutoSizeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="BarHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BarHeightProperty =
			DependencyProperty.Register("BarHeight", typeof(double), typeof(C1BarCode), new PropertyMetadata(51.2,
				OnBarHeightPropertyChanged));

		private static void OnBarHeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (double)e.OldValue;
			owner.OnBarHeightChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the height of the bar to be drawn.
		/// </summary>
		/// <remarks>
		/// If BarHeight and Width are set, gaining AutoSize and CaptionPosition will result in bars that are
		/// larger than Width and Height. This is because all bars and letters are drawn.
		/// If you want to reshape a barcode, the appropriate property values (AutoSize to False, etc.) should be
		/// set and then the ScaleX and ScaleY properties should be used on the RenderTransform.
		/// </remarks>
		public double BarHeight
		{
			get { return (double)GetValue(C1BarCode.BarHeightProperty); }
			set { SetValue(C1BarCode.BarHeightProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ModuleSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ModuleSizeProperty =
			DependencyProperty.Register("ModuleSize", typeof(int), typeof(C1BarCode), new PropertyMetadata(1,
				OnModuleSizePropertyChanged));

		private static void OnModuleSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var owner = d as C1BarCode;
			var oldValue = (int)e.OldValue;
			owner.OnModuleSizeChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the standard bar width.
		/// </summary>
		/// <remarks>
		/// A larger value than the default value is set for the thickness of one module (the standard bar width)
		/// when drawing, which reduces the generation of zero-width bar and barcodes can be displayed larger overall.
		/// </remarks>
		public int ModuleSize
		{
			get { return (int)GetValue(C1BarCode.ModuleSizeProperty); }
			set { SetValue(C1BarCode.ModuleSizeProperty, value); }
		}

		#endregion

		#region Style Properties
		private Size _defaultSizeValue = new Size(150, 150);
		#endregion

		#region Constants
		private const double STANDARD_BARWIDTH = 0.012;
		private const double DefaultBarHeight = 40;
		private const float DefaultDpi = 96;
		internal const string LayoutRootElementName = "LayoutRoot";
		#endregion

		#region Variables
		private C1.BarCode.IDrawingDevice _context;
		private C1.BarCode.BarEngine _engine;
		private C1.BarCode.BarEngine _barEngineDependent;
		private Canvas _elementCanvas;
		private C1.BarCode.BarCodeException _encodingException;
		private Rect? _autoBounds;
		private float _wholeWidth;
		private float _wholeHeight;
		private C1.BarCode.IDrawingDevice _measureDevice;
		internal bool _isLoaded;
		internal Grid _elementLayoutRoot;
		#endregion

		#region Private Properties
		private bool IsVertical
		{
			get
			{
				return BarDirection == BarCodeDirection.BottomToTop || BarDirection == BarCodeDirection.TopToBottom;
			}
		}
		#endregion

		#region Consructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1BarCode"/> class.
		/// </summary>
		public C1BarCode()
		{
			this.DefaultStyleKey = typeof(C1BarCode);
			SetCustomDefaultValues();
		}
		#endregion

		#region Template

		/// <summary>
		/// Builds the visual tree of the control when a new template is applied.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();
			_isLoaded = true;
			_elementLayoutRoot = GetTemplateChild<Grid>(LayoutRootElementName, true, ref errors);
			if (_elementLayoutRoot != null)
			{
				InitializeLayoutRootPart();
			}

			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (this.Template == null)
				{
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
						"Template cannot be applied to C1BarCode.\nDetails: {0}", errors));
				}
			}
			else
			{
				OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		#endregion

		#region Override

		/// <summary>
		/// Called when the size of the control changes.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			_autoBounds = null;
			ApplyClip();
			Refresh();
		}
		/// <summary>
		/// Called after the template and its child elements have been generated.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			ApplyClip();
			Refresh();
		}
		/// <summary>
		/// Initializes the layout root part.
		/// </summary>
		private void InitializeLayoutRootPart()
		{
			if (_elementCanvas != null)
			{
				_elementCanvas.Children.Clear();
			}
			else
			{
				_elementCanvas = new Canvas();
				if (_elementLayoutRoot != null && !_elementLayoutRoot.Children.Contains(_elementCanvas))
				{
					_elementLayoutRoot.Children.Add(_elementCanvas);
				}
			}

			if (_context == null)
			{
				var font = new C1Font();
				var color = this.Foreground != null && this.Foreground is SolidColorBrush ? (this.Foreground as SolidColorBrush).Color : Colors.Black;
				_context = new DrawingDevice(_elementCanvas, font, color, color, BarDirection, CalculateOutBounds());
			}
		}
		/// <summary>
		/// Initializes the options.
		/// </summary>
		private void InitializeOptions()
		{
			if (QRCodeOptions == null)
			{
				QRCodeOptions = new C1.BarCode.QRCodeOptions();
			}

			if (PDF417Options == null)
			{
				PDF417Options = new C1.BarCode.PDF417Options();
			}

			if (MicroPDF417Options == null)
			{
				MicroPDF417Options = new C1.BarCode.MicroPDF417Options();
			}

			if (Code49Options == null)
			{
				Code49Options = new C1.BarCode.Code49Options();
			}

			if (RssExpandedStackedOptions == null)
			{
				RssExpandedStackedOptions = new C1.BarCode.RssExpandedStackedOptions();
			}

			if (Code25intlvOptions == null)
			{
				Code25intlvOptions = new C1.BarCode.Code25intlvOptions();
			}

			if (GS1CompositeOptions == null)
			{
				GS1CompositeOptions = new C1.BarCode.GS1CompositeOptions();
			}

			if (DataMatrixOptions == null)
			{
				DataMatrixOptions = new C1.BarCode.DataMatrixOptions();
			}

			if (Ean128Fnc1Options == null)
			{
				Ean128Fnc1Options = new C1.BarCode.Ean128Fnc1Options();
			}
		}
		/// <summary>
		/// Applies a clip to the control.
		/// </summary>
		private void ApplyClip()
		{
			CalculateOutBounds();
			if (_elementLayoutRoot != null)
			{
				_elementLayoutRoot.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, this.Width, this.Height) };
			}
		}
		/// <summary>
		/// Refreshes the control.
		/// </summary>
		private void Refresh()
		{
			if (_engine == null || _context == null)
			{
				return;
			}

			if (_elementCanvas != null)
			{
				_elementCanvas.Children.Clear();
			}

			if (!string.IsNullOrEmpty(Text))
			{
				ApplyClip();
				Rect bounds = CalculateOutBounds();
				if (IsCompositeBarcode())
				{
					// A composite barcode is drawn with two engines. The dependent CC-A/CC-B
					// component comes first and the main linear symbol second, and the order of
					// the engines matches the order of barcodeData and barcodeBounds.
					var barEngineDepnedent = GetBarEngineDependent();
					var barEngine = GetBarEngine();
					var barEngines = new[] { barEngineDepnedent, barEngine };
					var barcodeData = new[] { GS1CompositeOptions.Value, Text };
					bounds = this.Rotate(bounds);
					double captionHeight = _context.MeasureString(Text).Height;

					try
					{
						Rect[] barcodeBounds;
						double moduleSize;
						// Both parts must share one module size so the composite component lines
						// up with the main symbol. The computed value is applied to both engines
						// below.
						BarEngine.CalculateCompositeBarcodeSize(_measureDevice, bounds, CaptionPosition, (float)captionHeight, this.BarDirection, barEngines, barcodeData, false, out barcodeBounds, out moduleSize);

						barEngineDepnedent.FixedModuleSize = moduleSize;
						barEngine.FixedModuleSize = moduleSize;


						// When the caption is Above, it is drawn by the dependent component, which
						// sits on top, using the main symbol's caption text. The main symbol's own
						// caption is turned off so the text does not appear twice.
						switch (CaptionPosition)
						{
							case BarCodeCaptionPosition.Above:
								barEngineDepnedent.CaptionPos = BarCodeCaptionPosition.Above;
								barEngineDepnedent.TextAlign = barEngine.TextAlign;
								barEngineDepnedent.CompositeCaptionLabel = barEngine.GetCaption(Text);
								barEngine.CaptionPos = BarCodeCaptionPosition.None;
								break;
							case BarCodeCaptionPosition.Below:
								barEngineDepnedent.CaptionPos = BarCodeCaptionPosition.None;
								barEngine.CaptionPos = BarCodeCaptionPosition.Below;
								break;
							default:
								break;
						}

						var barcodeRect = barcodeBounds[1];
						var depBarcodeRect = barcodeBounds[0];

						RenderBarEngine(barEngine, barcodeRect, Text, true);
						RenderBarEngine(barEngineDepnedent, depBarcodeRect, GS1CompositeOptions.Value, true);

						if (_elementCanvas != null)
						{
							// The rotate and scale transforms are updated only if the canvas
							// already has a TransformGroup. No group is created here.
							TransformGroup group = _elementCanvas.RenderTransform as TransformGroup;
							if (group != null)
							{
								foreach (Transform transform in group.Children)
								{
									var rotateTransform = transform as RotateTransform;
									double angle = 0.0;
									double scaleX = 0.0;
									GetAngleAndScaleX(Rotate(CalculateOutBounds()), out angle, out scaleX);
									if (rotateTransform != null)
									{
										var box = Rotate(CalculateOutBounds());
										var center = new Point(box.X + box.Width / 2, box.Y + box.Height / 2);
										rotateTransform.Angle = angle;
										rotateTransform.CenterX = center.X;
										rotateTransform.CenterY = center.Y;
									}
									else
									{
										var scaleTransform = transform as ScaleTransform;
										if (scaleTransform != null)
										{
											scaleTransform.ScaleX = scaleX;
											// ScaleY is the reciprocal of ScaleX, so the total
											// area stays the same after a vertical swap. For
											// example, with bounds 50 by 100, ScaleX is 2 and
											// ScaleY is 0.5.
											scaleTransform.ScaleY = 1 / scaleX;
										}
									}
								}
							}
						}
					}
					catch (Exception ex)
					{
						// Only BarCodeException is kept and shown. Any other exception is
						// swallowed, and _encodingException then becomes null.
						_encodingException = ex as C1.BarCode.BarCodeException;
						if (_encodingException != null)
						{
							RenderException(_encodingException);
						}
					}
				}
				else
				{
					var barEngine = GetBarEngine();
					RenderBarEngine(barEngine, bounds, Text);
				}
			}
		}
		private void RenderBarEngine(BarEngine barEngine, Rect bounds, string barcodeData, bool isComposite = false)
		{
			Rect mainBounds, supplementBounds;
			// The add-on is drawn only for EAN/UPC types with a non-empty AddNumber. A 2-character
			// AddNumber uses the 2-digit style, and any other length uses the 5-digit style.
			var enableSupplementBarcode = AllowsSupplementBarcode(CodeType) && !String.IsNullOrEmpty(AddNumber);
			try
			{
				if (enableSupplementBarcode)
				{
					// The split uses Text even when barcodeData differs, so the proportions always
					// follow the main text.
					SplitBarcodesBounds(Text, AddNumber, bounds, out mainBounds, out supplementBounds);
					barEngine.CaptionPos = CaptionPosition;
					barEngine.CodeType = (AddNumber.Length == 2) ? BarStyle.cbsUPCExtend2 : BarStyle.cbsUPCExtend5;
					if (this.IsVertical)
					{
						var box = mainBounds;
						var barcodeWidth = box.Width;
						var barcodeHeight = box.Height;
						var space = (barcodeWidth - barcodeHeight) / 2;
						if (BarDirection == BarCodeDirection.TopToBottom)
						{
							supplementBounds = new Rect(supplementBounds.Y + space, -space, supplementBounds.Height, supplementBounds.Width);
						}
						if (BarDirection == BarCodeDirection.BottomToTop)
						{
							supplementBounds = new Rect(space + barcodeHeight, box.Y - space, supplementBounds.Height, supplementBounds.Width);
						}
					}

					IDrawingDevice supplementDrawingDevice = this.CreateDrawingDevice(supplementBounds);
					barEngine.DrawEx(supplementDrawingDevice, supplementBounds, AddNumber);
					barEngine.CaptionPos = CaptionPosition;
					// This restores the main symbology after the add-on is drawn. It must run
					// before the main DrawEx call below.
					barEngine.CodeType = (C1.BarCode.BarStyle)CodeType;
				}
				else
				{
					mainBounds = bounds;
				}

				// Composite bounds come already rotated from the caller, so only non-composite
				// bounds are rotated here.
				mainBounds = isComposite ? mainBounds : Rotate(mainBounds);
				var barcodeDrawingDevice = this.CreateDrawingDevice(mainBounds);
				barEngine.DrawEx(barcodeDrawingDevice, mainBounds, barcodeData);
			}
			catch (Exception e)
			{
				_encodingException = e as BarCodeException;
				if (_encodingException != null)
				{
					RenderException(_encodingException);
				}
			}
		}
		private void RenderException(BarCodeException ex)
		{
			// The barcode drawing is discarded so that only the error content remains visible.
			_elementCanvas.Children.Clear();
			_autoBounds = null;
			if (this.EncodingExceptionTemplate != null)
			{
				var content = this.EncodingExceptionTemplate.LoadContent() as FrameworkElement;
				if (content != null)
				{
					content.DataContext = ex;
					// The content is measured with unbounded space so it reports its natural size.
					// The control is then at least the default 150 by 150.
					content.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
					_elementCanvas.RenderTransform = null;
					_elementCanvas.Children.Add(content);
					if (this.AutoSize || double.IsNaN(this.Width))
					{
						this.Width = Math.Max(_defaultSizeValue.Width, content.DesiredSize.Width);
					}
					if (this.AutoSize || double.IsNaN(this.Height))
					{
						this.Height = Math.Max(_defaultSizeValue.Height, content.DesiredSize.Height);
					}
					this._elementLayoutRoot.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, Width, Height) };
				}
			}
		}
		internal static bool IsAreaTooSmall(IDrawingDevice dc, BarEngine barEngine, string text, Rect rect)
		{
			float width = barEngine.MeasureBarWidth(dc, rect, text);
			// A BarWidth of zero or less never counts as too small.
			return ((barEngine.BarWidth > 0) && (width > rect.Width));
		}
		private IDrawingDevice CreateDrawingDevice(Rect bounds)
		{
			var font = new C1Font(this.FontFamily.Source, (float)FontSize, this.FontStyle);
			var solidBrush = this.Foreground as SolidColorBrush;
			var color = Colors.Black;
			if (solidBrush != null)
			{
				color = solidBrush.Color;
			}
			var device = new DrawingDevice(_elementCanvas, font, color, color, BarDirection, bounds);
			return device;
		}
		/// <summary>
		/// Maps the direction to a rotation angle. Vertical directions also return a stretch factor
		/// equal to height divided by width, which undoes the swap of sides.
		/// </summary>
		private void GetAngleAndScaleX(Rect bounds, out double angle, out double scaleX)
		{
			angle = 0;
			scaleX = 1;
			switch (this.BarDirection)
			{
				case C1.BarCode.BarCodeDirection.TopToBottom:
					angle = 90;
					scaleX = bounds.Height / bounds.Width;
					break;
				case C1.BarCode.BarCodeDirection.BottomToTop:
					angle = 270;
					scaleX = bounds.Height / bounds.Width;
					break;
				case C1.BarCode.BarCodeDirection.RightToLeft:
					angle = 180;
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// For a vertical direction the rectangle's width and height are swapped around the same
		/// center. For example, (0,0,100,40) becomes (30,-30,40,100).
		/// </summary>
		private Rect Rotate(Rect bounds)
		{
			if (this.IsVertical)
			{
				var space = (bounds.Width - bounds.Height) / 2;
				return new Rect(bounds.X + space, bounds.Y - space, bounds.Height, bounds.Width);
			}
			else
			{
				return bounds;
			}
		}
		/// <summary>
		/// Splits the length in proportion to character counts, leaving a 1-unit gap. For example,
		/// a 13-digit main code and a 5-digit add-on in 181 units gives 130 and 50.
		/// </summary>
		private void SplitBarcodesBounds(string barcodeData, string supplementBarcodeData, Rect barcodeBounds, out Rect mainBounds, out Rect supplementBounds)
		{
			mainBounds = barcodeBounds;
			supplementBounds = barcodeBounds;
			int gap = 1;
			var boundsLength = (this.IsVertical ? barcodeBounds.Height : barcodeBounds.Width) - gap;

			// If there is no room for the gap, both rectangles collapse to empty.
			if (boundsLength < 0)
			{
				mainBounds = new Rect(0, 0, 0, 0);
				supplementBounds = new Rect(0, 0, 0, 0);
				return;
			}

			// An empty barcodeData with an empty add-on would divide 0 by 0 here. The caller
			// guarantees the add-on is non-empty.
			float barcodeRatio = ((float)barcodeData.Length) / ((float)barcodeData.Length + supplementBarcodeData.Length);
			var mainBoundsLength = boundsLength * barcodeRatio;
			var supplementBoundsLength = boundsLength - mainBoundsLength;

			if (IsVertical)
			{
				mainBounds.Height = mainBoundsLength;
				supplementBounds.Height = supplementBoundsLength;
				if (BarDirection == BarCodeDirection.TopToBottom)
				{
					supplementBounds.Y = mainBounds.Bottom + gap;
				}
				else
				{
					mainBounds.Y = supplementBounds.Bottom + gap;
					supplementBounds.X += mainBounds.Width - supplementBounds.Width;
				}
			}
			else
			{
				mainBounds.Width = mainBoundsLength;
				supplementBounds.Width = supplementBoundsLength;
				if (BarDirection == BarCodeDirection.LeftToRight)
				{
					supplementBounds.X = mainBounds.Right + gap;
					// The horizontal add-on rectangle is bottom-aligned with the main barcode.
					supplementBounds.Y += mainBounds.Height - supplementBounds.Height;
				}
				else
				{
					mainBounds.X = supplementBounds.Right + gap;
					supplementBounds.X = mainBounds.Right;
				}
			}
		}
		private double GetWidth()
		{
			double width = _defaultSizeValue.Width;
			if (!double.IsNaN(this.Width))
			{
				width = this.Width;
			}

			// The size is clamped to MinWidth and MaxWidth. A NaN Width falls back to the 150
			// default.
			return Math.Min(Math.Max(width, this.MinWidth), this.MaxWidth);
		}
		private double GetHeight()
		{
			double height = _defaultSizeValue.Height;
			if (!double.IsNaN(this.Height))
			{
				height = this.Height;
			}

			return Math.Min(Math.Max(height, this.MinHeight), this.MaxHeight);
		}
		/// <summary>
		/// Calculates the out bounds.
		/// </summary>
		/// <returns></returns>
		private Rect CalculateOutBounds()
		{
			// Computes the drawing rectangle for the barcode. When AutoSize is on and a cached
			// result exists, that cache is returned unchanged, so any change that affects size
			// must clear _autoBounds first or the old bounds will keep being used.
			double w;
			double h = 0;

			if (AutoSize && _autoBounds.HasValue)
			{
				return _autoBounds.Value;
			}

			double innerWidth = GetWidth();
			double innerHeight = GetHeight();

			w = innerWidth;
			h = innerHeight;

			// A BarHeight of zero means no cap, so the bars fill the whole control height. Any
			// other value limits the bars, for example BarHeight 51.2 in a 150-high control gives
			// 51.2.
			if (this.BarHeight != 0)
			{
				innerHeight = Math.Min(this.BarHeight, innerHeight);
			}

			double left = this.QuietZone.Left;
			double top = this.QuietZone.Top;

			if (this.IsVertical)
			{
				// For vertical directions the quiet zone sides are swapped to match the rotated
				// drawing. For TopToBottom the left margin becomes the top offset and the bottom
				// margin becomes the left offset.
				if (BarDirection == BarCodeDirection.TopToBottom)
				{
					top = this.QuietZone.Left;
					left = this.QuietZone.Bottom;
				}
				else
				{
					left = this.QuietZone.Top;
					top = this.QuietZone.Right;
				}
				// These vertical subtractions are not clamped at zero, unlike the horizontal
				// branch, so margins larger than the control give negative inner sizes here.
				innerWidth = innerWidth - this.QuietZone.Top - this.QuietZone.Bottom;
				innerHeight = innerHeight - this.QuietZone.Left - this.QuietZone.Right;
			}
			else
			{
				if (BarDirection == BarCodeDirection.LeftToRight)
				{
					left = this.QuietZone.Left;
					top = this.QuietZone.Top;
				}
				else
				{
					left = this.QuietZone.Right;
					top = this.QuietZone.Bottom;
				}
				// For example, a width of 150 with left and right margins of 10 each leaves 130,
				// and the result never drops below 0.
				innerWidth = Math.Max(0, innerWidth - this.QuietZone.Left - this.QuietZone.Right);
				innerHeight = Math.Max(0, innerHeight - this.QuietZone.Top - this.QuietZone.Bottom);
			}

			Size captionSize = new Size(0, 0);
			if (this.CaptionPosition != BarCodeCaptionPosition.None && !string.IsNullOrEmpty(this.Text))
			{
				// The caption is measured only when a caption is shown and there is text.
				// Otherwise captionSize stays 0 by 0 and adds nothing to the height.
				IDrawingDevice device = new DrawingDevice(new C1Font(this.FontFamily, (float)this.FontSize, this.FontStyle));
				captionSize = device.MeasureString(this.Text);
			}

			if (AutoSize)
			{
				// With no text there is nothing to measure, so the control shrinks to the inner
				// rectangle and nothing is cached. The next call recomputes.
				if (string.IsNullOrEmpty(this.Text))
				{
					this.Width = innerWidth;
					this.Height = innerHeight;
					return new Rect(left, top, innerWidth, innerHeight);
				}
				else
				{
					_autoBounds = GetAdjustBounds(new Rect(left, top, innerWidth, innerHeight), captionSize);
					return _autoBounds.Value;
				}
			}
			else
			{
				// In fixed-size mode the bounds are moved and shrunk by the border thickness, and
				// the caption height is added back, except when CodeType is None. The result is
				// also cached in _autoBounds.
				_autoBounds = new Rect(left - this.BorderThickness.Left, top - this.BorderThickness.Top,
					Math.Max(0, innerWidth - this.BorderThickness.Left - this.BorderThickness.Right),
					Math.Max(0, innerHeight + (this.CodeType == C1.BarCode.CodeType.None ? 0 : captionSize.Height)
						- this.BorderThickness.Top - this.BorderThickness.Bottom));
				// Width and Height are written back, which may itself raise SizeChanged.
				// OnSizeChanged clears the cache and redraws.
				this.Width = w;
				this.Height = h;
				_wholeWidth = (float)w;
				// WholeSize reports the bar height plus the caption rather than the control
				// height, so it can differ from Height. For example, a 40-high bar with a 16-high
				// caption gives 56.
				_wholeHeight = (float)(innerHeight + (this.CodeType == C1.BarCode.CodeType.None ? 0 : captionSize.Height));
				return _autoBounds.Value;
			}
		}
		/// <summary>
		/// Gets the adjust bounds.
		/// </summary>
		/// <param name="originalBounds">The bounds.</param>
		/// <param name="captionSize">The caption bounds.</param>
		/// <returns></returns>
		private Rect GetAdjustBounds(Rect originalBounds, Size captionSize)
		{
			// Measures the barcode at its natural size and resizes the control to fit, including
			// the quiet zone. It returns the inner rectangle. If measuring throws, the original
			// bounds are returned and the control size is left unchanged.
			Size size = new Size();
			double w = 0;
			double h = 0;
			double width = 0;
			double height = 0;

			if (!IsCompositeBarcode())
			{
				try
				{
					var barEngine = GetBarEngine();
					var withAddNumber = 0;
					var enableAddNumber = AllowsSupplementBarcode(CodeType) && !String.IsNullOrEmpty(AddNumber);
					// The add-on is measured on the same engine by switching CodeType to the 2- or
					// 5-digit add-on style and then restoring it. The restore must follow the
					// measurement, or the main barcode would be measured as an add-on.
					if (enableAddNumber)
					{
						barEngine.CaptionPos = CaptionPosition;
						barEngine.CodeType = (AddNumber.Length == 2) ? BarStyle.cbsUPCExtend2 : BarStyle.cbsUPCExtend5;

						size = barEngine.CalculateSize(_measureDevice, AddNumber, _defaultSizeValue);

						barEngine.CaptionPos = CaptionPosition;
						barEngine.CodeType = (BarStyle)CodeType;
						// This adds one unit of width for the gap between the main barcode and the
						// add-on, matching the gap of 1 used in SplitBarcodesBounds.
						withAddNumber = 1;
					}
					var minSize = (CodeType == C1.BarCode.CodeType.None) ? _defaultSizeValue : barEngine.CalculateSize(_measureDevice, Text, _defaultSizeValue);
					size = new Size(minSize.Width + size.Width + withAddNumber, Math.Max(minSize.Height, size.Height));
				}
				catch
				{
					return originalBounds;
				}

			}
			else
			{
				var barEngineDepnedent = GetBarEngineDependent();
				var barEngine = GetBarEngine();
				var barEngines = new[] { barEngineDepnedent, barEngine };
				var barcodeData = new[] { GS1CompositeOptions.Value, Text };
				try
				{
					double moduleSize;
					Rect[] barcodeBounds;
					// Composite sizes are measured with no caption and a zero caption height. The
					// caption is added afterwards through captionSize.
					size= BarEngine.CalculateCompositeBarcodeSize(_measureDevice, new Rect(0, 0, this._defaultSizeValue.Width, this._defaultSizeValue.Height), BarCodeCaptionPosition.None, 0, this.BarDirection, barEngines, barcodeData, true, out barcodeBounds, out moduleSize);
				}
				catch
				{
					return originalBounds;
				}
			}


			// An infinite measured size falls back to the original bounds. Note that h/w hold the
			// barcode length and width/height hold its thickness, so the names do not match their
			// meaning.
			if (!double.IsPositiveInfinity(size.Width) && !double.IsNegativeInfinity(size.Width))
			{
				h = size.Width;
				w = size.Width;
			}
			else
			{
				h = originalBounds.Width;
				w = originalBounds.Width;
			}



			if (!double.IsPositiveInfinity(size.Height) && !double.IsNegativeInfinity(size.Height))
			{
				// height always includes the caption, but width, the returned bar thickness,
				// leaves the caption out when CodeType is None.
				height = size.Height + captionSize.Height;
				width = size.Height + ((CodeType == C1.BarCode.CodeType.None) ? 0 : captionSize.Height);
			}
			else
			{
				height = originalBounds.Height;
				width = originalBounds.Height;
			}
			// The quiet zone is added on the sides that match the direction. For example, with a
			// 100 by 40 horizontal barcode and margins of 5, the control becomes 110 by 50.
			if (IsVertical)
			{
				h = w + this.QuietZone.Top + this.QuietZone.Bottom;
				height = width + this.QuietZone.Left + this.QuietZone.Right;
			}
			else
			{
				h = w + this.QuietZone.Left + this.QuietZone.Right;
				height = width + this.QuietZone.Top + this.QuietZone.Bottom;
			}
			this.Width = h;
			this.Height = height;
			_wholeWidth = (float)h;
			_wholeHeight = (float)height;

			// The Min and Max limits are loosened so the layout system cannot clamp the size that
			// was just computed.
			if (this.MinWidth > h)
			{
				this.MinWidth = h;
			}
			if (this.MaxWidth < h)
			{
				this.MaxWidth = h;
			}

			if (this.MinHeight > height)
			{
				this.MinHeight = height;
			}
			if (this.MaxHeight < height)
			{
				this.MaxHeight = height;
			}
			// The returned rectangle keeps the quiet-zone offset, and its size excludes the
			// margins.
			return new Rect(originalBounds.X, originalBounds.Y, w, width);
		}
		/// <summary>
		/// Determines whether the current settings describe a composite barcode.
		/// </summary>
		/// <returns></returns>
		private bool IsCompositeBarcode()
		{
			// A composite is drawn only when there is a composite type, a non-empty value, and an
			// RSS-14 Stacked or RSS Limited main symbol.
			if (this.GS1CompositeOptions == null ||
				this.GS1CompositeOptions.Type == C1.BarCode.GS1CompositeType.None ||
				string.IsNullOrEmpty(this.GS1CompositeOptions.Value))
			{
				return false;
			}

			switch (this.CodeType)
			{
				case C1.BarCode.CodeType.RSS14Stacked:
				case C1.BarCode.CodeType.RSSLimited:
					return true;
				default:
					break;
			}
			return false;

		}
		/// <summary>
		/// Gets the N w ratio.
		/// </summary>
		/// <param name="codeType">Type of the code.</param>
		/// <returns></returns>
		private float GetNWRatio(C1.BarCode.CodeType codeType)
		{
			// Returns the ratio of narrow to wide bars. Types not listed here use 2.
			switch (codeType)
			{
				case C1.BarCode.CodeType.Matrix_2_of_5:
					return 2.5F;
				case C1.BarCode.CodeType.Ansi39:
				case C1.BarCode.CodeType.Ansi39x:
					return 3F;
				case C1.BarCode.CodeType.Code_2_of_5:
				case C1.BarCode.CodeType.Code25intlv:
				default:
					return 2.0F;
			}
		}
		/// <summary>
		/// Gets the bar engine dependent.
		/// </summary>
		/// <returns></returns>
		private C1.BarCode.BarEngine GetBarEngineDependent()
		{
			// Created once and reused. Each call resets the type, columns and a fixed module size
			// of 200, which Refresh later overrides with the shared size.
			this._barEngineDependent = _barEngineDependent ?? new BarEngine();
			var result = this._barEngineDependent;
			switch (this.GS1CompositeOptions.Type)
			{
				case C1.BarCode.GS1CompositeType.CCA:
					result.CodeType = C1.BarCode.BarStyle.cbsCCA;
					break;
				case C1.BarCode.GS1CompositeType.CCB:
					result.CodeType = C1.BarCode.BarStyle.cbsCCB;
					break;
				default:
					break;
			}
			result.GS1CompositeColumn = this.GetCompositeColumn();
			result.IsAutoModuleSize = false;
			result.FixedModuleSize = 200;
			return result;
		}
		/// <summary>
		/// Gets the bar engine.
		/// </summary>
		/// <returns></returns>
		private C1.BarCode.BarEngine GetBarEngine()
		{
			// The options are initialized before the first engine is created, so option properties
			// read later are non-null.
			if (this._engine == null)
			{
				this.InitializeOptions();
			}

			_engine = _engine ?? new BarEngine();

			var result = _engine;
			result.IsAutoModuleSize = false;
			result.FixedModuleSize = 200;
			result.QuietZone = this.QuietZone;
			result.FixLength = this.FixLength;
			var isComposite = this.IsCompositeBarcode();
			// Composite mode fixes the module size so the shared value set in Refresh applies,
			// while non-composite symbols size their modules automatically.
			result.GS1CompositeType = isComposite ? GS1CompositeType.Main : GS1CompositeType.None;
			result.IsAutoModuleSize = !isComposite;
			result.BarWidth = ModuleSize;
			result.NWRatio = GetNWRatio(this.CodeType);
			return result;
		}
		/// <summary>
		/// Gets the column count of the composite component.
		/// </summary>
		/// <returns></returns>
		private int GetCompositeColumn()
		{
			// The number of columns for the composite component depends on the main RSS symbology.
			// Types that are not RSS return 0.
			switch (this.CodeType)
			{
				case C1.BarCode.CodeType.RSS14Stacked:
				case C1.BarCode.CodeType.RSS14StackedOmnidirectional:
					return 2;
				case C1.BarCode.CodeType.RSSLimited:
					return 3;
				case C1.BarCode.CodeType.RSS14:
				case C1.BarCode.CodeType.RSS14Truncated:
				case C1.BarCode.CodeType.RSSExpanded:
				case C1.BarCode.CodeType.RSSExpandedStacked:
					return 4;
				default:
					return 0;
			}
		}
		/// <summary>
		/// Determines whether the symbology allows a supplement barcode.
		/// </summary>
		/// <param name="symbology">The symbology.</param>
		/// <returns></returns>
		private bool AllowsSupplementBarcode(C1.BarCode.CodeType symbology)
		{
			switch (symbology)
			{
				case C1.BarCode.CodeType.EAN_8:
				case C1.BarCode.CodeType.EAN_13:
				case C1.BarCode.CodeType.UPC_A:
				case C1.BarCode.CodeType.UPC_E0:
				case C1.BarCode.CodeType.UPC_E1:
					return true;
				default:
					break;
			}
			return false;
		}
		/// <summary>
		/// Updates the quiet zone.
		/// </summary>
		void UpdateQuietZone()
		{
			// Called from the INotify path, which assumes _engine is already set.
			_engine.QuietZone = QuietZone;
			_autoBounds = null;
		}
		/// <summary>
		/// Clears the notification.
		/// </summary>
		/// <param name="oldOptions">The old options.</param>
		void ClearNotification(C1.BarCode.BarCodeOptionsBase oldOptions)
		{
			if (oldOptions != null)
			{
				oldOptions.SetNotify(null);
			}
		}
		/// <summary>
		/// Called when the options of the current symbology change.
		/// </summary>
		void OnOptionsChanged()
		{
			switch (this.CodeType)
			{
				case C1.BarCode.CodeType.QRCode:
					QRCodeOptions.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.Pdf417:
					PDF417Options.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.Code49:
					Code49Options.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.RSSExpandedStacked:
					RssExpandedStackedOptions.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.MicroPDF417:
					MicroPDF417Options.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.Code25intlv:
					Code25intlvOptions.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.RSS14Stacked:
				case C1.BarCode.CodeType.RSSLimited:
					GS1CompositeOptions.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.DataMatrix:
					DataMatrixOptions.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.EAN128FNC1:
					Ean128Fnc1Options.UpdateBarEngine(_engine);
					break;
				case C1.BarCode.CodeType.JapanesePostal:
				case C1.BarCode.CodeType.RSS14:
				case C1.BarCode.CodeType.RSS14Truncated:
				case C1.BarCode.CodeType.RSS14StackedOmnidirectional:
				case C1.BarCode.CodeType.RSSExpanded:
				default:
					break;
			}
		}
		/// <summary>
		/// Called when <see cref="AutoSize"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnAutoSizeChanged(bool oldValue)
		{
			// Property changes before the first engine exists are ignored. GetBarEngine later
			// copies the current values.
			if (_engine == null)
			{
				return;
			}

			_autoBounds = null;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="BarHeight"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnBarHeightChanged(double oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_autoBounds = null;
			_engine.BarHeight = this.BarHeight;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="Text"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnTextChanged(string oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_autoBounds = null;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="AddNumber"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnAddNumberChanged(string oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_autoBounds = null;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="MessageValue"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnMessageValueChanged(string oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_engine.MessageValue = this.MessageValue;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="TextAlign"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnTextAlignChanged(TextAlignment oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_engine.TextAlign = this.TextAlign;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="CaptionPosition"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnCaptionPositionChanged(C1.BarCode.BarCodeCaptionPosition oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_autoBounds = null;
			_engine.CaptionPos = this.CaptionPosition;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="CaptionGrouping"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnCaptionGroupingChanged(bool oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_engine.CaptionGrouping = this.CaptionGrouping;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="QuietZone"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnQuietZoneChanged(C1.BarCode.QuietZone oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			// The old zone stops notifying this control, and a null value is replaced with a new
			// zone so later reads never see null.
			if (oldValue != null)
			{
				oldValue.SetNotify(null);
			}
			if (QuietZone == null)
			{
				this.QuietZone = new C1.BarCode.QuietZone();
			}
			QuietZone.SetNotify(this);
			_engine.QuietZone = this.QuietZone;
			_autoBounds = null;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="ModuleSize"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnModuleSizeChanged(int oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			// Values of zero or less are rejected, but only after the property has already been
			// stored.
			if (ModuleSize <= 0)
			{
				string argumentModuleSizeMustBePositive = C1.Silverlight.BarCode.Resources.C1_Silverlight_BarCode.ModuleSizeMustBePositive;
				throw new ArgumentException(argumentModuleSizeMustBePositive.ToString());
			}
			_autoBounds = null;
			_engine.BarWidth = this.ModuleSize;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="FixLength"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnFixLengthChanged(int oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_engine.FixLength = this.FixLength;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="CodeType"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnCodeTypeChanged(C1.BarCode.CodeType oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_autoBounds = null;
			_engine.CodeType = (C1.BarCode.BarStyle)CodeType;
			InitializeOptions();
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="CheckSumEnabled"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnCheckSumEnabledChanged(bool oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			_engine.CheckSumEnabled = this.CheckSumEnabled;
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="BarDirection"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnBarDirectionChanged(C1.BarCode.BarCodeDirection oldValue)
		{
			if (_engine == null)
			{
				return;
			}

			if (_elementCanvas == null)
			{
				return;
			}

			// The drawing device is rebuilt for the new direction, and the cached bounds are
			// cleared first so CalculateOutBounds reflects the new orientation.
			_context = null;
			_autoBounds = null;
			_context = new DrawingDevice(
				_elementCanvas,
				BarDirection,
				CalculateOutBounds());
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="QRCodeOptions"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnQRCodeOptionsChanged(C1.BarCode.QRCodeOptions oldValue)
		{
			// Detaches the old options object so it no longer triggers refreshes, then attaches
			// the new one. The option handlers below follow the same pattern.
			ClearNotification(oldValue);
			if (QRCodeOptions == null)
			{
				QRCodeOptions = new C1.BarCode.QRCodeOptions();
			}
			QRCodeOptions.SetNotify(this);
			QRCodeOptions.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="PDF417Options"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnPDF417OptionsChanged(C1.BarCode.PDF417Options oldValue)
		{
			ClearNotification(oldValue);
			if (PDF417Options == null)
			{
				PDF417Options = new C1.BarCode.PDF417Options();
			}
			PDF417Options.SetNotify(this);
			PDF417Options.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="Code49Options"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnCode49OptionsChanged(C1.BarCode.Code49Options oldValue)
		{
			ClearNotification(oldValue);
			if (Code49Options == null)
			{
				Code49Options = new C1.BarCode.Code49Options();
			}
			Code49Options.SetNotify(this);
			Code49Options.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="RssExpandedStackedOptions"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnRssExpandedStackedOptionsChanged(C1.BarCode.RssExpandedStackedOptions oldValue)
		{
			ClearNotification(oldValue);
			if (RssExpandedStackedOptions == null)
			{
				RssExpandedStackedOptions = new C1.BarCode.RssExpandedStackedOptions();
			}
			RssExpandedStackedOptions.SetNotify(this);
			RssExpandedStackedOptions.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="MicroPDF417Options"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnMicroPDF417OptionsChanged(C1.BarCode.MicroPDF417Options oldValue)
		{
			ClearNotification(oldValue);
			if (MicroPDF417Options == null)
			{
				MicroPDF417Options = new C1.BarCode.MicroPDF417Options();
			}
			MicroPDF417Options.SetNotify(this);
			MicroPDF417Options.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="Code25intlvOptions"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnCode25intlvOptionsChanged(C1.BarCode.Code25intlvOptions oldValue)
		{
			ClearNotification(oldValue);
			if (Code25intlvOptions == null)
			{
				Code25intlvOptions = new C1.BarCode.Code25intlvOptions();
			}
			Code25intlvOptions.SetNotify(this);
			Code25intlvOptions.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="GS1CompositeOptions"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnGS1CompositeOptionsChanged(C1.BarCode.GS1CompositeOptions oldValue)
		{
			ClearNotification(oldValue);
			if (GS1CompositeOptions == null)
			{
				GS1CompositeOptions = new C1.BarCode.GS1CompositeOptions();
			}
			GS1CompositeOptions.SetNotify(this);
			GS1CompositeOptions.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="Ean128Fnc1Options"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnEan128Fnc1OptionsChanged(C1.BarCode.Ean128Fnc1Options oldValue)
		{
			ClearNotification(oldValue);
			if (Ean128Fnc1Options == null)
			{
				Ean128Fnc1Options = new C1.BarCode.Ean128Fnc1Options();
			}
			Ean128Fnc1Options.SetNotify(this);
			Ean128Fnc1Options.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when <see cref="DataMatrixOptions"/> is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		void OnDataMatrixOptionsChanged(C1.BarCode.DataMatrixOptions oldValue)
		{
			ClearNotification(oldValue);
			if (DataMatrixOptions == null)
			{
				DataMatrixOptions = new C1.BarCode.DataMatrixOptions();
			}
			DataMatrixOptions.SetNotify(this);
			DataMatrixOptions.UpdateBarEngine(_engine);
			Refresh();
		}
		/// <summary>
		/// Called when font property is changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		private void OnFontPropertyChanged(object oldValue)
		{
			// Font and Foreground changes alter the caption size and color, so both the bounds and
			// the drawing device are recomputed.
			_autoBounds = null;
			_context = CreateDrawingDevice(CalculateOutBounds());
			Refresh();
		}
		/// <summary>
		/// Saves the control as a <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">The stream <see cref="Stream"/> where save the control.</param>
		/// <param name="imgFormat">The image format.</param>
		public async Task SaveAsync(Stream stream, ImageFormat imgFormat)
		{
			// Nothing is written when the control has no laid-out size or is fully transparent.
			if ((this.DesiredSize.Width == 0 && this.DesiredSize.Height == 0) || this.Opacity == 0)
			{
				return;
			}
			var img = new RenderTargetBitmap();
			await img.RenderAsync(this);

			using (var destinationStream = new InMemoryRandomAccessStream())
			{
				await this.SaveAsync(img, destinationStream, imgFormat);
				destinationStream.Seek(0);
				var fileStream = destinationStream.AsStream();
				fileStream.CopyTo(stream);
				// The caller's stream is rewound to the start after copying, so it must be
				// seekable.
				stream.Seek(0, SeekOrigin.Begin);
			}
		}

		/// <summary>
		/// Saves the control as a <see cref="IRandomAccessStream"/>.
		/// </summary>
		/// <param name="img">The source image.</param>
		/// <param name="destinationStream">The target <see cref="IRandomAccessStream"/> where save the control.</param>
		/// <param name="imgFormat">The image format.</param>
		private async Task SaveAsync(RenderTargetBitmap img, IRandomAccessStream destinationStream, ImageFormat imgFormat)
		{
			var buffer = await img.GetPixelsAsync();
			using (var pixelStream = buffer.AsStream())
			{
				// RenderTargetBitmap yields BGRA8 pixels, which is why the encoder below is given
				// Bgra8 at 96 DPI.
				var pixels = new byte[(uint)pixelStream.Length];
				await pixelStream.ReadAsync(pixels, 0, pixels.Length);
				var encoderId = default(Guid);

				switch (imgFormat)
				{
					case ImageFormat.Bmp:
						encoderId = BitmapEncoder.BmpEncoderId;
						break;
					case ImageFormat.Jpeg:
						encoderId = BitmapEncoder.JpegEncoderId;
						break;
					case ImageFormat.Png:
						encoderId = BitmapEncoder.PngEncoderId;
						break;
					// Unknown formats fall back to PNG.
					default:
						encoderId = BitmapEncoder.PngEncoderId;
						break;
				}

				// create a new encoder
				var encoder = await BitmapEncoder.CreateAsync(encoderId, destinationStream);

				// setup and save the image
				encoder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Straight, (uint)img.PixelWidth, (uint)img.PixelHeight, 96, 96, pixels);
				await encoder.FlushAsync();
			}
		}
		#endregion

		#region INotify interface

		void INotify.ChangeValue(object sender)
		{
			// The order matters: option values reach the engine first, then the quiet zone and the
			// bounds cache are reset, and only then is the control redrawn.
			OnOptionsChanged();
			UpdateQuietZone();
			Refresh();
		}
		#endregion
	}
}
