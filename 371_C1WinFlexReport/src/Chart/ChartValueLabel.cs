/*
 * Base label that pairs an axis value with the text shown in its place. Parent is typed as object
 * and is set by the owning collection; the 2D label collection assigns itself there. The generic
 * props table lets derived label types reuse the Value and Text entries.
 */
namespace C1.Win.FlexReport.Chart
{
	using System.ComponentModel;
	using System.Xml.Serialization;
	using C1.Win.BeldaTor.Serialization;
	using C1.Win.Localization;

	[
	C1Description(typeof(AttrStrings), "ChartValueLabel", "Provides properties related to the Value Label for Chart component.")
	]
	public class ChartValueLabel : ChartObject
	{
		internal object Parent
		{
			get;
			set;
		}

		[
		C1Description(typeof(AttrStrings), "ChartValueLabel.Value", "The axis value to be replaced by the ChartValueLabel by specifying a value that can be implicitly converted to double."),
		DefaultValue(c_DefValue),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (_value == value)
					return;
				_value = value;
				OnPropertyChanged(c_Value);
			}
		}

		[
		C1Description(typeof(AttrStrings), "ChartValueLabel.Text", "The displayed text value for the ChartValueLabel."),
		DefaultValue(c_DefText),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// String == compares contents, so assigning equal text from a different instance
				// raises no notification.
				if (_text == value)
					return;
				_text = value;
				OnPropertyChanged(c_Text);
			}
		}

		internal override bool IsDefault
		{
			get
			{
				// A label with Value 0 and empty Text counts as default. A null Text does not,
				// because null differs from the empty default.
				return base.IsDefault && _value == c_DefValue && _text == c_DefText;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			ChartValueLabel obj = source as ChartValueLabel;
			if (obj == null)
				return;
			_value = obj._value;
			_text = obj._text;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private const string c_Value = "Value";
		private const string c_Text = "Text";

		private const double c_DefValue = 0;
		private const string c_DefText = "";

		private double _value;
		/// <summary>
		/// Starts as the empty string, so a fresh label already holds its default Text.
		/// </summary>
		private string _text = c_DefText;

		public ChartValueLabel()
		{
		}

		private static readonly PropsTable<ChartValueLabel> s_PropsTable = new PropsTable<ChartValueLabel>();
		/// <summary>
		/// Generic over the label type, so a derived table's constructor runs this one first and
		/// registers Value and Text before its own entries. Readers write straight to the fields,
		/// bypassing change notification.
		/// </summary>
		internal class PropsTable<T> : C1PropsTable<T>
			where T : ChartValueLabel
		{
			public PropsTable()
			{
				RegisterProp(c_Value,
					delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_Value, o._value, c_DefValue);
					},
					delegate(C1ReaderBase r, T o)
					{
						o._value = r.ReadDouble();
					});
				RegisterProp(c_Text,
					delegate(C1WriterBase w, T o)
					{
						w.WriteString(c_Text, o._text, c_DefText);
					},
					delegate(C1ReaderBase r, T o)
					{
						o._text = r.ReadString();
					});
			}
		}
	}
}
