/*
 * Holds the settable state of a report field: its text or expression, format string, picture, tab
 * stops, check box, bar code, line slant, anchor and border settings. The boolean options are
 * stored as bits in the inherited flag word through GetFlag and SetFlag. Text and Format return an
 * empty string instead of null, TabPositions is created on first read, and SubReport is kept as
 * the field's first child.
 */
using System.ComponentModel;
using System.Drawing;
using SmartAssembly.Attributes;
using System.Xml.Serialization;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

using C1.FenleVel.BarCode;
using C1.FenleVel.DataBinding;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Scripting;
using C1.FenleVel.Serialization;
using C1.TalleRen;
using C1.TalleRen.Util.ScriptEngine;


namespace C1.FenleVel
{
	[C1ClassSerialization(true)]
	public partial class RenderField : RenderObject, IRenderTextObject, IRichRenderTextObject
	{
		#region object model

		#region Declarations
		/// <summary>
		/// Raw field text; when Calculated is set it is evaluated as a script expression during
		/// resolving, otherwise it is shown as is.
		/// </summary>
		[XmlAttribute("Text")]
		private string _text;

		[XmlElement("TabPositions")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private TabPositionCollection _tabPositions;

		/// <summary>
		/// Holds either an Image or a string; a string is tried as a file path and as a script
		/// expression when content is resolved. XML output goes through PictureAsString and
		/// PictureAsImage instead of this field.
		/// </summary>
		private object _picture;

		[XmlAttribute("Format")]
		private string _format;

		[XmlAttribute("LineSlant")]
		[DefaultValue(LineSlantEnum.NoLine)]
		private LineSlantEnum _lineSlant;

		[XmlAttribute("CheckBox")]
		[DefaultValue(CheckBoxEnum.NoCheckBox)]
		private CheckBoxEnum _checkBox;

		[XmlAttribute("BarCodeType")]
		[DefaultValue(BarCodeEnum.None)]
		private BarCodeEnum _barCodeType;

		[XmlAttribute("Anchor")]
		[DefaultValue(AnchorEnum.Top)]
		private AnchorEnum _anchor;

		[XmlAttribute("BorderStyle")]
		[DefaultValue(BorderStyleEnum.Transparent)]
		private BorderStyleEnum _borderStyle;

		/// <summary>
		/// Black here matches the DefaultValue attribute and the default passed to the native
		/// writer, so an unchanged color is never written.
		/// </summary>
		[XmlAttribute("BorderColor")]
		[DefaultValue(typeof(Color), "Black")]
		private Color _borderColor = Colors.Black;

		[XmlAttribute("LineWidth")]
		[DefaultValue(0d)]
		private double _lineWidth;

		/// <summary>
		/// Last text produced by a copy of this field; copies read and update it on their original
		/// to blank repeated values when HideDuplicates is set.
		/// </summary>
		private string _lastValue;
		#endregion

		#region Properties
		/// <summary>
		/// Typed view of the inherited Original; the resolving code uses it as the script context
		/// and as the holder of the duplicate-tracking value.
		/// </summary>
		public RenderField Original
		{
			get { return (RenderField)base.Original; }
		}

		/// <summary>
		/// Reading this allocates an empty collection, so use HasTabPositions to test for tab stops
		/// without creating one.
		/// </summary>
		public TabPositionCollection TabPositions
		{
			get
			{
				if (_tabPositions == null)
				{
					_tabPositions = new TabPositionCollection();
				}
				return _tabPositions;
			}
		}

		public bool HasTabPositions
		{
			get { return _tabPositions != null && _tabPositions.Count > 0; }
		}

		/// <summary>
		/// Setting clears _lastValue so HideDuplicates does not compare new output against values
		/// produced from the previous text.
		/// </summary>
		public string Text
		{
			get { return _text != null ? _text : string.Empty; }
			set
			{
				_text = value;
				_lastValue = null;
			}
		}

		public object Picture
		{
			get { return _picture; }
			set { _picture = value; }
		}

		public bool DetectUrls
		{
			get { return GetFlag(c_flgDetectUrls); }
			set { SetFlag(c_flgDetectUrls, value); }
		}

		public bool Calculated
		{
			get { return GetFlag(c_flgCalculated); }
			set { SetFlag(c_flgCalculated, value); }
		}

		public bool HideDuplicates
		{
			get { return GetFlag(c_flgHideDuplicates); }
			set { SetFlag(c_flgHideDuplicates, value); }
		}

		public string Format
		{
			get { return _format != null ? _format : string.Empty; }
			set { _format = value; }
		}

		public LineSlantEnum LineSlant
		{
			get { return _lineSlant; }
			set { _lineSlant = value; }
		}

		public CheckBoxEnum CheckBox
		{
			get { return _checkBox; }
			set { _checkBox = value; }
		}

		public bool RTF
		{
			get { return GetFlag(c_flgRTF); }
			set { SetFlag(c_flgRTF, value); }
		}

		public BarCodeEnum BarCodeType
		{
			get { return _barCodeType; }
			set { _barCodeType = value; }
		}

		public bool GeneralTextAlignment
		{
			get { return GetFlag(c_flgGeneralTextAlignment); }
			set { SetFlag(c_flgGeneralTextAlignment, value); }
		}

		public bool HidePicture
		{
			get { return GetFlag(c_flgHidePicture); }
			set { SetFlag(c_flgHidePicture, value); }
		}

		/// <summary>
		/// The subreport is always child 0; the setter clears any existing children first so the
		/// new report lands at that index.
		/// </summary>
		public RenderReport SubReport
		{
			get { return HasChildren ? (RenderReport)Children[0] : null; }
			set
			{
				if (HasChildren)
				{
					Children.Clear();
				}
				Children.Add(value);
			}
		}

		/// <summary>
		/// CanGrow and CanShrink only take effect for an absolute Height; see GetActualHeight for
		/// how they combine.
		/// </summary>
		public bool CanGrow
		{
			get { return GetFlag(c_flgCanGrow); }
			set { SetFlag(c_flgCanGrow, value); }
		}

		public bool CanShrink
		{
			get { return GetFlag(c_flgCanShrink); }
			set { SetFlag(c_flgCanShrink, value); }
		}

		public AnchorEnum Anchor
		{
			get { return _anchor; }
			set { _anchor = value; }
		}

		#endregion
		#endregion
	}
}
