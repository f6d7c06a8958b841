/*
 * Decides at resolve time what a report field shows and supplies the rendered values.
 * InternalResolveCalculatedValues picks a content type in a fixed order: subreport, picture, then
 * bar code, check box, RTF, plain text and empty, after optionally evaluating Text through the
 * document's script engine. It stores the result, together with the evaluated text, value and
 * picture, as calculated values flagged by whether they depend on data. The GetRendered methods
 * read those cached values and fall back to evaluating or returning Text, while ContentType drives
 * font handling, fragment counting and the text interfaces. Border settings are kept as fields and
 * turned into style lines by RebuildBorderProps whenever one changes.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Xml;
using Color = System.Windows.Media.Color;

using C1.FenleVel.NativeSerialization;
using C1.FenleVel.BarCode;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Scripting;
using C1.FenleVel.Serialization;
using C1.TalleRen;
using ScriptEngine = C1.TalleRen.Util.ScriptEngine.ScriptEngine;


namespace C1.FenleVel
{
	public partial class RenderField : RenderObject, IRenderTextObject, IRichRenderTextObject
	{
		/// <summary>
		/// Captured once by the static constructor so check box content can be reported to the
		/// document's font handling under the WingDings face.
		/// </summary>
		internal static string s_WingDingsFontName;
		internal static byte s_WingDingsFontCharSet;

		/// <summary>
		/// Bit masks for the boolean properties passed to GetFlag and SetFlag; each is a distinct
		/// power of two so they can share one flag word.
		/// </summary>
		internal const int c_flgCalculated = 0x10;
		internal const int c_flgHideDuplicates = 0x20;
		internal const int c_flgRTF = 0x40;
		// Left/Right for numbers, Top for other things
		internal const int c_flgGeneralTextAlignment = 0x80;
		internal const int c_flgCanGrow = 0x100;
		internal const int c_flgCanShrink = 0x200;
		internal const int c_flgDetectUrls = 0x400;
		internal const int c_flgHidePicture = 0x800;

		internal const LineSlantEnum c_DefLineSlant = LineSlantEnum.NoLine;
		internal const CheckBoxEnum c_DefCheckBox = CheckBoxEnum.NoCheckBox;
		internal const BarCodeEnum c_DefBarCodeType = BarCodeEnum.None;
		internal const AnchorEnum c_DefAnchor = AnchorEnum.Top;

		/// <summary>
		/// Slot indices in the calculated-value store: rendered text, picture, content type, RTF
		/// plain length and the unformatted evaluated value.
		/// </summary>
		internal const int c_flgCVText = 0;
		internal const int c_flgCVPicture = 1;
		internal const int c_flgCVContentType = 2;
		internal const int c_flgCVRichTextPlainLength = 3;
		internal const int c_flgCVValue = 4;

		/// <summary>
		/// Strings stored as calculated text for check box content; InternalResolvingFinished
		/// reports them with the WingDings font name and char set.
		/// </summary>
		internal const string CHKSTR_CHECKED = "\xF0FE";
		internal const string CHKSTR_CROSSED = "\xF0FD";
		internal const string CHKSTR_UNCHECKED = "\xF0A8";
		internal const string CHKSTR_RADIOON = "\xF0A4";
		internal const string CHKSTR_RADIOOFF = "\xF0A1";

		/// <summary>
		/// Creates a 10-point WingDings font only to read the name and GDI char set the system
		/// resolves, then disposes it.
		/// </summary>
		static RenderField()
		{
			using (Font font = new Font("WingDings", 10))
			{
				s_WingDingsFontCharSet = font.GdiCharSet;
				s_WingDingsFontName = font.Name;
			}
		}

		#region Enums
		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscateType]
		internal enum ContentTypeEnum
		{
			Empty,
			SubReport,
			Image,
			CheckBox,
			Rtf,
			Text,
			BarCode
		};
		#endregion

		public RenderField()
			: this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderField(C1PrintDocument document)
			: base(document)
		{
		}

		#region Native serialization
		#region Id's
		/// <summary>
		/// Each field has the id c_pidFirst plus a fixed offset; NS_Serialize and
		/// NS_DeserializeProp must agree on these ids, so changing one breaks reading data written
		/// with the old id.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;
		private const int c_pidText				= c_pidFirst + 0;
		private const int c_pidTabPositions		= c_pidFirst + 1;
		private const int c_pidPicture			= c_pidFirst + 2;
		private const int c_pidFormat			= c_pidFirst + 3;
		private const int c_pidLineSlant		= c_pidFirst + 4;
		private const int c_pidCheckBox			= c_pidFirst + 5;
		private const int c_pidBarCodeType		= c_pidFirst + 6;
		private const int c_pidAnchor			= c_pidFirst + 7;
		private const int c_pidBorderStyle		= c_pidFirst + 8;
		private const int c_pidBorderColor		= c_pidFirst + 9;
		private const int c_pidLineWidth		= c_pidFirst + 10;
		#endregion

		/// <summary>
		/// Writes the base properties first, then each field, skipping empty strings and lists, a
		/// null picture, and values equal to the given defaults.
		/// </summary>
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
			writer.WriteListPropIfNotEmpty(c_pidTabPositions, _tabPositions, ListItemsNoReferencedSerializer.Instance, false);
			writer.WriteObjectPropIfNotNull(c_pidPicture, _picture, false, true);
			writer.WriteStringPropIfNotEmpty(c_pidFormat, _format);
			writer.WriteEnumProp(c_pidLineSlant, (long)_lineSlant, (long)LineSlantEnum.NoLine);
			writer.WriteEnumProp(c_pidCheckBox, (long)_checkBox, (long)CheckBoxEnum.NoCheckBox);
			writer.WriteEnumProp(c_pidBarCodeType, (long)_barCodeType, (long)BarCodeEnum.None);
			writer.WriteEnumProp(c_pidAnchor, (long)_anchor, (long)AnchorEnum.Top);
			writer.WriteEnumProp(c_pidBorderStyle, (long)_borderStyle, (long)BorderStyleEnum.Transparent);
			writer.WriteWpfColorProp(c_pidBorderColor, _borderColor, Colors.Black);
			writer.WriteDoubleProp(c_pidLineWidth, _lineWidth, 0);
        }

		/// <summary>
		/// Dispatches on the property id; any id not owned by this class is passed to the base
		/// class, so the order of properties in the stream does not matter.
		/// </summary>
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidText:
					_text = reader.ReadString();
					break;
				case c_pidTabPositions:
					_tabPositions = (TabPositionCollection)reader.ReadObject(_tabPositions, ListItemsNoReferencedSerializer.Instance, typeof(TabPositionCollection));
					break;
				case c_pidPicture:
					_picture = reader.ReadObject();
					break;
				case c_pidFormat:
					_format = reader.ReadString();
					break;
				case c_pidLineSlant:
					_lineSlant = (LineSlantEnum)reader.ReadEnum();
					break;
				case c_pidCheckBox:
					_checkBox = (CheckBoxEnum)reader.ReadEnum();
					break;
				case c_pidBarCodeType:
					_barCodeType = (BarCodeEnum)reader.ReadEnum();
					break;
				case c_pidAnchor:
					_anchor = (AnchorEnum)reader.ReadEnum();
					break;
				case c_pidBorderStyle:
					_borderStyle = (BorderStyleEnum)reader.ReadEnum();
					break;
				case c_pidBorderColor:
					_borderColor = reader.ReadWpfColor();
					break;
				case c_pidLineWidth:
					_lineWidth = reader.ReadDouble();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		#endregion

		#region XML serialization
		/// <summary>
		/// Follows the ShouldSerialize naming pattern so the serializer omits Format when it is
		/// null or empty.
		/// </summary>
		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		bool ShouldSerializeFormat()
		{
			return _format != null && _format.Length > 0;
		}

		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		bool ShouldSerializeTabPositions()
		{
			return HasTabPositions;
		}

		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		bool ShouldSerializePictureAsString()
		{
			string pictureAsString = _picture as string;
			return pictureAsString != null && pictureAsString.Length > 0;
		}

		/// <summary>
		/// Returns null when the picture is an Image, so at most one of the two picture attributes
		/// is emitted.
		/// </summary>
		[XmlAttribute("PictureAsString")]
		string PictureAsString
		{
			get { return _picture as string; }
			set { _picture = value; }
		}

		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		bool ShouldSerializePictureAsImage()
		{
			return _picture is Image;
		}

		/// <summary>
		/// The getter casts _picture to Image, so it is only meaningful when
		/// ShouldSerializePictureAsImage returns true.
		/// </summary>
		[XmlAttribute("PictureAsImage")]
		C1DImageData PictureAsImage
		{
			get { return new C1DImageData((Image)_picture); }
			set { _picture = value.Image; }
		}

		/// <summary>
		/// The CV properties expose calculated values to XML so a resolved document keeps its
		/// evaluated text, picture and content type.
		/// </summary>
		[XmlAttribute("CVText")]
		string CVText
		{
			get { return (string)GetCalculatedValue(c_flgCVText); }
			set { SetCalculatedValue(c_flgCVText, value); }
		}

		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		bool ShouldSerializeCVText()
		{
			return HasCalculatedValue(c_flgCVText);
		}

		[XmlAttribute("CVPicture")]
		C1DImageData CVPicture
		{
			get { return new C1DImageData((Image)GetCalculatedValue(c_flgCVPicture)); }
			set { SetCalculatedValue(c_flgCVPicture, value.Image); }
		}

		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		bool ShouldSerializeCVPicture()
		{
			return HasCalculatedValue(c_flgCVPicture);
		}

		[XmlAttribute("CVContentType")]
		ContentTypeEnum CVContentType
		{
			get { return (ContentTypeEnum)GetCalculatedValue(c_flgCVContentType); }
			set { SetCalculatedValue(c_flgCVContentType, value); }
		}

		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		bool ShouldSerializeCVContentType()
		{
			return HasCalculatedValue(c_flgCVContentType);
		}

		#endregion

		#region Internals
		/// <summary>
		/// Returns true for a stored Image, and false for a null, non-string or empty picture. For
		/// a non-empty string, it first loads an existing file relative to the document directory.
		/// If that yields nothing, it evaluates the string as a script: a string result becomes the
		/// new path and a byte[] result is decoded as an image. It then loads the path once more. A
		/// found picture is cached as the calculated picture with its data dependency.
		/// </summary>
		private bool IsImageContent(out bool dataDependent)
		{
			if (_picture is Image)
			{
				dataDependent = false;
				return true;
			}

			string strPicture = _picture as string;
			if (strPicture == null || strPicture.Length <= 0)
			{
				dataDependent = false;
				return false;
			}

			Image picture = null;
			object pictureCalcVal = null;
			DependenciesEnum dependenciesPicVal = DependenciesEnum.None;

			if (File.Exists(strPicture))
			{
				picture = Utils.LoadImage(strPicture, Document.DocumentDirectoryName);
			}

			if (picture == null && Document.ScriptEngine.Calculate(strPicture, Original != null ? Original : this, out pictureCalcVal, out dependenciesPicVal))
			{
				if (pictureCalcVal is string)
				{
					strPicture = (string)pictureCalcVal;
				}
				else if (pictureCalcVal is byte[])
				{
					picture = Utils.LoadFromByteArray((byte[])pictureCalcVal);
				}
			}

			// Stays false when no script was evaluated or the evaluation failed, because
			// dependenciesPicVal keeps its initial None.
			dataDependent = (dependenciesPicVal & DependenciesEnum.DependsOnData) != 0;

			if (picture == null)
			{
				picture = Utils.LoadImage(strPicture, Document.DocumentDirectoryName);
			}

			if (picture == null)
			{
				return false;
			}

			SetCalculatedValue(c_flgCVPicture, picture, dataDependent);
			return true;
		}

		internal BarCodeRenderer CreateBarCodeRenderer(string text)
		{
			return BarCodeUtils.CreateBarCodeRenderer(text, BarCodeType, false, Style.TextAngle);
		}

		/// <summary>
		/// True only when a bar code type is set and the renderer can measure the text; in that
		/// case the text is cached as the calculated text.
		/// </summary>
		private bool IsBarCode(string text, bool dataDependent)
		{
			if (BarCodeType == BarCodeEnum.None)
			{
				return false;
			}

			SizeF barCodeSize;
			if (!CreateBarCodeRenderer(text).Measure(out barCodeSize))
			{
				return false;
			}

			SetCalculatedValue(c_flgCVText, text, dataDependent);
			return true;
		}

		/// <summary>
		/// Parses the text as bool, then int, then double, and treats any nonzero number as
		/// checked. For example, "True" and "2.5" are checked, while "0" and "abc" are unchecked.
		/// Once a check box type is set it returns true for any text, so the RTF and text checks
		/// after it in the caller are never reached.
		/// </summary>
		private bool IsCheckBox(string text, bool dataDependent)
		{
			if (CheckBox == CheckBoxEnum.NoCheckBox)
			{
				return false;
			}

			bool val;
			if (!bool.TryParse(text, out val))
			{
				int iVal;
				if (int.TryParse(text, out iVal))
				{
					val = (iVal != 0);
				}
				else
				{
					double dVal;
					if (double.TryParse(text, out dVal))
					{
						val = (dVal != 0);
					}
					else
					{
						val = false;
					}
				}
			}

			switch (CheckBox)
			{
				case CheckBoxEnum.CheckBox:
					SetCalculatedValue(c_flgCVText, val ? CHKSTR_CHECKED : CHKSTR_UNCHECKED, dataDependent);
					break;
				case CheckBoxEnum.CrossBox:
					SetCalculatedValue(c_flgCVText, val ? CHKSTR_CROSSED : CHKSTR_UNCHECKED, dataDependent);
					break;
				case CheckBoxEnum.RadioButton:
					SetCalculatedValue(c_flgCVText, val ? CHKSTR_RADIOON : CHKSTR_RADIOOFF, dataDependent);
					break;
			}
			return true;
		}

		/// <summary>
		/// Empty text yields false, which makes the content Empty. The text is cached only for
		/// calculated fields; otherwise GetRenderedText returns Text directly.
		/// </summary>
		private bool IsText(string text, bool dataDependent)
		{
			if (text.Length <= 0)
			{
				return false;
			}

			if (Calculated)
			{
				SetCalculatedValue(c_flgCVText, text, dataDependent);
			}

			return true;
		}

		/// <summary>
		/// Same as IsText but requires the RTF flag; the caller tries it before IsText so RTF
		/// fields are not classed as plain text.
		/// </summary>
		private bool IsRichText(string text, bool dataDependent)
		{
			if (!RTF)
			{
				return false;
			}

			if (text.Length <= 0)
			{
				return false;
			}

			if (Calculated)
			{
				SetCalculatedValue(c_flgCVText, text, dataDependent);
			}

			return true;
		}

		/// <summary>
		/// A line is built only for a non-transparent style with a non-empty color. With no line,
		/// the shape line and style properties 4 to 7 are cleared. With no slant, the line goes to
		/// properties 4 to 7 and property 50 is removed. With a slant, the line goes to ShapeLine,
		/// where GetLineSlant reads it, and properties 4 to 7 are removed.
		/// </summary>
		private void RebuildBorderProps()
		{
			LineDef line = null;
			if (_borderStyle != BorderStyleEnum.Transparent && !Utils.IsColorEmpty(_borderColor))
			{
				double lw = _lineWidth;
				if (lw <= 0.0)
					lw = 1440d / C1PrintDocument.MeasurementDpi * 1.2;
				line = TalleRenUtils.BorderToLineDef(lw, _borderColor, _borderStyle, false);
			}

			if (line == null)
			{
				this.Style.ShapeLine = LineDef.Empty;
				this.Style.DeletePropValue(4);
				this.Style.DeletePropValue(5);
				this.Style.DeletePropValue(6);
				this.Style.DeletePropValue(7);
				return;
			}

			if (_lineSlant == LineSlantEnum.NoLine)
			{
				this.Style.DeletePropValue(50);
				this.Style.SetPropValue(4, line);
				this.Style.SetPropValue(5, line);
				this.Style.SetPropValue(6, line);
				this.Style.SetPropValue(7, line);
			}
			else
			{
				if (line == null)
				{
					this.Style.ShapeLine = LineDef.Empty; // to avoid using parent's
				}
				else
				{
					this.Style.ShapeLine = line;
				}
				this.Style.DeletePropValue(4);
				this.Style.DeletePropValue(5);
				this.Style.DeletePropValue(6);
				this.Style.DeletePropValue(7);
			}
		}
		#endregion

		#region Public stuff
		/// <summary>
		/// Used when the object is duplicated; returns a blank field bound to the same document.
		/// </summary>
		protected override RenderObject CreateSame()
		{
			return new RenderField(Document);
		}

		/// <summary>
		/// Runs only when the document handles fonts and the content is Text or CheckBox. It passes
		/// the rendered text with the style's font, or with WingDings and the style's font style
		/// for check boxes. The font reference is disposed by the using block.
		/// </summary>
		protected override void InternalResolvingFinished()
		{
			if (Document.FontHandling != FontHandling.None)
			{
				if (ContentType == ContentTypeEnum.Text || ContentType == ContentTypeEnum.CheckBox)
				{
					using (Style.FontRef fr = Style.GetFont(null))
					{
						switch (ContentType)
						{
							case ContentTypeEnum.CheckBox:
								Document.HandleFont(GetRenderedText(this), s_WingDingsFontName, s_WingDingsFontCharSet, fr.Font.Style);
								break;
							case ContentTypeEnum.Text:
								Document.HandleFont(GetRenderedText(this), fr.Font.Name, fr.Font.GdiCharSet, fr.Font.Style);
								break;
						}
					}
				}
			}
		}

		protected override Unit GetDefaultWidth()
		{
			return new Unit(LengthRef.Predefined.ParentWidth);
		}

		/// <summary>
		/// After the base reset, clears the resolved flags for tab positions, text indent and line
		/// direction so the next layout recomputes them.
		/// </summary>
		protected override void InternalResetLayoutDimensions(RefDim dimensions)
		{
			base.InternalResetLayoutDimensions(dimensions);

			ResolvedInfo.IsTabPositionsResolved = false;
			ResolvedInfo.IsTextIndentResolved = false;
			ResolvedInfo.IsLinesDirectionResolved = false;
		}

		/// <summary>
		/// Estimates from a character count: Text length for text and check boxes, or the RTF plain
		/// length for RTF. This is compared with the last fragment's last character index and the
		/// fragment count.
		/// </summary>
		protected internal override int GetApproximateCountOfFragmentsToProcess()
		{
			switch (ContentType)
			{
				case ContentTypeEnum.CheckBox:
				case ContentTypeEnum.Text:
					return Utils.GetApproximateCountOfFragmentsToProcess(Text.Length, ((RenderFieldFragment)LastFragment).LastCharIndex, Fragments.Count);
				case ContentTypeEnum.Rtf:
					return Utils.GetApproximateCountOfFragmentsToProcess(GetRenderedRtfPlainLength(this), ((RenderFieldFragment)LastFragment).LastCharIndex, Fragments.Count);
				default:
					return base.GetApproximateCountOfFragmentsToProcess();
			}
		}

		/// <summary>
		/// Clears duplicate tracking together with the other temporary information, so
		/// HideDuplicates starts fresh.
		/// </summary>
		protected override void InternalClearTemporaryInfo()
		{
			base.InternalClearTemporaryInfo();
			_lastValue = null;
		}

		protected override void InternalResolveCalculatedValues()
		{
			base.InternalResolveCalculatedValues();

			// A stored content type means this field was already resolved, so the work runs once
			// until the calculated values are cleared.
			if (HasCalculatedValue(c_flgCVContentType))
			{
				return;
			}

			ContentTypeEnum contentType;
			bool dataDependent;
			var orig = Original;
			// A copy tests its original's subreport, because the subreport is kept on the
			// template.
			if ((orig != null ? orig.SubReport : SubReport) != null)
			{
				dataDependent = false;
				contentType = ContentTypeEnum.SubReport;
			}
			else if (IsImageContent(out dataDependent))
			{
				contentType = ContentTypeEnum.Image;
			}
			else
			{
				object txt;
				string strText;
				bool calculationFailed = false;

				DependenciesEnum txtDependencies = DependenciesEnum.None;

				if (Calculated)
				{
					strText = Text;

					// Rewrites count(* to count(1), ignoring case, only when the text contains
					// both '*' and "count". For example, "Count( * )" becomes "count(1 )".
					if (strText.IndexOf('*') > -1 && strText.ToLower().IndexOf("count") > -1)
					{
						strText = Regex.Replace(strText, @"count\s*\(\s*\*", "count(1", RegexOptions.IgnoreCase);
					}

					// On success strText becomes the formatted result. On failure no text is
					// cached, so GetRenderedText later re-evaluates and falls back to Text.
					if (Document.ScriptEngine.Calculate(strText, Original != null ? Original : this, out txt, out txtDependencies))
					{
						strText = ScriptEngine.Format(txt, Format);
					}
					else
					{
						txt = Text;
						calculationFailed = true;
					}
				}
				else
				{
					txt = Text;
					strText = Text;
				}

				if (calculationFailed)
				{
					dataDependent = false;
					if (RTF)
					{
						contentType = ContentTypeEnum.Rtf;
					}
					else
					{
						contentType = ContentTypeEnum.Text;
					}
				}
				else
				{
					// Caches the unformatted value for GetRenderedValue and general text
					// alignment.
					dataDependent = (txtDependencies & DependenciesEnum.DependsOnData) != 0;
					SetCalculatedValue(c_flgCVValue, txt, dataDependent);
					// Copies share the original's _lastValue, which is updated even when
					// HideDuplicates is off. For example, with HideDuplicates set, successive
					// copies yielding "A", "A", "B" show "A", "", "B"; the blank one leaves the
					// stored "A" unchanged.
					if (orig != null)
					{
						if (HideDuplicates && orig._lastValue != null && orig._lastValue == strText)
						{
							strText = string.Empty;
						}
						else
						{
							orig._lastValue = strText;
						}
					}

					// Checked in this order; the first match decides and stores the calculated
					// text.
					if (IsBarCode(strText, (txtDependencies & DependenciesEnum.DependsOnData) != 0))
					{
						contentType = ContentTypeEnum.BarCode;
					}
					else if (IsCheckBox(strText, (txtDependencies & DependenciesEnum.DependsOnData) != 0))
					{
						contentType = ContentTypeEnum.CheckBox;
					}
					else if (IsRichText(strText, (txtDependencies & DependenciesEnum.DependsOnData) != 0))
					{
						contentType = ContentTypeEnum.Rtf;
					}
					else if (IsText(strText, (txtDependencies & DependenciesEnum.DependsOnData) != 0))
					{
						contentType = ContentTypeEnum.Text;
					}
					else
					{
						contentType = ContentTypeEnum.Empty;
					}
				}
			}

			// The content type carries the dependency of whichever source was chosen, so
			// data-driven results are recomputed per copy.
			SetCalculatedValue(c_flgCVContentType, contentType, dataDependent);
		}

		/// <summary>
		/// For subreport fields, evaluates Text when Calculated (using an empty string on failure)
		/// into a filter expression. It applies that as RowFilter to the first subreport child
		/// whose data binding resolves to a DataSet, then stops.
		/// </summary>
		protected override RenderObject CreateDataBindingCopy(OutlineNode parentOutline)
		{
			RenderObject result = base.CreateDataBindingCopy(parentOutline);
			RenderReport sr = SubReport;
			if (sr != null)
			{
				string strText;
				DependenciesEnum strTextCalcDependencies = DependenciesEnum.None;

				if (Calculated)
				{
					object txt;
					if (Document.ScriptEngine.Calculate(Text, Original != null ? Original : this, out txt, out strTextCalcDependencies))
					{
						strText = txt.ToString();
					}
					else
					{
						strText = string.Empty;
					}
				}
				else
				{
					strText = Text;
				}

				if (sr.HasChildren)
				{
					foreach (RenderObject ro in sr.Children)
					{
						if (ro.DataBindingDefined)
						{
							ro.DataBinding.EnsureDataHandler();
							DataSet ds = ro.DataBinding.ResolvedValue as DataSet;
							if (ds != null)
							{
								ds.RowFilter = strText;
								break;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Relative heights are left to the base class. For an absolute height, a hidden field gets
		/// Unit.Empty, both flags give Auto, CanGrow gives the max of Height and Auto, and
		/// CanShrink the min. For example, a 1in field needing 2in grows to 2in with CanGrow.
		/// </summary>
		internal override Unit GetActualHeight()
		{
			if (!Height.IsAbs)
			{
				return base.GetActualHeight();
			}

			if (IsHidden())
			{
				return Unit.Empty;
			}

			if (CanGrow && CanShrink)
			{
				return Unit.Auto;
			}

			if (CanGrow)
			{
				return new Unit(new LengthExp(new object[] { Height, Unit.Auto, s_Max }));
			}
			
			if (CanShrink)
			{
				return new Unit(new LengthExp(new object[] { Height, Unit.Auto, s_Min }));
			}

			return Height;
		}

		private static readonly LengthExp.OpFunction s_Max = new LengthExp.OpFunction(LengthExp.Max, 2);
		private static readonly LengthExp.OpFunction s_Min = new LengthExp.OpFunction(LengthExp.Min, 2);

		internal override RenderFragment InternalBuildFragment()
		{
			RenderFieldFragment resultFragment = new RenderFieldFragment(this);
			// Length is 0 when Text is empty, otherwise -1.
			resultFragment.Length = string.IsNullOrEmpty(Text) ? 0 : -1;
			BuildMainFragmentProcessChildren(resultFragment);
			return resultFragment;
		}

		internal override FragmentResolvedInfo CreateResolvedInfo()
		{
			return new FieldResolvedInfo(this);
		}

		/// <summary>
		/// Returns the cached unformatted value if present. Otherwise it returns Text for plain
		/// fields, or evaluates Text in the given context and falls back to Text on failure.
		/// </summary>
		internal object GetRenderedValue(IScriptContext context)
		{
			object value;
			if (GetCalculatedValue(c_flgCVValue, out value))
			{
				return value;
			}

			if (!Calculated)
			{
				return Text;
			}

			DependenciesEnum textDependencies;
			if (Document.ScriptEngine.Calculate(Text, context, out value, out textDependencies))
			{
				return value;
			}

			return Text;
		}

		/// <summary>
		/// With GeneralTextAlignment, vertical alignment is Top and horizontal is Right for a
		/// numeric value, otherwise Left. The value comes from Text, the cached value or a fresh
		/// evaluation. Without it, the style's alignment for the context is used.
		/// </summary>
		internal void GetRenderedTextAlignment(IScriptContext context, out AlignHorzEnum horzAlign, out AlignVertEnum vertAlign)
		{
			if (GeneralTextAlignment)
			{
				object value;
				if (!Calculated)
				{
					value = Text;
				}
				else
				{
					DependenciesEnum textDependencies;
					if (!GetCalculatedValue(c_flgCVValue, out value) && !Document.ScriptEngine.Calculate(Text, context, out value, out textDependencies))
					{
						value = Text;
					}
				}
				vertAlign = AlignVertEnum.Top;
				if (Utils.IsNumber(value))
				{
					horzAlign = AlignHorzEnum.Right;
				}
				else
				{
					horzAlign = AlignHorzEnum.Left;
				}
			}
			else
			{
				horzAlign = Style.GetTextAlignHorz(context);
				vertAlign = Style.GetTextAlignVert(context);
			}
		}

		/// <summary>
		/// Cached text, set by the bar code, check box and text checks, comes first. Then Text for
		/// plain fields, then the formatted evaluation, and finally Text if evaluation fails.
		/// </summary>
		internal string GetRenderedText(IScriptContext context)
		{
			object result;
			if (GetCalculatedValue(c_flgCVText, out result))
			{
				return (string)result;
			}

			if (!Calculated)
			{
				return Text;
			}

			DependenciesEnum textDependencies;
			if (Document.ScriptEngine.Calculate(Text, context, out result, out textDependencies))
			{
				return ScriptEngine.Format(result, Format);
			}

			return Text;
		}

		internal int GetRenderedTextLength(IScriptContext context)
		{
			return GetRenderedText(context).Length;
		}

		/// <summary>
		/// The caller owns and must dispose the returned object, as GetRenderedRtfPlainLength does.
		/// The background is transparent unless the document's compatibility options ask for a
		/// white RTF background.
		/// </summary>
		internal C1RichText GetRenderedC1RichText(IScriptContext context)
		{
			string rtf = GetRenderedText(context);
			C1RichText.CheckRtf(ref rtf);

			C1RichText rc = new C1RichText();
			rc.DetectUrls = true;
			if (Document != null)
			{
                rc.Transparent = !Document.CompatibilityOptions.WhiteRtfBackground;
			}
			rc.SetRtf(rtf);

			return rc;
		}

		internal int GetRenderedRtfPlainLength(IScriptContext context)
		{
			using (C1RichText re = GetRenderedC1RichText(context))
			{
				return re.TextLength;
			}
		}

		/// <summary>
		/// A stored Image takes precedence over the calculated picture; returns null when neither
		/// exists.
		/// </summary>
		internal Image GetRenderedImage()
		{
			if (_picture is Image)
			{
				return (Image)_picture;
			}

			object result;
			if (GetCalculatedValue(c_flgCVPicture, out result))
			{
				return (Image)result;
			}

			return null;
		}

		/// <summary>
		/// Returns the style's shape line only when a slant is set and that line is not empty;
		/// RebuildBorderProps puts the border there when a slant is used.
		/// </summary>
		internal LineDef GetLineSlant()
		{
			if (LineSlant == LineSlantEnum.NoLine)
			{
				return null;
			}

			LineDef lineSlant = Style.GetShapeLine(null);
			if (lineSlant.IsEmpty())
			{
				lineSlant = null;
			}

			return lineSlant;
		}

		/// <summary>
		/// Sets all four values and rebuilds once, while the individual setters below each rebuild
		/// on their own change.
		/// </summary>
		internal void SetBorderProps(BorderStyleEnum borderStyle, Color borderColor, double lineWidth, LineSlantEnum lineSlant)
		{
			_borderColor = borderColor;
			_borderStyle = borderStyle;
			_lineWidth = lineWidth;
			_lineSlant = lineSlant;
			RebuildBorderProps();
		}
		#endregion

		#region Internal Properties
		/// <summary>
		/// True only for a template field (no Original) when the document's scripting language is
		/// TalleRen.
		/// </summary>
		internal override bool ForceCopyCreation
		{
			get { return Document.ScriptingOptions.Language == ScriptLanguageEnum.TalleRen && Original == null; }
		}

		/// <summary>
		/// Stays Empty until InternalResolveCalculatedValues stores a type.
		/// </summary>
		internal ContentTypeEnum ContentType
		{
			get
			{
				object value;
				if (GetCalculatedValue(c_flgCVContentType, out value))
				{
					return (ContentTypeEnum)value;
				}
				return ContentTypeEnum.Empty;
			}
		}

		internal new FieldResolvedInfo ResolvedInfo
		{
			get
			{
				return (FieldResolvedInfo)base.ResolvedInfo;
			}
		}

		/// <summary>
		/// This setter and the three below rebuild the border style lines only when the value
		/// actually changes.
		/// </summary>
		internal BorderStyleEnum BorderStyle
		{
			get
			{
				return _borderStyle;
			}
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					RebuildBorderProps();
				}
			}
		}

		internal Color BorderColor
		{
			get
			{
				return _borderColor;
			}
			set
			{
				if (_borderColor != value)
				{
					_borderColor = value;
					RebuildBorderProps();
				}
			}
		}

		internal double LineWidth
		{
			get
			{
				return _lineWidth;
			}
			set
			{
				if (_lineWidth != value)
				{
					_lineWidth = value;
					RebuildBorderProps();
				}
			}
		}

		internal LineSlantEnum LineSlantWrapper
		{
			get
			{
				return _lineSlant;
			}
			set
			{
				if (_lineSlant != value)
				{
					_lineSlant = value;
					RebuildBorderProps();
				}
			}
		}
		#endregion

		/// <summary>
		/// Tab positions are rebuilt as new TabPosition items so source and target do not share
		/// entries, and a source without tab stops clears ours. The other fields are assigned
		/// directly, so a picture object is shared by reference. _lastValue is not copied.
		/// </summary>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderField src = source as RenderField;
			if (src != null)
			{
				if (src._tabPositions != null)
				{
					TabPositions.Clear();
					foreach (TabPosition tabPos in src._tabPositions)
					{
						TabPositions.Add(new TabPosition(tabPos.Position, tabPos.Alignment, tabPos.FillChar));
					}
				}
				else
				{
					_tabPositions = null;
				}
				_text				= src._text;
				_picture			= src._picture;
				_format				= src._format;
				_lineSlant			= src._lineSlant;
				_checkBox 			= src._checkBox;
				_barCodeType		= src._barCodeType;
				_anchor				= src._anchor;
				_borderStyle		= src._borderStyle;
				_borderColor		= src._borderColor;
				_lineWidth 			= src._lineWidth;
			}
		}

		#region IRenderTextObject members
		/// <summary>
		/// True only for Text and CheckBox content; RTF content is reported through HasRtf.
		/// </summary>
		bool IRenderTextObject.HasText
		{
			get
			{
				switch (ContentType)
				{
					case ContentTypeEnum.CheckBox:
					case ContentTypeEnum.Text:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Returns null rather than an empty collection when there are no tab stops.
		/// </summary>
		TabPositionCollection IRenderTextObject.TabPositions
		{
			get
			{
				return HasTabPositions ? _tabPositions : null;
			}
		}
		#endregion

		#region IRichRenderTextObject members
		bool IRichRenderTextObject.HasRtf
		{
			get
			{
				return ContentType == ContentTypeEnum.Rtf;
			}
		}
		#endregion
	}
}
