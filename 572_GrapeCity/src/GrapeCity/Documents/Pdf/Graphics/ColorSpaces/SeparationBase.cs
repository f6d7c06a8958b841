/*
 * Models the Separation and DeviceN colour spaces. Their shared base reads the alternate space and
 * tint transform from array entries 2 and 3, and each subclass reads colorant names from entry 1;
 * DeviceN also reads an optional attributes dictionary at entry 4. To decode, tint components run
 * through the tint transform's calculator and the alternate space turns the results into packed
 * ARGB; without a calculator, TryDecodeColorInt approximates common process colorants. Integer
 * image samples are first mapped to floats through decode ranges and the matte. The IsSame methods
 * compare parsed structures field by field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using GrapeCity.Documents.Pdf.Functions;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
	/// <summary>
	/// SeparationBase class.
	/// </summary>
	internal abstract class SeparationBase : SpecialColorSpaceEx
	{
		public ColorSpace Alternate;
		
		public Functions.Function TintTransform;

		/// <summary>
		/// Needs at least 4 array entries. Alternate and TintTransform may still come back null,
		/// which TryDecodeColor reports as a warning.
		/// </summary>
		internal override bool Read(GcPdfDocument doc, IPdfArrayHolder pah)
		{
			if (pah.Value.Count < 4)
				return false;

			Alternate = pah.GetObject<ColorSpace, ColorSpace, object>(
				doc, 2, ColorSpace.Parser.Instance);

			TintTransform = pah.GetObject<Functions.Function, Functions.Function, IPdfDictHolder>(
				doc, 3, Functions.Function.Parser.Instance);

			return true;
		}

		/// <summary>
		/// The output buffer is sized from the alternate space's component count on first use and
		/// then reused, so an alternate with 3 components gets 3 outputs per call. When no
		/// calculator can be built, the subclass fallback decides the colour.
		/// </summary>
		internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
		{
			color = 0;

			if (Alternate == null || TintTransform == null)
			{
				GcPdfDocument.ParserLog?.AddItem(
					new LogEntry(LogEntrySeverity.Warning, Strings.ColorSpace_SeparationInvalid));
				return false;
			}

			var outCount = Alternate.ColorComponentCount;
			
			var calculator = TintTransform.GetCalculator(outCount);
			if (calculator != null)
			{
				if (_output == null)
					_output = new float[outCount];
				calculator.Calculate(colorComponents, 0, _output, 0, _output.Length);
				return Alternate.TryDecodeColor(_output, alpha, out color);
			}

			return TryDecodeColorInt(colorComponents, alpha, out color);
		}
	
		/// <summary>
		/// Each raw sample becomes Dmin + sample * Coef, so Dmin 0, Coef 1/255 and sample 255 give
		/// 1. The float overload then finishes the decode.
		/// </summary>
		internal override bool TryDecodeColor(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, 
			uint alpha, out uint color)
		{
			if (_input == null)
				_input = new float[colorComponents.Length];

			for(int i=0; i<colorComponents.Length; i++)
			{
				var v = decode[i].Dmin + colorComponents[i] * decode[i].Coef;
				// Undoes premultiplication against the matte colour: with alpha 128, matte 0 and v
				// 0.5 the result is about 0.996.
				if (matte != null && alpha != 0)
					v = matte[i] + (v - matte[i]) / ((float)alpha / 255);
				_input[i] = v;
			}
			return TryDecodeColor(_input, alpha, out color);
		}

		/// <summary>
		/// Subclasses add checks for their own fields on top of this one.
		/// </summary>
		public override bool IsSame(ColorSpace other)
		{
			return other is SeparationBase sb &&
			       ColorSpace.IsSame(Alternate, sb.Alternate) &&
			       Functions.Function.IsSame(TintTransform, sb.TintTransform);
		}

		/// <summary>
		/// Fallback used when the tint transform yields no calculator; returns false for colorants
		/// it does not recognise.
		/// </summary>
		private protected abstract bool TryDecodeColorInt(float[] colorComponents, uint alpha, out uint color);

		public abstract string FamilyName { get; }

		/// <summary>
		/// A colour value in a separation-family space, holding one float per operand as read from
		/// the content stream.
		/// </summary>
		public class Color : ColorSpace.ColorBase
		{
			protected SeparationBase m_ColorSpace;

			public readonly float[] ColorComponents;

			public Color(SeparationBase colorSpace, float[] colorComponents)
			{
				m_ColorSpace = colorSpace;
				ColorComponents = colorComponents;
			}

			public override ColorSpace ColorSpace => m_ColorSpace;

			internal override void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke)
			{
				WriteWithColorSpace(w, rd, stroke, m_ColorSpace);
			}

			internal override void WriteValue(PdfContentStreamWriter w)
			{
				for (int i = 0; i < ColorComponents.Length; i++)
				{
					w.Write(ColorComponents[i]);
				}
			}

			public override bool IsSame(ColorSpace.ColorBase other)
			{
				return other is Color c &&
					Common.Util.AreListsEqual(ColorComponents, c.ColorComponents);
			}

			public override string ToString()
			{
				var sb = new StringBuilder(m_ColorSpace.GetType().Name + " [");
				sb.Append(ColorComponents[0]);
				for (var i = 1; i < ColorComponents.Length; i++)
				{
					sb.Append(", ");
					sb.Append(ColorComponents[i]);
				}

				sb.Append("]");
				return sb.ToString();
			}

			/// <summary>
			/// Decodes through the owning colour space with the given alpha and passes the packed
			/// ARGB value straight to FromArgb.
			/// </summary>
			public override bool TryDecodeColor(byte alpha, out System.Drawing.Color color)
			{
				uint c;
				m_ColorSpace.TryDecodeColor(ColorComponents, alpha, out c);
				color = System.Drawing.Color.FromArgb((int)c);
				return true;
			} 
			/// <summary>
			/// Requires the very same colour space instance, not just an equal one, plus equal
			/// components.
			/// </summary>
			public override bool Equals(object obj)
			{
				return obj is Color c &&
					m_ColorSpace == c.m_ColorSpace &&
					Common.Util.AreListsEqual(ColorComponents, c.ColorComponents);
			}

			public override int GetHashCode()
			{
				// Hashes the array contents, not its reference.
				unchecked
				{
					int h = m_ColorSpace.GetHashCode();
					foreach (var f in ColorComponents)
						h = h * 31 + f.GetHashCode();
					return h;
				}
			}
		}

		#region internal
		/// <summary>
		/// Both buffers are sized on their first use and reused by later calls.
		/// </summary>
		private float[] _input;	// assumes single-threaded access
		private float[] _output; // assumes single-threaded access
		#endregion
	}

	/// <summary>
	/// Separation color space.
	/// </summary>
	internal class Separation : SeparationBase
	{
		/// <summary>
		/// Name of color.
		/// </summary>
		public string Name;
		
		/// <see cref="PdfObject.Read"/>
		internal override bool Read(GcPdfDocument doc, IPdfArrayHolder pah)
		{
			// Entry 1 must be a name; the base has already required 4 entries.
			if (!base.Read(doc, pah))
				return false;

			if (!pah.TryGetName(1, out Name))
				return false;

			return true;
		}


		/// <summary>
		/// Only a colorant named Black, matched case-insensitively, is approximated. A tint of 0.25
		/// rounds to 64 and gives grey 191 in all three channels, with the caller's alpha in the
		/// top byte. Any other name logs a warning and yields 0.
		/// </summary>
		private protected override bool TryDecodeColorInt(float[] colorComponents, uint alpha, out uint color)
		{
			if (string.Compare(Name, "Black", true) == 0)
			{
				// https://en.wikipedia.org/wiki/Color_separation
				var b = (uint)(255 - Math.Min(255, (int)Math.Round(colorComponents[0] * 255f)));
				color = (alpha << 24) | (b << 16) | (b << 8) | b;
				return true;
			}

			color = 0;
			GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, 
				string.Format(Strings.ImageDecoder_SeparationUnsupportedColorant, Name)));
			return false;
		}

		#region SeparationBase

		public override string FamilyName => "Separation";

		internal override int ColorComponentCount => 1;

		internal override int OperandCount => 1;

		internal override ColorSpace.ColorBase GetDefaultColor()
		{
			return new Color(this, new float[0]);
		}

		/// <summary>
		/// One tint component decodes over 0 to 1, and the same shared array is returned to every
		/// caller.
		/// </summary>
		internal override float[] GetDefaultDecode(int bitsPerComponent)
		{
			return s_Decode;
		}

		internal override ColorSpace.ColorBase ReadColor(IList<object> stack, int stackOffset,
			IResourceProvider resourceProvider)
		{
			// The single operand is the topmost stack entry after skipping stackOffset entries; a
			// non-numeric entry yields null.
			if (!stack[stack.Count - stackOffset - 1].TryAsFloat(out float v))
				return null;
			return new Color(this, new float[] { v });
		}

		public override bool IsSame(ColorSpace other)
		{
			return base.IsSame(other) &&
			       other is Separation s &&
			       Name == s.Name;
		}

		#endregion SeparationBase

		private static readonly float[] s_Decode = new float[] { 0f, 1f };
	}

	/// <summary>
	/// DeviceN color space.
	/// </summary>
	internal class DeviceN : SeparationBase
	{
		/// <summary>
		/// Read from the Subtype entry of the attributes dictionary, defaulting to DeviceN.
		/// </summary>
		internal enum SubtypeEnum 
		{
			DeviceN,
			NChannel
		}

		internal class ColorantsDef : Dictionary<string, Separation>
		{
			public bool IsSame(ColorantsDef other)
			{
				return Common.Util.AreDictsEqual(this, other,
					(v1, v2) => v1 == v2,
					(v1, v2) => ColorSpace.IsSame(v1, v2));
			}

			public static bool IsSame(ColorantsDef v1, ColorantsDef v2)
			{
				return
					v1 == null
						? v2 == null
						: (v2 == null ? false : v1.IsSame(v2));
			}

			/// <summary>
			/// Any entry that does not parse as a Separation makes the whole result null, which in
			/// turn fails DeviceN.Read.
			/// </summary>
			internal static ColorantsDef Parse(GcPdfDocument doc, IPdfDictHolder pdh)
			{
				var d = new ColorantsDef();
				foreach (string name in pdh.Value.Keys)
				{
					var o = pdh.GetObject<Separation, ColorSpace, object>(doc, name, ColorSpace.Parser.Instance);
					if (o == null)
						return null;

					d.Add(name, o);
				}

				return d;
			}
		}

		internal class ProcessDef
		{
			public ColorSpace ColorSpace;
			public string[] Components;

			public bool IsSame(ProcessDef other)
			{
				return
					ColorSpace.IsSame(ColorSpace, other.ColorSpace) &&
					Common.Util.AreListsEqual(Components, other.Components);
			}

			public static bool IsSame(ProcessDef v1, ProcessDef v2)
			{
				return
					v1 == null
						? v2 == null
						: (v2 == null ? false : v1.IsSame(v2));
			}

			/// <summary>
			/// Components must read as a name array or the result is null, while ColorSpace may be
			/// null.
			/// </summary>
			internal static ProcessDef Parse(GcPdfDocument doc, IPdfDictHolder pdh)
			{
				var pd = new ProcessDef();

				pd.ColorSpace = pdh.GetObject<ColorSpace, ColorSpace, object>(
					doc, "ColorSpace", ColorSpace.Parser.Instance);

				if (!pdh.TryGetNameArray("Components", out pd.Components, false))
					return null;

				return pd;
			}
		}

		internal class MixingHintsDef
		{
			public Dictionary<string, float> Solidities;
			public string[] PrintingOrder;
			public Dictionary<string, Functions.Function> DotGain;

			public bool IsSame(MixingHintsDef other)
			{
				if (!Common.Util.AreListsEqual(PrintingOrder, other.PrintingOrder))
					return false;

				if (!Common.Util.AreDictsEqual(Solidities, other.Solidities,
					(v1, v2) => v1 == v2,
					(v1, v2) => v1 == v2
					))
					return false;

				if (!Common.Util.AreDictsEqual(DotGain, other.DotGain,
					(v1, v2) => v1 == v2,
					(v1, v2) => Functions.Function.IsSame(v1, v2)
				))
					return false;

				return true;
			}

			public static bool IsSame(MixingHintsDef v1, MixingHintsDef v2)
			{
				return
					v1 == null
						? v2 == null
						: (v2 == null ? false : v1.IsSame(v2));
			}

			/// <summary>
			/// Solidities and DotGain are optional, but when present each entry must parse as a
			/// float or a function respectively, else the result is null. PrintingOrder must read
			/// as a name array.
			/// </summary>
			internal static MixingHintsDef Parse(GcPdfDocument doc, IPdfDictHolder pdh)
			{
				var mh = new MixingHintsDef();

				if (pdh.TryGetDict("Solidities", out IPdfDictHolder d))
				{
					mh.Solidities = new Dictionary<string, float>();
					foreach (string name in d.Value.Keys)
					{
						if (!d.TryGetFloat(name, out float value))
							return null;
						mh.Solidities.Add(name, value);
					}
				}

				if (!pdh.TryGetNameArray("PrintingOrder", out mh.PrintingOrder, false))
					return null;

				if (pdh.TryGetDict("DotGain", out d))
				{
					mh.DotGain = new Dictionary<string, Functions.Function>();
					foreach (string name in d.Value.Keys)
					{
						var o = d.GetObject<Functions.Function, Functions.Function, IPdfDictHolder>(doc, name, Functions.Function.Parser.Instance);
						if (o == null)
							return null;
						mh.DotGain.Add(name, o);
					}
				}

				return mh;
			}
		}

		const SubtypeEnum c_DefSubtype = SubtypeEnum.DeviceN;

		public string[] Names;
		public SubtypeEnum Subtype;
		public ColorantsDef Colorants;
		public ProcessDef Process;
		public MixingHintsDef MixingHints;

		#region SeparationBase

		public override string FamilyName => "DeviceN";

		/// <summary>
		/// Both counts equal the number of colorant names, or -1 when there are none.
		/// </summary>
		internal override int ColorComponentCount => Names == null || Names.Length == 0 ? -1 : Names.Length;

		internal override int OperandCount => Names == null || Names.Length == 0 ? -1 : Names.Length;

		internal override ColorSpace.ColorBase GetDefaultColor()
		{
			return new Color(this, new float[0]);
		}

		/// <summary>
		/// Operands are pushed in component order, so the last component is nearest the top. With 3
		/// names, offset 0 and 5 stack entries, component 2 comes from index 4 and component 0 from
		/// index 2; any non-numeric operand yields null.
		/// </summary>
		internal override ColorSpace.ColorBase ReadColor(IList<object> stack, int stackOffset,
			IResourceProvider resourceProvider)
		{
			if (Names == null || Names.Length == 0)
				return null;

			var count = Names.Length;
			var comps = new float[count];

			for (int i = count - 1; i >= 0; i--)
			{
				if (!stack[stack.Count - stackOffset - (count - i)].TryAsFloat(out float v))
					return null;
				comps[i] = v;
			}
			return new Color(this, comps);
		}

		/// <summary>
		/// One 0..1 pair per component, so 3 names give [0,1,0,1,0,1].
		/// </summary>
		internal override float[] GetDefaultDecode(int bitsPerComponent)
		{
			var r = new float[ColorComponentCount * 2];
			for (int i = 0; i < r.Length; i += 2)
			{
				r[i] = 0;
				r[i + 1] = 1;
			}
			return r;
		}

		public override bool IsSame(ColorSpace other)
		{
			return base.IsSame(other) &&
			       other is DeviceN dn &&
			       Common.Util.AreListsEqual(Names, dn.Names) &&
			       Subtype == dn.Subtype &&
			       ColorantsDef.IsSame(Colorants, dn.Colorants) &&
			       ProcessDef.IsSame(Process, dn.Process) &&
			       MixingHintsDef.IsSame(MixingHints, dn.MixingHints);
		}

		#endregion SeparationBase

		/// <summary>
		/// The optional fifth entry must be a dictionary. Colorants, Process and MixingHints are
		/// each optional there, but one that is present and fails to parse fails the whole read.
		/// </summary>
		internal override bool Read(GcPdfDocument doc, IPdfArrayHolder pah)
		{
			if (!base.Read(doc, pah))
				return false;

			if (!pah.TryGetNameArray(1, out Names))
				return false;

			if (pah.Value.Count > 4)
			{
				if (!pah.TryGetDict(4, out var d, true))
					return false;

				Subtype = d.GetEnum<SubtypeEnum>("Subtype", c_DefSubtype);

				if (d.TryGetDict("Colorants", out IPdfDictHolder pdh))
				{
					Colorants = ColorantsDef.Parse(doc, pdh);
					if (Colorants == null)
						return false;
				}

				if (d.TryGetDict("Process", out pdh))
				{
					Process = ProcessDef.Parse(doc, pdh);
					if (Process == null)
						return false;
				}

				if (d.TryGetDict("MixingHints", out pdh))
				{
					MixingHints = MixingHintsDef.Parse(doc, pdh);
					if (MixingHints == null)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Both subtypes approximate the same cases: a single Black colorant as grey, and 2 or 3
		/// colorants drawn from Cyan, Magenta, Yellow and Black, combined by the formula below.
		/// Other counts fall through to a warning and false.
		/// </summary>
		private protected override bool TryDecodeColorInt(float[] colorComponents, uint alpha, out uint color)
		{
			switch (Subtype)
			{
				case SubtypeEnum.DeviceN:
					switch (ColorComponentCount)
					{
						case 1:
							if (string.Compare(Names[0], "Black", true) == 0)
							{
								// https://en.wikipedia.org/wiki/Color_separation
								var b = (uint)(255 - Math.Min(255,
									(int)Math.Round(colorComponents[0] * 255f)));
								color = (alpha << 24) | (b << 16) | (b << 8) | b;
								return true;
							}

							break;
						case 2:
						case 3:
						{
							// -1 marks an absent process colorant, which then contributes 0. A
							// repeated name keeps its last index, and these names are matched
							// case-sensitively, unlike the single Black check; any other name
							// throws instead of returning false.
							int c = -1, m = -1, y = -1, k = -1;
							for (var i = 0; i < ColorComponentCount; i++)
							{
								switch (Names[i])
								{
									case "Cyan":
										c = i;
										break;
									case "Yellow":
										y = i;
										break;
									case "Black":
										k = i;
										break;
									case "Magenta":
										m = i;
										break;
									default:
										throw new Exception(Strings.ImageDecoder_DeviceNUnsupported);
								}
							}

							float fc = c < 0 ? 0 : colorComponents[c], fm = m < 0 ? 0 : colorComponents[m],
								fy = y < 0 ? 0 : colorComponents[y], fk = k < 0 ? 0 : colorComponents[k];

							// R'=1-(min(1,c*(1-k)+r))
							// G'=1-(min(1,m*(1-k)+r))
							// B'=1-(min(1,y*(1-k)+r))
							var r = (uint)((1d - (fc * (1d - fk) + fk) ) * 255d + 0.5);
							var g = (uint)((1d - (fm * (1d - fk) + fk) ) * 255d + 0.5);
							var b = (uint)((1d - (fy * (1d - fk) + fk) ) * 255d + 0.5);

							// Example: Cyan 1 and Black 0.5 give r = (1 - (0.5 + 0.5)) * 255 +
							// 0.5, truncated to 0, while g and b are 0.5 * 255 + 0.5 = 128.
							color = (alpha << 24) | (r << 16) | (g << 8) | b;
							return true;
						}
						default:
							break;
					}
					break;
				case SubtypeEnum.NChannel:
					// https://documentation.apryse.com/documentation/mobile-and-web/Developer-Guides/Advanced-Rendering/Working-with-CMYK-and-Spot-Colors
					switch (ColorComponentCount)
					{
						case 1:
							if (string.Compare(Names[0], "Black", true) == 0)
							{
								// https://en.wikipedia.org/wiki/Color_separation
								var b = (uint)(255 - Math.Min(255,
									(int)Math.Round(colorComponents[0] * 255f)));
								color = (alpha << 24) | (b << 16) | (b << 8) | b;
								return true;
							}

							// NChannel also accepts this one named colorant, rendered with the
							// same grey ramp as Black.
							if (string.Compare(Names[0], "PANTONE Cool Gray 10 U", true) == 0)
							{
								var b = (uint)(255 - Math.Min(255, 
									(int)Math.Round(colorComponents[0] * 255f)));
								color = (alpha << 24) | (b << 16) | (b << 8) | b;
								return true;
							}

							break;
						case 2:
						case 3:
						{
							// Same lookup and conversion as in the DeviceN branch.
							int c = -1, m = -1, y = -1, k = -1;
							for (var i = 0; i < ColorComponentCount; i++)
							{
								switch (Names[i])
								{
									case "Cyan":
										c = i;
										break;
									case "Yellow":
										y = i;
										break;
									case "Black":
										k = i;
										break;
									case "Magenta":
										m = i;
										break;
									default:
										throw new Exception(Strings.ImageDecoder_DeviceNUnsupported);
								}
							}

							float fc = c < 0 ? 0 : colorComponents[c], fm = m < 0 ? 0 : colorComponents[m],
								fy = y < 0 ? 0 : colorComponents[y], fk = k < 0 ? 0 : colorComponents[k];

							// R'=1-(min(1,c*(1-k)+r))
							// G'=1-(min(1,m*(1-k)+r))
							// B'=1-(min(1,y*(1-k)+r))
							var r = (uint)((1d - (fc * (1d - fk) + fk) ) * 255d + 0.5);
							var g = (uint)((1d - (fm * (1d - fk) + fk) ) * 255d + 0.5);
							var b = (uint)((1d - (fy * (1d - fk) + fk) ) * 255d + 0.5);

							color = (alpha << 24) | (r << 16) | (g << 8) | b;
							return true;
						}
						default:
							break;
					}
					break;
			}

			// Reached for unrecognised single colorants, other component counts and any other
			// subtype value.
			color = 0;
			GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning,
				Strings.ImageDecoder_DeviceNUnsupported));
			return false;
		}
	}
}
