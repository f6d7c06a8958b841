/*
 * Models a check box as a button field whose value is a bool. Incoming string values are mapped to
 * true or false. "Off" gives false, "true" gives true, and the first widget's on-state name gives
 * true, including its XFDF-encoded form during import. Anything else is true only if it equals
 * "Yes".
 */
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.Pdf.AcroForms
{
	internal class CheckBoxField : Field
	{
		#region fields

		internal const float c_DefFontSize = 0;// autosize
		internal static readonly Font c_DefFont = FieldWriter.c_DefSymbolFont;
		#endregion

		#region ctor

		public CheckBoxField()
		{
			Type = FieldType.Btn;
			Flags = FieldFlags.None;
		}
		#endregion

		#region object model

		/// <summary>
		/// Creates a solid-bordered widget on first access if the field has none, and then always
		/// returns the first widget.
		/// </summary>
		public WidgetAnnotation Widget
		{
			get
			{
				if (Widgets.Count <= 0)
				{
					var wa = new WidgetAnnotation();
					wa.Border.Style = BorderStyle.Solid;
					Widgets.Add(wa);
				}

				return Widgets[0];
			}
		}

		public bool Value
		{
			// Any stored value that is not a bool reads as false.
			get { return base.Value is bool && (bool)base.Value; }
			set
			{
				// Assigning the current value again does nothing.
				if (Value == value) return;
				base.Value = value;
			}
		}

		public bool DefaultValue
		{
			get { return base.DefaultValue is bool && (bool)base.DefaultValue; }
			set { base.DefaultValue = value; }
		}
		#endregion

		#region internal

		/// <summary>
		/// For example, with an on-state of "Checked", the string "Checked" gives true, "Off" gives
		/// false and "Maybe" gives false. Null, empty and non-string values go to the base parser.
		/// </summary>
		private object ParseValue(object value, bool fromImport)
		{
			if (value is not string s || string.IsNullOrEmpty(s))
				return base.ParseValue(value);

			if (s == "Off") return false;
			if (s == "true") return true;

			// accept on-state names that differ from "Yes"
			if (Widgets.Count >= 1)
			{
				var onState = Widgets[0].GetOnState();
				if (!string.IsNullOrEmpty(onState))
				{
					if (s == onState) return true;

					// for import - compare with the Xfdf-encoded on-state
					if (fromImport && PdfUtil.EncodePdfNameAsXmlValue(onState) == s)
					{
						return true;
					}
				}
			}

			return s == "Yes";
		}

		internal override object GetDefValue()
		{
			return false;
		}

		internal override object ParseValue(object value)
		{
			return ParseValue(value, false);
		}

		internal override bool ConvertImportedValue(IList<string> importedValue, out object value)
		{
			value = null;
			// Only a single imported value is accepted; otherwise value stays null and false is
			// returned.
			if (importedValue.Count != 1) return false;

			value = ParseValue(importedValue[0], true);
			return true;
		}

		internal override void SetValueProp(object value)
		{
			SetValue(value);
		}
		#endregion
	}
}
