/*
 * Holds the extended graphics states a PDF document uses, each a blend mode plus fill and stroke
 * opacity, and writes them out. Each PdfGraphicsState writes itself as an /ExtGState object
 * through Write(doc), which stores its object id. The collection's Write then emits a resource
 * dictionary mapping /GSn to that reference, where n is the state's index. States must therefore
 * be written before the collection. Opacities are kept as percent transparency (0..100) and turned
 * into PDF alpha on output.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace C1.TorveRex
{
	internal class PdfGraphicsStateCollection : Collection<PdfGraphicsState>
	{
		internal TorveRexDocumentBase _doc;

		internal PdfGraphicsStateCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		internal void Write()
		{
			// States with _used false still count here, so the dictionary can be written empty.
			if (Count > 0)
			{
				_doc.Write("/ExtGState <<");
				int lastId;
				_doc.Write(GetTextList(out lastId));
				_doc.Write(">>\r\n");
			}
		}

		/// <summary>
		/// lastId ends as the object id of the last used state, or -1 if none is used. IndexOf
		/// relies on Equals, so two equal states both map to the first one's index.
		/// </summary>
		internal string GetTextList(out int lastId)
		{
			lastId = -1;
			var sb = new System.Text.StringBuilder();
			foreach (PdfGraphicsState state in this)
			{
				if (state._used)
				{
					lastId = state._objID;
					sb.AppendFormat("/GS{0} {1} 0 R", IndexOf(state), lastId);
				}
			}
			return sb.ToString();
		}
	}

	internal class PdfGraphicsState
	{
		internal int _objID;
		private BlendMode _blendMode;
		private float _foreOpacity;
		private float _backOpacity;
		internal bool _used;

		internal PdfGraphicsState()
		{
			_blendMode = BlendMode.Normal;
			_foreOpacity = 0;
			_backOpacity = 0;
			_used = true;
		}

		internal BlendMode BlendMode
		{
			get { return _blendMode; }
			set { _blendMode = value; }
		}

		internal float ForeOpacity
		{
			get { return _foreOpacity; }
			// Clamped to 0..100; for example, 150 becomes 100 and -5 becomes 0.
			set { _foreOpacity = Math.Max(0, Math.Min(100, value)); }
		}

		internal float BackOpacity
		{
			get { return _backOpacity; }
			set { _backOpacity = Math.Max(0, Math.Min(100, value)); }
		}

		/// <summary>
		/// True only for the default state: Normal blend with both opacities 0.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				if (_blendMode != BlendMode.Normal)
				{
					return false;
				}
				if (_foreOpacity != 0)
				{
					return false;
				}
				if (_backOpacity != 0)
				{
					return false;
				}
				return true;
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() + (int)BlendMode + (int)(100 * ForeOpacity) + (int)(100 * BackOpacity);
		}

		public override bool Equals(object value)
		{
			if (value is PdfGraphicsState)
			{
				PdfGraphicsState gs = (PdfGraphicsState)value;
				return (gs.BlendMode == BlendMode && gs.ForeOpacity == ForeOpacity && gs.BackOpacity == BackOpacity);
			}
			return false;
		}

		// ** PDF stuff

		internal string GetBlendModeText(BlendMode blendMode)
		{
			switch (blendMode)
			{
				case BlendMode.ColorBurn:
					return "ColorBurn";
				case BlendMode.ColorDodge:
					return "ColorDodge";
				case BlendMode.Darken:
					return "Darken";
				case BlendMode.Difference:
					return "Difference";
				case BlendMode.Exclusion:
					return "Exclusion";
				case BlendMode.HardLight:
					return "HardLight";
				case BlendMode.Lighten:
					return "Lighten";
				case BlendMode.Multiply:
					return "Multiply";
				case BlendMode.Overlay:
					return "Overlay";
				case BlendMode.Screen:
					return "Screen";
				case BlendMode.SoftLight:
					return "SoftLight";
				// Covers BlendMode.Normal and any value not listed above.
				default:
					return "Normal";
			}
		}

		internal void Write(TorveRexDocumentBase doc)
		{
			// The returned id is what GetTextList later references as "{id} 0 R".
			_objID = doc.BeginObj("Graphics state");

			doc.BeginDict();

			doc.AddDictEntry("Type", "/ExtGState");
			doc.AddDictEntry("BM", string.Format("/{0}", GetBlendModeText(BlendMode)));

			// Fill alpha ca equals 1 minus transparency; for example, BackOpacity 25 gives "0.75".
			// Invariant "F" formatting gives two decimals with a dot.
			if (IsEmpty || BackOpacity != 0 || doc.ConformanceLevel != PdfAConformanceLevel.None)
			{
				doc.AddDictEntry("ca", ((100 - BackOpacity) / 100).ToString("F", System.Globalization.CultureInfo.InvariantCulture));
			}

			// Stroke alpha CA is derived the same way from ForeOpacity; for example, 100 gives
			// "0.00", fully transparent.
			if (IsEmpty || ForeOpacity != 0 || doc.ConformanceLevel != PdfAConformanceLevel.None)
			{
				doc.AddDictEntry("CA", ((100 - ForeOpacity) / 100).ToString("F", System.Globalization.CultureInfo.InvariantCulture));
			}

			doc.EndDict();

			doc.EndObj();
		}
	}
}
