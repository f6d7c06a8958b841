/*
 * Loads a PDF form dictionary into an object model: the signature flags, the top-level fields, the
 * default resources, the calculation order and any other keys. Read must run in this order. The CO
 * entries are resolved through the parser's table of already-parsed objects, so a field can only
 * get its calculation index once the Fields loop has parsed it. Keys not in s_KnownProps are kept
 * in _unknownProps. Reset drops the fields, resources and unknown keys so the object can be
 * reused.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.AcroForms
{
	internal class AcroForm : PdfIndirectSerializableObject, IFieldCollectionOwner
	{
		#region fields

		/// <summary>
		/// Used when the dictionary has no SigFlags entry, so no signature bits are set.
		/// </summary>
		const int c_DefSigFlags = 0;

		GcPdfDocument _doc;
		FieldCollection _fields;

		internal int SigFlags;
		internal DefaultResourceDictionary DefaultResources;
		PdfDict _unknownProps;

		internal AcroForm(GcPdfDocument doc)
		{
			_doc = doc;
			_fields = new FieldCollection(this);
		}

		/// <summary>
		/// Sort key for fields in calculation order. Fields are ordered by CalculationIndex, and
		/// ties fall back to FieldIndex; for example, indexes 2 and 5 compare as -1, so the field
		/// with index 2 sorts first.
		/// </summary>
		class CalculatedField : IComparable<CalculatedField>
		{
			public Field Field;
			public int FieldIndex;

			public int CompareTo(CalculatedField other)
			{
				return Field.CalculationIndex == other.Field.CalculationIndex ?
					Math.Sign(FieldIndex - other.FieldIndex) :
					Math.Sign(Field.CalculationIndex - other.Field.CalculationIndex);
			}
		}

		/// <summary>
		/// Default resources for form fields; ProcSet is cleared to None in the constructor.
		/// </summary>
		internal class DefaultResourceDictionary : ResourceDictionary
		{
			public DefaultResourceDictionary()
			{
				ProcSet = ProcSet.None;
			}

			internal class Parser : PdfObjParser<DefaultResourceDictionary, IPdfDictHolder>
			{
				public static readonly Parser Instance = new Parser();

				/// <summary>
				/// Always succeeds; the whole dictionary is read into a new instance.
				/// </summary>
				protected override bool TryParse(PdfParser parser, IPdfDictHolder pdfDict, out DefaultResourceDictionary obj)
				{
					obj = new DefaultResourceDictionary();
					obj.Read(parser.Doc, pdfDict);
					return true;
				}
			}
		}

		#endregion

		#region object model

		public GcPdfDocument Doc { get { return _doc; } }

		public FieldCollection Fields { get { return _fields; } }

		/// <summary>
		/// These keys are excluded when the remaining dictionary entries are copied into
		/// _unknownProps.
		/// </summary>
		static readonly HashSet<string> s_KnownProps = new HashSet<string>()
		{
			"Fields",
			"SigFlags",
			"DR",
			"XFA",
			"CO",
		};
		#endregion

		#region internal

		/// <summary>
		/// Bit values that can be combined in SigFlags.
		/// </summary>
		internal static class SigFlagsConstants
		{
			public const int SignaturesExist = 1;
			public const int AppendOnly = 2;
		}

		internal void Read(IPdfDictHolder pdh)
		{
			GcPdfDocument.ParserLog?.BeginParseValue(GetType(), pdh);

			SigFlags = pdh.GetInt("SigFlags", c_DefSigFlags);

			if (pdh.TryGetRefArray("Fields", out var refArray))
			{
				for (int i = 0; i < refArray.Length; i++)
				{
					var r = refArray[i];

					// A reference already parsed as a Field is skipped, so an object listed twice
					// is added only once.
					if (Doc.Parser.GetParsedObject(r.RefID) is Field)
						continue;

					if (r.TryGetReferencedDict(out var ff))
					{
						Field field = Field.Parse(Doc, ff);
						if (field != null)
						{
							// Names come from the file, so the collection's auto-naming and
							// duplicate-name check are bypassed.
							_fields.AddNoCheckName(field);
						}
					}
				}
			}

			DefaultResources = pdh.GetObject(Doc,
				"DR",
				DefaultResourceDictionary.Parser.Instance);

			// load calculation order
			if (pdh.TryGetRefArray("CO", out var coArray))
			{
				PdfParser p = Doc.Parser;
				for (int i = 0; i < coArray.Length; i++)
				{
					var r = coArray[i];
					if (p.GetParsedObject(r.RefID) is Field field)
					{
						// The calculation index is the position in the CO array; entries that
						// don't resolve to a parsed Field are ignored.
						field.mi_CalculationIndex = i;
					}
				}
			}

			// unknown props
			pdh.CopyToExcluding(ref _unknownProps, s_KnownProps);

			// Registers this instance under its object ID, so later lookups of the same reference
			// return it instead of parsing again.
			if (!pdh.ObjID.IsEmpty())
			{
				Doc.Parser.SetParsedObject(pdh.ObjID, this);
			}

			Loaded(Doc);
			GcPdfDocument.ParserLog?.EndOperation();
		}

		internal void Reset()
		{
			_fields.Clear();
			DefaultResources = null;
			_unknownProps = null;
		}

		#endregion
	}
}
