using System.ComponentModel;
using C1.Util;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents a value.
	/// </summary>
	/// <remarks>
	/// <para>The following topic describes the <b>RenderValue</b> object.</para>
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderValue : RenderTextBase
	{
		#region References

		object _value;
		string _format;
		string _text;
		FormatSyntax _formatSyntax;
		#endregion

		#region Source methods
		private void UpdateText()
		{
            // Text is rebuilt from format, style culture and value whenever Value or Format is
            // set, replacing any text stored earlier.
            _text = Utils.FormatValueTalleRen(_format, Style.Culture, _value);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets or sets what a later pass needs to know about the value (the report engine's page numbering tags
		/// of a value that shows page numbers).
		/// </summary>
		public SpecialInfo SpecialInfo { get; set; }

		internal void SetValue(object value, string text, string format)
		{
			// Stores the text as given without formatting, so Text may differ from what Format and
			// Value would produce until either is set again.
			_value = value;
			_text = text;
			_format = format;
		}

		#endregion

		#region Source methods
		#region IRenderObject

		/// <summary>
		/// Creates a RenderValue.
		/// </summary>
		/// <returns>Returns a RenderValue.</returns>
		public override object CreateSame()
		{
			return new RenderValue();
		}
		#endregion

		#region override ReportObject, RenderObject
		public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			RenderValue v = source as RenderValue;
			if (v != null)
			{
				// Text is copied as stored rather than recomputed, so the copy shows the same text
				// as the source.
				_format = v._format;
				_value = v._value;
				_text = v._text;
				_formatSyntax = v._formatSyntax;
			}
		}
		#endregion
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets a value to be associated to the specified RenderValue object.
		/// </summary>
		/// <value>An object to be associated to the specified RenderValue object.</value>
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				// Set the value after Format, or the text is formatted twice.
				UpdateText();
			}
		}

		/// <summary>
		/// Gets or sets the method for printing dates or for associating a value to a format of the value.
		/// </summary>
		/// <value>.NET format string</value>
		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Gets the current value as text.
		/// </summary>
		/// <value>Text</value>
		public string Text
		{
			get
			{
				return _text;
			}
            internal set
            {
                _text = value;
            }
		}
		#endregion
	}
}
