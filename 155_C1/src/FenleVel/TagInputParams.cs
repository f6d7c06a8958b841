// In no part: how 519's tags input form (TagsInputForm) asks for a tag's value: the tag's input parameters
// (Tag.GetTagInputParams) make the input control, show the tag's value in it, check the entered value and give it
// back to the tag: a text box for text, a number box (with its range) for numbers, a date box (with its range) for
// dates, a check box for yes/no; a tag of another type has none and is not asked for. Written from the form.
using System;
using System.Globalization;
using System.Windows.Forms;
using C1.FenleVel.Localization;

namespace C1.FenleVel
{
    /// <summary>How a tag's value is asked for in the tags input form.</summary>
    public abstract class TagInputParams
    {
        /// <summary>The input control, at most <paramref name="maxWidth"/> wide.</summary>
        public abstract Control CreateControl(Tag tag, int maxWidth);

        /// <summary>Shows the tag's value in the control.</summary>
        public abstract void TagValueToControl(Control control, Tag tag);

        /// <summary>Gives the control's value to the tag.</summary>
        public abstract void ControlValueToTag(Control control, Tag tag);

        /// <summary>Whether the control's value is one the tag takes; else false with the reason in
        /// <paramref name="message"/>.</summary>
        public virtual bool CheckValue(Control control, Tag tag, ref string message)
        {
            return true;
        }

        /// <summary>Whether the form shows the tag's label beside the control (a check box shows it itself).</summary>
        public virtual bool IsShowLabel()
        {
            return true;
        }

        /// <summary>The input parameters for a value of <paramref name="type"/>; null for a type the form does
        /// not ask for.</summary>
        internal static TagInputParams ForType(Type type)
        {
            if (type == null || type == typeof(string))
                return new TagStringInputParams();
            if (type == typeof(bool))
                return new TagBoolInputParams();
            if (type == typeof(DateTime))
                return new TagDateTimeInputParams();
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return new TagNumericInputParams(type, 0);
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return new TagNumericInputParams(type, 2);
            }
            return null;
        }
    }

    /// <summary>A text, with an upper bound to its length (0: none).</summary>
    public class TagStringInputParams : TagInputParams
    {
        public int MaxLength { get; set; }

        public override Control CreateControl(Tag tag, int maxWidth)
        {
            TextBox box = new TextBox();
            box.Width = maxWidth;
            if (MaxLength > 0)
                box.MaxLength = MaxLength;
            return box;
        }

        public override void TagValueToControl(Control control, Tag tag)
        {
            control.Text = tag.Value == null ? string.Empty : Convert.ToString(tag.Value, CultureInfo.CurrentCulture);
        }

        public override void ControlValueToTag(Control control, Tag tag)
        {
            tag.Value = control.Text;
        }
    }

    /// <summary>A number of the tag's type, within a range.</summary>
    public class TagNumericInputParams : TagInputParams
    {
        private readonly Type _type;

        public TagNumericInputParams()
            : this(typeof(double), 2)
        {
        }

        public TagNumericInputParams(Type type, int decimalPlaces)
        {
            _type = type ?? typeof(double);
            DecimalPlaces = decimalPlaces;
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
            Increment = 1;
        }

        public decimal Minimum { get; set; }

        public decimal Maximum { get; set; }

        public decimal Increment { get; set; }

        public int DecimalPlaces { get; set; }

        public override Control CreateControl(Tag tag, int maxWidth)
        {
            NumericUpDown box = new NumericUpDown();
            box.Width = Math.Min(maxWidth, 160);
            box.Minimum = Minimum;
            box.Maximum = Maximum;
            box.Increment = Increment;
            box.DecimalPlaces = DecimalPlaces;
            return box;
        }

        public override void TagValueToControl(Control control, Tag tag)
        {
            decimal value = 0;
            if (tag.Value != null)
                value = Convert.ToDecimal(tag.Value, CultureInfo.CurrentCulture);
            ((NumericUpDown)control).Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }

        public override bool CheckValue(Control control, Tag tag, ref string message)
        {
            decimal value;
            if (!decimal.TryParse(control.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
                value = ((NumericUpDown)control).Value;
            if (value < Minimum || value > Maximum)
            {
                message = string.Format(Strings.TagInputParams.InvalidValueRange, tag.LabelText, Minimum, Maximum);
                return false;
            }
            return true;
        }

        public override void ControlValueToTag(Control control, Tag tag)
        {
            tag.Value = Convert.ChangeType(((NumericUpDown)control).Value, _type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A date (and time, where the format shows it), within a range.</summary>
    public class TagDateTimeInputParams : TagInputParams
    {
        public TagDateTimeInputParams()
        {
            Minimum = DateTimePicker.MinimumDateTime;
            Maximum = DateTimePicker.MaximumDateTime;
            Format = DateTimePickerFormat.Short;
        }

        public DateTime Minimum { get; set; }

        public DateTime Maximum { get; set; }

        public DateTimePickerFormat Format { get; set; }

        public override Control CreateControl(Tag tag, int maxWidth)
        {
            DateTimePicker box = new DateTimePicker();
            box.Width = Math.Min(maxWidth, 200);
            box.Format = Format;
            box.MinDate = Minimum;
            box.MaxDate = Maximum;
            return box;
        }

        public override void TagValueToControl(Control control, Tag tag)
        {
            DateTime value = tag.Value is DateTime ? (DateTime)tag.Value : DateTime.Today;
            ((DateTimePicker)control).Value = value < Minimum ? Minimum : (value > Maximum ? Maximum : value);
        }

        public override bool CheckValue(Control control, Tag tag, ref string message)
        {
            DateTime value = ((DateTimePicker)control).Value;
            if (value < Minimum || value > Maximum)
            {
                message = string.Format(Strings.TagInputParams.InvalidValueRange, tag.LabelText, Minimum, Maximum);
                return false;
            }
            return true;
        }

        public override void ControlValueToTag(Control control, Tag tag)
        {
            tag.Value = ((DateTimePicker)control).Value;
        }
    }

    /// <summary>Yes or no, as a check box labelled with the tag.</summary>
    public class TagBoolInputParams : TagInputParams
    {
        public override Control CreateControl(Tag tag, int maxWidth)
        {
            CheckBox box = new CheckBox();
            box.Width = maxWidth;
            box.Text = tag.LabelText;
            return box;
        }

        public override void TagValueToControl(Control control, Tag tag)
        {
            ((CheckBox)control).Checked = tag.Value is bool && (bool)tag.Value;
        }

        public override void ControlValueToTag(Control control, Tag tag)
        {
            tag.Value = ((CheckBox)control).Checked;
        }

        public override bool IsShowLabel()
        {
            return false;
        }
    }

    internal static class TagInputParamsNames
    {
        /// <summary>How the tags input form asks for the tag's value (by its type; null: it does not).</summary>
        public static TagInputParams GetTagInputParams(this Tag tag)
        {
            return TagInputParams.ForType(tag.Type);
        }
    }
}
