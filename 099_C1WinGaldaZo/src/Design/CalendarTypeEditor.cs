/*
 * Supplies a drop-down list at design time for choosing a CalendarType value. The culture of the
 * edited C1TextBox, reached directly or through a FormatInfo, supplies the optional calendars.
 * Each calendar is listed by its class name after a leading "Default" entry. A click in the list
 * closes the drop-down, and the chosen entry is turned back into a CalendarType.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.GaldaZo.Design
{
    /// <summary>
    /// Provides a type editor for the <see cref="C1TextBox.Calendar"/>, that lets you 
    /// select a specific calendar for the C1TextBox control.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType()]
    public class CalendarTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Editor service that EditValue captures on every edit, so that the list box click handler
        /// can close the drop-down.
        /// </summary>
        private IWindowsFormsEditorService _wfes = null;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null))
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        public void OnListBoxClick(object sender, EventArgs e)
        {
            _wfes.CloseDropDown();
        }

        /// <summary>
        /// Resolves the culture from either a C1TextBox or a FormatInfo whose Control is a
        /// C1TextBox; any other instance, or a FormatInfo without a control, raises
        /// ArgumentException.
        /// </summary>
        static public CultureInfo GetCulture(object instance)
        {
            C1TextBox ctrl = null;
            if (instance is C1TextBox)
                ctrl = (C1TextBox)instance;
            if (instance is FormatInfo)
                ctrl = (C1TextBox)((FormatInfo)instance).Control;
            if (ctrl != null)
                return ctrl.CurrentCulture;
            else
                throw new ArgumentException("C1TextBox or FormatInfo type expected.");
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context != null) && (context.Instance != null) && (provider != null))
            {
                _wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (_wfes != null)
                {
                    CultureInfo culture = GetCulture(context.Instance);

                    ListBox ListBox = new ListBox();
                    ListBox.Click += new EventHandler(OnListBoxClick);
                    ListBox.BorderStyle = BorderStyle.None;
                    // Stays -1 when the current value matches no listed calendar, leaving nothing
                    // preselected; i starts at 1 because index 0 is the Default entry.
                    int selectedIdx = -1;

                    Calendar[] alCalendars = culture.OptionalCalendars;
                    int i = 1;
                    ListBox.Items.Add("Default");
                    foreach (Calendar calendar in alCalendars)
                    {
                        // Calendars are keyed by class name, so two calendars of one class appear
                        // once; e.g. Default, GregorianCalendar, HijriCalendar with value
                        // "HijriCalendar" gives selectedIdx 2.
                        if (!ListBox.Items.Contains(calendar.GetType().Name))
                        {
                            ListBox.Items.Add(calendar.GetType().Name);
                            if (calendar.GetType().Name == Convert.ToString(value))
                                selectedIdx = i;
                            i++;
                        }
                    }

                    if (selectedIdx > -1)
                        ListBox.SelectedIndex = selectedIdx;

                    _wfes.DropDownControl(ListBox);
                    // DropDownControl returns after the drop-down closes; with no selection the
                    // original value is kept, index 0 maps to Default, and any other entry is
                    // parsed as the CalendarType member of the same name.
                    if (ListBox.SelectedItem == null)
                    {
                        return value;
                    }
                    if (ListBox.SelectedIndex == 0)
                    {
                        return CalendarType.Default;
                    }
                    else
                    {
                        return Enum.Parse(typeof(CalendarType), (string)ListBox.SelectedItem);
                    }
                }
            }
            return value;
        }
    }
}
