/*
 * Edits the year part of a date mask and writes it to the shared Context. Activate saves the
 * current day and month and renders the year. HandleKeyPress collects digits in inputText. Commit,
 * Increment and Decrement parse that text, then clamp the month and day to the new year. IsMarked
 * shows four digits; otherwise the year is shown modulo 100, zero-padded when PadToTwoDigits is
 * set.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

internal class YearSegment: MaskSegment
{
	/// <summary>
	/// Day and month from Activate, restored when the new year has room: from Feb 29 2024, one step
	/// up gives Feb 28 2025, and stepping on to 2028 gives Feb 29 again.
	/// </summary>
	private int savedDay;
	private int savedMonth;
	private string inputText;

	#region ctors
	internal YearSegment(bool isYear, bool isMonthDay)
	{
		this.IsMarked = isYear;
		base.PadToTwoDigits = isMonthDay;
		this.IsSelectable = true;
	}
	#endregion

	#region Private
	private void DisplayValue()
	{
		// For year 2005: marked gives "2005", padded gives "05", and neither gives "5".
		if (this.IsMarked)
			this.inputText = this.Context.Year.ToString("d4", CultureInfo.InvariantCulture);
		else if (base.PadToTwoDigits)
			this.inputText = (this.Context.Year % 100).ToString("d2", CultureInfo.InvariantCulture);
		else
			this.inputText = (this.Context.Year % 100).ToString(CultureInfo.InvariantCulture);
	}

	private void SetInputValue()
	{
		if (this.IsEdited)
		{
			
			int val = int.Parse(this.inputText, CultureInfo.InvariantCulture);
			int inputLen = this.inputText.Length;
			// Text shorter than four characters above 99, such as "123", leaves Year unchanged;
			// shorter values up to 99 go through the calendar's two-digit-year rule.
			if (!this.IsMarked || val < 300)
			{
				if (val < 0 ||
					(val > 99 && inputLen < 4))
					return;
				if (inputLen < 4)
				{
					try
					{
						val = Context.CurrentCalendar.ToFourDigitYear(val);
					}
					catch
					{
						// If the calendar rejects the value, the year falls back to 2000.
						val = 2000;
					}
				}
			}
			// A result of zero, such as "0000", leaves Year unchanged.
			if (val > 0)
				Context.Year = val;
		}
	}

	private void AdjustValues()
	{
		try
		{
			int v = Context.CurrentCalendar.GetMonthsInYear(Context.Year, 0);
			if (Context.Month > v)
				Context.Month = v;
			else if (savedMonth <= v)
				Context.Month = savedMonth;

			v = Context.CurrentCalendar.GetDaysInMonth(Context.Year, Context.Month, 0);
			if (Context.Day > v)
				Context.Day = v;
			else if (savedDay <= v)
				Context.Day = savedDay;
		}
		catch (ArgumentException)
		{
		}
	}
	#endregion //Private

	#region Overrides
	internal override void AppendTo(StringBuilder builder)
	{
		// StartIndex and Length mark the span of the built text that this segment owns.
		base.StartIndex = builder.Length;
		// While the segment is selected, the typed text stays visible and is not re-rendered from
		// Context.
		if (!this.IsSelected)
			DisplayValue();

		builder.Append(this.inputText);
		base.Length = builder.Length - base.StartIndex;
	}

	internal override void Activate()
	{
		base.Activate();
		this.savedDay = Context.Day;
		this.savedMonth = Context.Month;
		DisplayValue();
	}

	internal override void Commit(bool updateParent)
	{
		if (this.IsEdited)
		{
			SetInputValue();
			AdjustValues();
			base.Commit(updateParent);
			// With updateParent false, the typed text stays shown.
			if (updateParent)
				DisplayValue();
		}
	}

	internal override void Increment()
	{
		SetInputValue();
		int y = Context.Year;
		// The year stops at 9999, and IsDirty is set only when the year actually changes.
		if (y < DateTime.MaxValue.Year)
		{
			Context.Year++;
			Context.IsDirty = true;
		}
		AdjustValues();
		base.Commit(true);
		DisplayValue();
	}

	internal override void Decrement()
	{
		SetInputValue();
		int y = Context.Year;
		if (y > DateTime.MinValue.Year)
		{
			Context.Year--;
			Context.IsDirty = true;
		}
		AdjustValues();
		base.Commit(true);
		DisplayValue();
	}

	internal override KeyResult HandleKeyPress(KeyPressEventArgs inputArgs)
	{
		if (inputArgs.KeyChar >= '0' && inputArgs.KeyChar <= '9')
		{
			if (this.IsEdited)
			{
				// Digits are appended until the field holds four digits (or two); one more digit
				// then starts over, so "2024" followed by "1" becomes "1".
				if ((this.IsMarked && this.inputText.Length < 4) ||
					(!this.IsMarked && this.inputText.Length < 2))
					this.inputText += inputArgs.KeyChar.ToString();
				else
				{
					this.inputText = inputArgs.KeyChar.ToString(CultureInfo.InvariantCulture);
				}
			}
			else
				this.inputText = inputArgs.KeyChar.ToString(CultureInfo.InvariantCulture);
			this.IsEdited = true;
			// A full entry returns KeyResult.Finalize; other handled keys return Handled, unhandled keys NotHandled.
			if ((this.IsMarked && this.inputText.Length == 4) ||
				(!this.IsMarked && this.inputText.Length == 2))
				return KeyResult.Finalize;
		}
		else if (inputArgs.KeyChar == (char)Keys.Back && this.IsEdited)
		{
			// Deleting the last digit ends editing and shows the Context year again.
			if (this.inputText.Length > 1)
				this.inputText = this.inputText.Substring(0, this.inputText.Length - 1);
			else
			{
				this.IsEdited = false;
				DisplayValue();
			}
		}
		else
			return KeyResult.NotHandled;
		return KeyResult.Handled;
	}
	#endregion //Overrides
}
