/*
 * Groups the normal, rollover and down appearances of one annotation, read from the "N", "R" and
 * "D" entries of the appearance dictionary. Every font, text and resource query, and Clear,
 * forwards to all three appearances in that order. Callers then see one combined result.
 */
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Annotations
{
	class AppearanceStreams
	{
		AnnotationBase _owner;

		Appearance _normal;
		Appearance _rollover;
		Appearance _down;

		/// <summary>
		/// All three appearances are created up front, so they are never null; keys missing from
		/// the PDF simply leave them empty.
		/// </summary>
		internal AppearanceStreams(AnnotationBase owner)
		{
			_owner = owner;
			_normal = new Appearance(this);
			_rollover = new Appearance(this);
			_down = new Appearance(this);
		}

		internal void Read(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			// Begin and end calls bracket the reads so that log entries from nested parsing are
			// attributed to this dictionary.
			GcPdfDocument.ParserLog?.BeginParseValue(typeof(AppearanceStreams), pdh);
			if (pdh.Value.TryGetValue("N", out var v))
				_normal.Read(doc.Parser, v);
			if (pdh.Value.TryGetValue("R", out v))
				_rollover.Read(doc.Parser, v);
			if (pdh.Value.TryGetValue("D", out v))
				_down.Read(doc.Parser, v);
			GcPdfDocument.ParserLog?.EndOperation();
		}
		internal bool IsFontUsed(Font font)
		{
			// Short-circuits: the later appearances are not scanned once an earlier one uses the
			// font.
			return _normal.IsFontUsed(font) || _rollover.IsFontUsed(font) || _down.IsFontUsed(font);
		}
		internal void GetFonts(HashSet<Font> fonts)
		{
			_normal.GetFonts(fonts);
			_rollover.GetFonts(fonts);
			_down.GetFonts(fonts);
		}
		internal void GetFontText(Font font, Dictionary<uint, CharStatInfo> fontText)
		{
			_normal.GetFontText(font, fontText);
			_rollover.GetFontText(font, fontText);
			_down.GetFontText(font, fontText);
		}
		internal void GetResourceDictionaries(HashSet<ResourceDictionary> resourceDictionaries)
		{
			_normal.GetResourceDictionaries(resourceDictionaries);
			_rollover.GetResourceDictionaries(resourceDictionaries);
			_down.GetResourceDictionaries(resourceDictionaries);
		}

		public void Clear()
		{
			_normal.Clear();
			_rollover.Clear();
			_down.Clear();
		}

		public AnnotationBase Owner => _owner;

		public Appearance Normal => _normal;

		public Appearance Rollover => _rollover;

		public Appearance Down => _down;
	}
}
