/*
 * Picks date and time format strings in an editable combo box, showing each format followed by a
 * sample of the current local time in parentheses. GetFormat strips the sample back off. While
 * NeedValidation is set, a typed format is only accepted if its formatted output parses back as a
 * date.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;

namespace C1.Win.MisaVia.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class FormatStringPicker : ComboBox
	{
        private CultureInfo _ci;
        private bool _needValidation;
        /// <summary>
        /// Guards OnTextChanged against the re-entry caused by its own Text assignment.
        /// </summary>
        private bool _inChange;
        private string _defaultValue = "";

        public FormatStringPicker()
        {
            DropDownStyle = ComboBoxStyle.DropDown;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The nested call from the Text assignment does nothing, so base TextChanged fires
            // only here, once, after a valid format was rewritten. E.g. typed yyyy becomes yyyy
            // (current year) with the caret just after yyyy.
            if (!_inChange && !IsDisposed)
            {
                _inChange = true;
                string tmp = GetFormat(Text);
                if (Validate(tmp))
                {
                    try
                    {
                        Text = String.IsNullOrEmpty(tmp) ? "" : tmp + " (" + DateTime.UtcNow.ToLocalTime().ToString(tmp, _ci) + ")";

                        base.OnTextChanged(e);
                        Select(tmp.Length, 0);
                    }
                    catch (FormatException)
                    {
                    }
                }
                _inChange = false;
            }
        }

        public CultureInfo Culture
        {
            get
            {
                if (_ci == null)
                {
                    _ci = CultureInfo.CurrentUICulture;
                }
                return _ci;
            }
            set { _ci = value; }
        }

        public bool NeedValidation
        {
            get { return _needValidation; }
            set { _needValidation = value; }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public void AddRange(string[] array)
        {
            foreach (string str in array)
            {
                string itemStr = String.IsNullOrEmpty(str) ? "" : str + " (" + DateTime.UtcNow.ToLocalTime().ToString(str, _ci) + ")";
                Items.Add(itemStr);
            }
        }
        /// <summary>
        /// Drops everything from the first '(' and trims, e.g. HH:mm (sample) gives HH:mm; text
        /// without '(' is returned unchanged.
        /// </summary>
        public string GetFormat(string str)
        {
            string tmp = "";
            if (str.Contains("("))
            {
                tmp = str.Substring(0, str.IndexOf("(")).Trim();
            }
            else
            {
                tmp = str;
            }
            return tmp;
        }

        public string GetSelectedFormat()
        {
            if (SelectedItem != null)
            {
                return GetFormat(SelectedItem.ToString());
            }
            return String.Empty;
        }

        /// <summary>
        /// Formats the current UTC time with the format and accepts it only if the result parses
        /// back as a date in the culture. A format the formatter rejects gives false.
        /// </summary>
        public bool Validate(string str)
        {
            if (!_needValidation)
                return true;

            DateTime tmpdate;
            try
            {
                return DateTime.TryParse(DateTime.UtcNow.ToString(str, _ci), _ci, DateTimeStyles.NoCurrentDateDefault, out tmpdate);
            }
            catch (FormatException)
            {
                return false;
            }
        }

	}
}
