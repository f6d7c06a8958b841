/*
 * One option of a choice field: its display text and an optional export value. When the export
 * value is empty, the text is used for matching.
 */
namespace GrapeCity.Documents.Pdf.AcroForms
{
	internal class ChoiceFieldItem
	{
		#region fields

		public ChoiceFieldItem() { }

		public ChoiceFieldItem(string text)
		{
			_text = text;
		}

		public ChoiceFieldItem(string text, string value)
		{
			_text = text;
			_value = value;
		}
		#endregion

		#region object model

		/// <summary>
		/// Copies both strings into a new item.
		/// </summary>
		public ChoiceFieldItem Clone()
		{
			return new ChoiceFieldItem(_text, _value);
		}

		public string Text { get { return _text; } set { _text = value; } }
		public string Value { get { return _value; } set { _value = value; } }

		#endregion

		#region --------------------------------------- backing fields -----------------------------------------

		string _text;
		string _value;
		#endregion
	}
}
