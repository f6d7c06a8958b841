using System;
using System.Windows.Forms;
using C1.Win.BrateTra;

/// <summary>
/// A simple date time picker for value filter
/// </summary>
internal class DateTimeValueEditor : DateTimePicker, IConditionValueEditor
{
	/// <summary>
	/// State of the date time picker
	/// </summary>
	public bool IsDroppedDown { get; set; }

	/// <summary>
	/// Gets the date from the date editor
	/// </summary>
	/// <returns>the editor's value</returns>
	public object GetValue()
	{
		// The time part is dropped, so condition values compare by calendar date.
		return this.Value.Date;
	}

	/// <summary>
	/// Sets the date in the date editor
	/// </summary>
	/// <param name="value">the value to set</param>
	public void SetValue(object value)
	{
		// Values that are not dates are written to Text, and null writes an empty string.
		if (value != null && value is DateTime)
			this.Value = (DateTime)value;
		else
			this.Text = value == null ? string.Empty : value.ToString();
	}

	protected override void OnCloseUp(EventArgs evt)
	{
		base.OnCloseUp(evt);
		IsDroppedDown = false;

		// FilterEditorForm closes when the user clicks on some date-time, 
		// even when the cal popup is visible. Fix that.
		FilterEditorForm form = this.FindForm() as FilterEditorForm;
		if (form != null)
		{
			// When the calendar closes, the host form may close again on clicks outside.
			form.IsCancelClosing = false;
		}
	}

	protected override void OnDropDown(EventArgs evt)
	{
		base.OnDropDown(evt);
		IsDroppedDown = true;

		// click in the cal editor may close the popup
		// and let FilterEditorForm close itself. Prevent that.
		FilterEditorForm form = this.FindForm() as FilterEditorForm;
		if (form != null)
		{
			// While the calendar is open, the host form's closing is cancelled, so a click in the
			// calendar does not dismiss the filter panel.
			form.IsCancelClosing = true;
		}
	}
}
