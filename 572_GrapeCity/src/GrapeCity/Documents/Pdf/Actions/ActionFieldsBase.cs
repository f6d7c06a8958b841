/*
 * Base for actions that apply to a named set of form fields. It defines the Flags bits shared by
 * these actions. ReadProcessedFields fills FieldNames from the Fields array and records whether
 * those names are included or excluded.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Actions
{
	internal abstract class ActionFieldsBase : ActionBase
	{
		#region fields

		/// <summary>
		/// Bit 12 has no member. The last three members are masks that group the bits each submit
		/// format uses.
		/// </summary>
		[Flags]
		internal enum Flags
		{
			IncludeExclude = 1 << 0,
			IncludeNoValueFields = 1 << 1,
			ExportFormat = 1 << 2,
			GetMethod = 1 << 3,
			SubmitCoordinates = 1 << 4,
			XFDF = 1 << 5,
			IncludeAppendSaves = 1 << 6,
			IncludeAnnotations = 1 << 7,
			SubmitPDF = 1 << 8,
			CanonicalFormat = 1 << 9,
			ExclNonUserAnnots = 1 << 10,
			ExclFKey = 1 << 11,
			EmbedForm = 1 << 13,
			HtmlFormFormatFlags = GetMethod | SubmitCoordinates,
			PDFFormatFlags = GetMethod,
			FDFFormatFlags = IncludeAppendSaves | IncludeAnnotations | ExclNonUserAnnots | ExclFKey | EmbedForm,
		}

		private bool _excludeSpecifiedFields;
		private List<string> _fieldNames = new List<string>();
		#endregion

		#region ctor

		protected ActionFieldsBase() { }
		#endregion

		internal void ReadProcessedFields(IPdfDictHolder pdh, bool includeExclude)
		{
			if (pdh.TryGetArray("Fields", out var a))
			{
				for (var i = 0; i < a.Value.Count; i++)
				{
					// Only string entries are stored as names; other entries are read as
					// references and not kept.
					if (a.TryGetString(i, out var fieldName))
					{
						_fieldNames.Add(fieldName.AsString());
					}
					else
					{
						a.TryGetRef(i, out var _, true);
					}
				}

				// The include/exclude setting is applied only when at least one name was read;
				// otherwise it stays false.
				if (_fieldNames.Count > 0)
				{
					_excludeSpecifiedFields = includeExclude;
				}
			}
		}

		public List<string> FieldNames { get { return _fieldNames; } }

		public bool ExcludeSpecifiedFields
		{
			get { return _excludeSpecifiedFields; }
			set { _excludeSpecifiedFields = value; }
		}
	}
}
