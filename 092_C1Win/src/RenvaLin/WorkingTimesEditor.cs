/*
 * Edits up to five daily working-time intervals, each a row with a check box and from/to hour and
 * minute text boxes, each box paired with an inverted vertical scroll bar. LoadWorkingTimes copies
 * a WorkingTimes object into the bars, and their ValueChanged handlers write two-digit text.
 * Typing, the mouse wheel and the arrow keys feed back into the bars, and three flags stop the
 * text and bar handlers from re-triggering each other. ValidateIntervals checks each checked row
 * for order and for overlap with earlier rows, and SaveWorkingTimes writes the rows back. Edits
 * set IsModified, which notifies handlers added through AddModifiedHandler when it turns true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class WorkingTimesEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Number of interval rows; it sizes every control array, and each row's index 0..4 is
		/// stored in the Tag of that row's controls.
		/// </summary>
		private const int IntervalCount = 5;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labTo;
		private System.Windows.Forms.Label labFrom;
		private System.Windows.Forms.CheckBox chk5;
		private System.Windows.Forms.TextBox txtToMinute5;
		private System.Windows.Forms.TextBox txtToHour5;
		private System.Windows.Forms.VScrollBar sbToMinute5;
		private System.Windows.Forms.VScrollBar sbToHour5;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.TextBox txtFromMinute5;
		private System.Windows.Forms.TextBox txtFromHour5;
		private System.Windows.Forms.VScrollBar sbFromMinute5;
		private System.Windows.Forms.VScrollBar sbFromHour5;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.CheckBox chk4;
		private System.Windows.Forms.TextBox txtToMinute4;
		private System.Windows.Forms.TextBox txtToHour4;
		private System.Windows.Forms.VScrollBar sbToMinute4;
		private System.Windows.Forms.VScrollBar sbToHour4;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.TextBox txtFromMinute4;
		private System.Windows.Forms.TextBox txtFromHour4;
		private System.Windows.Forms.VScrollBar sbFromMinute4;
		private System.Windows.Forms.VScrollBar sbFromHour4;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.CheckBox chk3;
		private System.Windows.Forms.TextBox txtToMinute3;
		private System.Windows.Forms.TextBox txtToHour3;
		private System.Windows.Forms.VScrollBar sbToMinute3;
		private System.Windows.Forms.VScrollBar sbToHour3;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.TextBox txtFromMinute3;
		private System.Windows.Forms.TextBox txtFromHour3;
		private System.Windows.Forms.VScrollBar sbFromMinute3;
		private System.Windows.Forms.VScrollBar sbFromHour3;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.CheckBox chk2;
		private System.Windows.Forms.TextBox txtToMinute2;
		private System.Windows.Forms.TextBox txtToHour2;
		private System.Windows.Forms.VScrollBar sbToMinute2;
		private System.Windows.Forms.VScrollBar sbToHour2;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.TextBox txtFromMinute2;
		private System.Windows.Forms.TextBox txtFromHour2;
		private System.Windows.Forms.VScrollBar sbFromMinute2;
		private System.Windows.Forms.VScrollBar sbFromHour2;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.CheckBox chk1;
		private System.Windows.Forms.TextBox txtToMinute1;
		private System.Windows.Forms.TextBox txtToHour1;
		private System.Windows.Forms.VScrollBar sbToMinute1;
		private System.Windows.Forms.VScrollBar sbToHour1;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.TextBox txtFromMinute1;
		private System.Windows.Forms.TextBox txtFromHour1;
		private System.Windows.Forms.VScrollBar sbFromMinute1;
		private System.Windows.Forms.VScrollBar sbFromHour1;
		private System.Windows.Forms.Label label41;
		/// <summary>
		/// Per-row lookups filled in InitializeControlArrays; handlers index them with the sender's
		/// Tag to reach a row's sibling controls.
		/// </summary>
		private System.Windows.Forms.CheckBox[] _checkBoxes = new CheckBox[ IntervalCount ];
		private System.Windows.Forms.VScrollBar[] _fromHourBars = new VScrollBar[ IntervalCount ];
		private System.Windows.Forms.VScrollBar[] _fromMinuteBars = new VScrollBar[ IntervalCount ];
		private System.Windows.Forms.VScrollBar[] _toHourBars = new VScrollBar[ IntervalCount ];
		private System.Windows.Forms.VScrollBar[] _toMinuteBars = new VScrollBar[ IntervalCount ];
		private System.Windows.Forms.TextBox[] _fromHourBoxes = new TextBox[ IntervalCount ];
		private System.Windows.Forms.TextBox[] _fromMinuteBoxes = new TextBox[ IntervalCount ];
		private System.Windows.Forms.TextBox[] _toHourBoxes = new TextBox[ IntervalCount ];
		private System.Windows.Forms.TextBox[] _toMinuteBoxes = new TextBox[ IntervalCount ];
		/// <summary>
		/// Single cell borders frame the absolutely placed controls: an 18-pixel header row, five
		/// equal rows, a 28-pixel check column and two equal from/to columns.
		/// </summary>
		internal System.Windows.Forms.TableLayoutPanel gridPanel;

		/// <summary>
		/// Set while a TextChanged handler moves a bar, so the bar's ValueChanged handler does not
		/// rewrite the box being typed in (for example turning "7" into "07").
		/// </summary>
		private bool _synchronizeFlag;
		/// <summary>
		/// Set while a ValueChanged handler writes a box, so the box's TextChanged handler does not
		/// push the value back into the bar.
		/// </summary>
		private bool _noTextChange;
		/// <summary>
		/// Set during LoadWorkingTimes so the change handlers that loading fires cannot set
		/// IsModified.
		/// </summary>
		private bool _noValueChange;
		
		/// <summary>
		/// The control arrays and Tags must be filled before any handler runs, because every
		/// handler finds its row by casting the sender's Tag to int.
		/// </summary>
		public WorkingTimesEditor()
		{
			InitializeComponent();
			InitializeControlArrays();
			InitializeStrings();
			InitializeEventHandlers();
		}

		/// <summary>
		/// Localized header captions replace the designer's literal "To" and "From".
		/// </summary>
		private void InitializeStrings()
		{
			labTo.Text = Strings.Common.To;
			labFrom.Text = Strings.Common.From;
		}

		#region ' Events '

		/// <summary>
		/// Listeners added by AddModifiedHandler; invoked only from the IsModified setter.
		/// </summary>
		private EventHandler _valueChanged;

		public void AddModifiedHandler( EventHandler handler )
		{
			_valueChanged += handler;
		}

		public void RemoveModifiedHandler( EventHandler handler )
		{
			_valueChanged -= handler;
		}

		/// <summary>
		/// Edit handlers set this to true. The event fires only on a false-to-true change, so a run
		/// of edits raises it once until the flag is cleared; setting false never raises it, and
		/// while _noValueChange is on every assignment is ignored.
		/// </summary>
		internal bool IsModified
		{
			get { return _valueChangedFlag; }
			set
			{
				if ( _noValueChange || _valueChangedFlag == value )
				{
					return;
				}
				_valueChangedFlag = value;

				if ( value && _valueChanged != null )
				{
					_valueChanged( this, EventArgs.Empty );
				}
			}
		}
		private bool _valueChangedFlag;

		#endregion

		#region ' Checking / Filling '

		/// <summary>
		/// Unlike LoadWorkingTimes, this does not suppress IsModified, so the change handlers it
		/// triggers can mark the editor modified.
		/// </summary>
		internal void ResetIntervals()
		{
			ResetInterval( 0 );
			ResetInterval( 1 );
			ResetInterval( 2 );
			ResetInterval( 3 );
			ResetInterval( 4 );
		}

		/// <summary>
		/// Unchecks the row and parks each bar at the value for 00: hour bar 24 (24 - 0) and minute
		/// bar 60 (60 - 0).
		/// </summary>
		private void ResetInterval( int index )
		{
			_checkBoxes[ index ].Checked = false;
			_fromHourBars[ index ].Value = 24;
			_fromMinuteBars[ index ].Value = 60;
			_toHourBars[ index ].Value = 24;
			_toMinuteBars[ index ].Value = 60;
		}

		/// <summary>
		/// IsModified is cleared before _noValueChange is set, since the setter ignores every
		/// assignment while that flag is on.
		/// </summary>
		internal void LoadWorkingTimes( WorkingTimes workingTimes )
		{
			IsModified = false;
			_noValueChange = true;

			SetInterval( workingTimes.Interval_1, 0 );
			SetInterval( workingTimes.Interval_2, 1 );
			SetInterval( workingTimes.Interval_3, 2 );
			SetInterval( workingTimes.Interval_4, 3 );
			SetInterval( workingTimes.Interval_5, 4 );

			_noValueChange = false;
		}

		/// <summary>
		/// Bars hold the time inverted, as 24 - hour and 60 - minute, so 09:30 gives hour bar 15
		/// and minute bar 30. A new bar value fires its ValueChanged handler, which fills the text
		/// box, and checking the box enables the row.
		/// </summary>
		private void SetInterval( TimeInterval interval, int index )
		{
			if ( interval.Empty )
			{
				ResetInterval( index );
				return;
			}

			_checkBoxes[ index ].Checked = true;
			_fromHourBars[ index ].Value = 24 - interval.From.Hour;
			_fromMinuteBars[ index ].Value = 60 - interval.From.Minute;
			_toHourBars[ index ].Value = 24 - interval.To.Hour;
			_toMinuteBars[ index ].Value = 60 - interval.To.Minute;
		}

		/// <summary>
		/// Each checked row becomes minutes since midnight: (25 - (24 - h)) * 60 - (60 - m) = h *
		/// 60 + m, so 09:30 gives (25 - 15) * 60 - 30 = 570. On the first bad row the method
		/// focuses its from-hour box, shows a message titled with caption and returns false.
		/// </summary>
		internal bool ValidateIntervals( string caption )
		{
			int[] fromTime = new int[ 5 ], toTime = new int[ 5 ];

			for ( int i = 0; i < 5; i++ )
			{
				if ( _checkBoxes[ i ].Checked )
				{
					fromTime[ i ] = ( 25 - _fromHourBars[ i ].Value ) * 60 - _fromMinuteBars[ i ].Value;
					toTime[ i ] = ( 25 - _toHourBars[ i ].Value ) * 60 - _toMinuteBars[ i ].Value;
					// An end of 0 minutes is shown as 24:00 and means the end of the day.
					if ( toTime[ i ] == 0 )
						toTime[ i ] = 24 * 60;

					// A start equal to the end passes; only a start after the end is rejected.
					if ( fromTime[ i ] > toTime[ i ] )
					{
						_fromHourBoxes[ i ].Focus();
						MessageBox.Show( Strings.WorkTime.IncorrectIntervalError, caption, 
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
						return false;
					}

					// Each row is compared only with earlier rows, so each pair is checked once.
					// Unchecked rows keep 0 in both arrays, and since fromTime[i] is never
					// negative they never count as overlapping. The strict comparisons let
					// intervals touch: 09:00–12:00 then 12:00–15:00 gives 720 < 720, false.
					for ( int j = 0; j < i; j++ )
					{
						// to/from values are also intervals
						if ( fromTime[ i ] < toTime[ j ] && toTime[ i ] > fromTime[ j ] )
						{
							_fromHourBoxes[ i ].Focus();
							MessageBox.Show( Strings.WorkTime.OverlappedIntervalsError, caption, 
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// index is a row number 0..4.
		/// </summary>
		internal void FocusInterval( int index )
		{
			_fromHourBoxes[ index ].Focus();
		}

		/// <summary>
		/// Writes each row into the interval objects already held by workingTimes; it performs no
		/// validation itself.
		/// </summary>
		internal void SaveWorkingTimes( WorkingTimes workingTimes )
		{
			GetInterval( workingTimes.Interval_1, 0 );
			GetInterval( workingTimes.Interval_2, 1 );
			GetInterval( workingTimes.Interval_3, 2 );
			GetInterval( workingTimes.Interval_4, 3 );
			GetInterval( workingTimes.Interval_5, 4 );
		}

		/// <summary>
		/// A checked row stores minutes since midnight by the same formula as ValidateIntervals,
		/// without the 0-to-24*60 step, so an end shown as 24:00 is written as 0. An unchecked row
		/// is marked Empty, with both ends set to GanttHelpers.ZeroDate.
		/// </summary>
		private void GetInterval( TimeInterval interval, int index )
		{
			if ( _checkBoxes[ index ].Checked )
			{
				interval.FromInMinutes = ( 25 - _fromHourBars[ index ].Value ) * 60 - _fromMinuteBars[ index ].Value;
				interval.ToInMinutes = ( 25 - _toHourBars[ index ].Value ) * 60 - _toMinuteBars[ index ].Value;
				interval.Empty = false;
				return;
			}

			interval.Empty = true;
			interval.From = GanttHelpers.ZeroDate;
			interval.To = GanttHelpers.ZeroDate;
		}

		#endregion

		#region ' From/to events '

		/// <summary>
		/// Wheel handlers are attached to the text boxes, and the box's Tag picks the row's bar. A
		/// wheel turn toward the user (negative Delta) raises the bar value, which lowers the shown
		/// hour by one. The ValueChanged wrap returns the bar to 1..24 after each step.
		/// </summary>
		private void _fromBar_MouseWheel( object sender, MouseEventArgs e )
		{
			VScrollBar scrollBar = _fromHourBars[ ( int )( ( Control )sender ).Tag ];

			if ( e.Delta < 0 )
				scrollBar.Value += scrollBar.LargeChange;
			else
				scrollBar.Value -= scrollBar.LargeChange;
		}

		/// <summary>
		/// Same as _fromBar_MouseWheel for the row's from-minute bar.
		/// </summary>
		private void _fromMinuteBar_MouseWheel( object sender, MouseEventArgs e )
		{
			VScrollBar scrollBar = _fromMinuteBars[ ( int )( ( Control )sender ).Tag ];

			if ( e.Delta < 0 )
				scrollBar.Value += scrollBar.LargeChange;
			else
				scrollBar.Value -= scrollBar.LargeChange;
		}
		
		/// <summary>
		/// Same as _fromBar_MouseWheel for the row's end-hour bar.
		/// </summary>
		private void _toBar_MouseWheel( object sender, MouseEventArgs e )
		{
			VScrollBar scrollBar =  _toHourBars[ ( int )( ( Control )sender ).Tag ];

			if ( e.Delta < 0 )
				scrollBar.Value += scrollBar.LargeChange;
			else
				scrollBar.Value -= scrollBar.LargeChange;
		}

		/// <summary>
		/// Same as _fromBar_MouseWheel for the row's end-minute bar.
		/// </summary>
		private void _toMinuteBar_MouseWheel( object sender, MouseEventArgs e )
		{
			VScrollBar scrollBar = _toMinuteBars[ ( int )( ( Control )sender ).Tag ];

			if ( e.Delta < 0 )
				scrollBar.Value += scrollBar.LargeChange;
			else
				scrollBar.Value -= scrollBar.LargeChange;
		}

		/// <summary>
		/// Bar values 0 and 25 are wrap sentinels: 0 (one step past hour 23) becomes 24, hour 00,
		/// and 25 (one step below hour 00) becomes 1, hour 23. That assignment re-enters this
		/// handler with the new value, which then updates the box. Otherwise the hour is 24 -
		/// value, written with _noTextChange set.
		/// </summary>
		private void _fromBar_ValueChanged( object sender, EventArgs e )
		{
			if ( _synchronizeFlag )
			{
				return;
			}

			VScrollBar bar = ( VScrollBar )sender;
			int val = bar.Value;

			if ( val == bar.Minimum )
				bar.Value = bar.Maximum - 1;
			else if ( val == bar.Maximum )
				bar.Value = bar.Minimum + 1;
			else
			{
				val = 24 - val;
				int index = ( int )bar.Tag;
				_noTextChange = true;
				_fromHourBoxes[ index ].Text = val.ToString( "00" );
				_noTextChange = false;
				IsModified = true;
			}
		}

		/// <summary>
		/// Same wrapping for minutes: value 0 becomes 60 (minute 00) and 61 becomes 1 (minute 59);
		/// the minute shown is 60 - value.
		/// </summary>
		private void _fromMinuteBar_ValueChanged( object sender, EventArgs e )
		{
			if ( _synchronizeFlag )
			{
				return;
			}

			VScrollBar bar = ( VScrollBar )sender;
			int val = bar.Value;

			if ( val == bar.Minimum )
				bar.Value = bar.Maximum - 1;
			else if ( val == bar.Maximum )
				bar.Value = bar.Minimum + 1;
			else
			{
				val = 60 - val;
				int index = ( int )bar.Tag;
				_noTextChange = true;
				_fromMinuteBoxes[ index ].Text = val.ToString( "00" );
				_noTextChange = false;
				IsModified = true;
			}
		}

		private void _toBar_ValueChanged( object sender, EventArgs e )
		{
			if ( _synchronizeFlag )
			{
				return;
			}

			VScrollBar bar = ( VScrollBar )sender;
			int val = bar.Value;

			if ( val == bar.Minimum )
				bar.Value = bar.Maximum - 1;
			else if ( val == bar.Maximum )
				bar.Value = bar.Minimum + 1;
			else
			{
				val = 24 - val;

				int index = ( int )bar.Tag;
				// Minute bar 60 means minute 00. When the hour is also 0, Maximum - 1 = 24 is
				// shown instead, so the end reads 24:00 rather than 00:00.
				int minuteVal = _toMinuteBars[ index ].Value;

				// allowed interval "00:00 ~ 00:00" is not correct
				if ( val == 0 && minuteVal == 60 )
				{
					val = bar.Maximum - 1;
				}

				_noTextChange = true;
				_toHourBoxes[ index ].Text = val.ToString( "00" );
				_noTextChange = false;
				IsModified = true;
			}
		}

		private void _toMinuteBar_ValueChanged( object sender, EventArgs e )
		{
			if ( _synchronizeFlag )
			{
				return;
			}

			VScrollBar bar = ( VScrollBar )sender;
			int val = bar.Value;

			if ( val == bar.Minimum )
				bar.Value = bar.Maximum - 1;
			else if ( val == bar.Maximum )
				bar.Value = bar.Minimum + 1;
			else
			{
				val = 60 - val;

				int index = ( int )bar.Tag;
				// Hour bar 24 means end hour 0. In that case the hour box is rewritten along with
				// the minute: "24" when the minute becomes 00, "00" otherwise. So 24:00 and 00:15
				// can be shown, but 24:15 cannot.
				int hourVal = _toHourBars[ index ].Value;

				_noTextChange = true;
				if ( hourVal == 24 )
				{
					// '24:00' is a special case
					_toHourBoxes[ index ].Text = val == 0 ? "24" : "00";
				}

				_toMinuteBoxes[ index ].Text = val.ToString( "00" );
				_noTextChange = false;
				IsModified = true;
			}
		}


		#endregion

		#region ' Keyboard events '

		private void _fromHourBox_KeyDown( object sender, KeyEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			SetBarValueWithKeyboard( box, _fromHourBars[ ( int )box.Tag ], e );
		}

		private void _fromMinuteBox_KeyDown( object sender, KeyEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			SetBarValueWithKeyboard( box, _fromMinuteBars[ ( int )box.Tag ], e );
		}

		private void _toHourBox_KeyDown( object sender, KeyEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			SetBarValueWithKeyboard( box, _toHourBars[ ( int )box.Tag ], e );
		}

		private void _toMinuteBox_KeyDown( object sender, KeyEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			SetBarValueWithKeyboard( box, _toMinuteBars[ ( int )box.Tag ], e );
		}

		/// <summary>
		/// Up lowers the bar value and so raises the shown time; Down does the reverse. The bar's
		/// ValueChanged handler then rewrites the box. SelectAll lets the next typed digits replace
		/// the text, Handled stops the box from also acting on the key, and other keys pass through
		/// untouched.
		/// </summary>
		private void SetBarValueWithKeyboard( TextBox box, VScrollBar bar, KeyEventArgs e )
		{
			if ( e.KeyData == Keys.Up )
				bar.Value -= bar.LargeChange;
			else if ( e.KeyData == Keys.Down )
				bar.Value += bar.LargeChange;
			else
				return;

			box.SelectAll();
			e.Handled = true;
		}

		#endregion

		#region ' Enter events '

		/// <summary>
		/// Selecting on entry makes typing replace both digits instead of appending.
		/// </summary>
		private void _box_Enter( object sender, EventArgs e )
		{
			( ( TextBox )sender ).SelectAll();
		}

		#endregion

		#region ' TextChange events '

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so text is accepted when empty or when it parses to
		/// 0..23. Empty text leaves val at 0, so clearing the box moves the bar to 24 (hour 00)
		/// without changing the text. Out-of-range or non-numeric text is ignored, and the bar
		/// keeps its last value.
		/// </summary>
		private void _fromHourBox_TextChanged( object sender, EventArgs e )
		{
			if ( _noTextChange )
				return;

			TextBox box = ( TextBox )sender;
			int val = 0;
			string text = box.Text;

			if ( text.Length == 0 || int.TryParse( text, out val ) && val >= 0 && val < 24 )
			{
				int index = ( int )box.Tag;

				_synchronizeFlag = true;
				_fromHourBars[ index ].Value = 24 - val;
				_synchronizeFlag = false;
				IsModified = true;
			}
		}

		/// <summary>
		/// Same as the from-hour box for minutes 0..59, with bar = 60 - minute.
		/// </summary>
		private void _fromMinuteBox_TextChanged( object sender, EventArgs e )
		{
			if ( _noTextChange )
				return;

			TextBox box = ( TextBox )sender;
			int val = 0;
			string text = box.Text;

			if ( text.Length == 0 || int.TryParse( text, out val ) && val >= 0 && val < 60 )
			{
				int index = ( int )box.Tag;

				_synchronizeFlag = true;
				_fromMinuteBars[ index ].Value = 60 - val;
				_synchronizeFlag = false;
				IsModified = true;
			}
		}

		/// <summary>
		/// An end hour of 24 is accepted and mapped to hour 0 (bar 24), the same bar value that
		/// _toBar_ValueChanged shows as 24 when the minute is 00.
		/// </summary>
		private void _toHourBox_TextChanged( object sender, EventArgs e )
		{
			if ( _noTextChange )
				return;

			TextBox box = ( TextBox )sender;
			int hour = 0;
			string text = box.Text;

			if ( text.Length == 0 || int.TryParse( text, out hour ) && hour >= 0 && hour <= 24 )
			{
				if ( hour == 24 )
				{
					hour = 0;
				}

				int index = ( int )box.Tag;

				_synchronizeFlag = true;
				_toHourBars[ index ].Value = 24 - hour;
				_synchronizeFlag = false;
				IsModified = true;
			}
		}

		/// <summary>
		/// Same as the from-minute box for the row's end minute.
		/// </summary>
		private void _toMinuteBox_TextChanged( object sender, EventArgs e )
		{
			if ( _noTextChange )
				return;

			TextBox box = ( TextBox )sender;
			int val = 0;
			string text = box.Text;

			if ( text.Length == 0 || int.TryParse( text, out val ) && val >= 0 && val < 60 )
			{
				int index = ( int )box.Tag;

				_synchronizeFlag = true;
				_toMinuteBars[ index ].Value = 60 - val;
				_synchronizeFlag = false;
				IsModified = true;
			}
		}

		#endregion

		#region ' Enabled/Disabled '

		/// <summary>
		/// Enables or disables the row's four boxes and four bars to match the check box; the
		/// designer starts them disabled, matching unchecked rows.
		/// </summary>
		private void _check_CheckedChanged( object sender, EventArgs e )
		{
			CheckBox check = ( CheckBox )sender;
			int index = ( int )check.Tag;
			bool b = check.Checked;

			_fromMinuteBoxes[ index ].Enabled = b;
			_fromHourBars[ index ].Enabled = b;
			_fromHourBoxes[ index ].Enabled = b;
			_fromMinuteBars[ index ].Enabled = b;

			_toMinuteBoxes[ index ].Enabled = b;
			_toHourBars[ index ].Enabled = b;
			_toHourBoxes[ index ].Enabled = b;
			_toMinuteBars[ index ].Enabled = b;

			IsModified = true;
		}

		#endregion
		#region ' private '
		//the index is for tag use
		private void InitializeControlArrays()
		{
			// For each control of a row, its array slot and its Tag must agree, because handlers
			// read Tag to index these arrays.
			_checkBoxes[ 0 ] = chk1;
			_checkBoxes[ 1 ] = chk2;
			_checkBoxes[ 2 ] = chk3;
			_checkBoxes[ 3 ] = chk4;
			_checkBoxes[ 4 ] = chk5;

			_fromHourBars[ 0 ] = sbFromHour1;
			_fromHourBars[ 1 ] = sbFromHour2;
			_fromHourBars[ 2 ] = sbFromHour3;
			_fromHourBars[ 3 ] = sbFromHour4;
			_fromHourBars[ 4 ] = sbFromHour5;

			_fromMinuteBars[ 0 ] = sbFromMinute1;
			_fromMinuteBars[ 1 ] = sbFromMinute2;
			_fromMinuteBars[ 2 ] = sbFromMinute3;
			_fromMinuteBars[ 3 ] = sbFromMinute4;
			_fromMinuteBars[ 4 ] = sbFromMinute5;

			_toHourBars[ 0 ] = sbToHour1;
			_toHourBars[ 1 ] = sbToHour2;
			_toHourBars[ 2 ] = sbToHour3;
			_toHourBars[ 3 ] = sbToHour4;
			_toHourBars[ 4 ] = sbToHour5;

			_toMinuteBars[ 0 ] = sbToMinute1;
			_toMinuteBars[ 1 ] = sbToMinute2;
			_toMinuteBars[ 2 ] = sbToMinute3;
			_toMinuteBars[ 3 ] = sbToMinute4;
			_toMinuteBars[ 4 ] = sbToMinute5;

			_fromHourBoxes[ 0 ] = txtFromHour1;
			_fromHourBoxes[ 1 ] = txtFromHour2;
			_fromHourBoxes[ 2 ] = txtFromHour3;
			_fromHourBoxes[ 3 ] = txtFromHour4;
			_fromHourBoxes[ 4 ] = txtFromHour5;

			_fromMinuteBoxes[ 0 ] = txtFromMinute1;
			_fromMinuteBoxes[ 1 ] = txtFromMinute2;
			_fromMinuteBoxes[ 2 ] = txtFromMinute3;
			_fromMinuteBoxes[ 3 ] = txtFromMinute4;
			_fromMinuteBoxes[ 4 ] = txtFromMinute5;

			_toHourBoxes[ 0 ] = txtToHour1;
			_toHourBoxes[ 1 ] = txtToHour2;
			_toHourBoxes[ 2 ] = txtToHour3;
			_toHourBoxes[ 3 ] = txtToHour4;
			_toHourBoxes[ 4 ] = txtToHour5;

			_toMinuteBoxes[ 0 ] = txtToMinute1;
			_toMinuteBoxes[ 1 ] = txtToMinute2;
			_toMinuteBoxes[ 2 ] = txtToMinute3;
			_toMinuteBoxes[ 3 ] = txtToMinute4;
			_toMinuteBoxes[ 4 ] = txtToMinute5;

			chk1.Tag = 0;
			chk2.Tag = 1;
			chk3.Tag = 2;
			chk4.Tag = 3;
			chk5.Tag = 4;

			sbFromHour1.Tag = 0;
			sbFromHour2.Tag = 1;
			sbFromHour3.Tag = 2;
			sbFromHour4.Tag = 3;
			sbFromHour5.Tag = 4;
			sbFromMinute1.Tag = 0;
			sbFromMinute2.Tag = 1;
			sbFromMinute3.Tag = 2;
			sbFromMinute4.Tag = 3;
			sbFromMinute5.Tag = 4;
			sbToHour1.Tag = 0;
			sbToHour2.Tag = 1;
			sbToHour3.Tag = 2;
			sbToHour4.Tag = 3;
			sbToHour5.Tag = 4;
			sbToMinute1.Tag = 0;
			sbToMinute2.Tag = 1;
			sbToMinute3.Tag = 2;
			sbToMinute4.Tag = 3;
			sbToMinute5.Tag = 4;

			txtFromHour1.Tag = 0;
			txtFromHour2.Tag = 1;
			txtFromHour3.Tag = 2;
			txtFromHour4.Tag = 3;
			txtFromHour5.Tag = 4;
			txtFromMinute1.Tag = 0;
			txtFromMinute2.Tag = 1;
			txtFromMinute3.Tag = 2;
			txtFromMinute4.Tag = 3;
			txtFromMinute5.Tag = 4;
			txtToHour1.Tag = 0;
			txtToHour2.Tag = 1;
			txtToHour3.Tag = 2;
			txtToHour4.Tag = 3;
			txtToHour5.Tag = 4;
			txtToMinute1.Tag = 0;
			txtToMinute2.Tag = 1;
			txtToMinute3.Tag = 2;
			txtToMinute4.Tag = 3;
			txtToMinute5.Tag = 4;
		}

		/// <summary>
		/// Only the text boxes get wheel handlers; each forwards to its row's bar through the Tag
		/// set in InitializeControlArrays.
		/// </summary>
		private void InitializeEventHandlers()
		{
			txtFromMinute1.MouseWheel += new MouseEventHandler( _fromMinuteBar_MouseWheel );
			txtFromMinute2.MouseWheel += new MouseEventHandler( _fromMinuteBar_MouseWheel );
			txtFromMinute3.MouseWheel += new MouseEventHandler( _fromMinuteBar_MouseWheel );
			txtFromMinute4.MouseWheel += new MouseEventHandler( _fromMinuteBar_MouseWheel );
			txtFromMinute5.MouseWheel += new MouseEventHandler( _fromMinuteBar_MouseWheel );

			txtFromHour1.MouseWheel += new MouseEventHandler( _fromBar_MouseWheel );
			txtFromHour2.MouseWheel += new MouseEventHandler( _fromBar_MouseWheel );
			txtFromHour3.MouseWheel += new MouseEventHandler( _fromBar_MouseWheel );
			txtFromHour4.MouseWheel += new MouseEventHandler( _fromBar_MouseWheel );
			txtFromHour5.MouseWheel += new MouseEventHandler( _fromBar_MouseWheel );

			txtToMinute1.MouseWheel += new MouseEventHandler( _toMinuteBar_MouseWheel );
			txtToMinute2.MouseWheel += new MouseEventHandler( _toMinuteBar_MouseWheel );
			txtToMinute3.MouseWheel += new MouseEventHandler( _toMinuteBar_MouseWheel );
			txtToMinute4.MouseWheel += new MouseEventHandler( _toMinuteBar_MouseWheel );
			txtToMinute5.MouseWheel += new MouseEventHandler( _toMinuteBar_MouseWheel );

			txtToHour1.MouseWheel += new MouseEventHandler( _toBar_MouseWheel );
			txtToHour2.MouseWheel += new MouseEventHandler( _toBar_MouseWheel );
			txtToHour3.MouseWheel += new MouseEventHandler( _toBar_MouseWheel );
			txtToHour4.MouseWheel += new MouseEventHandler( _toBar_MouseWheel );
			txtToHour5.MouseWheel += new MouseEventHandler( _toBar_MouseWheel );
		}

		/// <summary>
		/// Disposes the designer container when present, then lets the base control dispose itself
		/// and its child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && this.components != null )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Hour bars run 0..25 and minute bars 0..61, with LargeChange 1, which leaves one sentinel
		/// value at each end for the wrap logic in the ValueChanged handlers. Every box and bar
		/// starts disabled, and every box shows "00".
		/// </summary>
		private void InitializeComponent()
		{
			this.labTo = new System.Windows.Forms.Label();
			this.labFrom = new System.Windows.Forms.Label();
			this.chk5 = new System.Windows.Forms.CheckBox();
			this.txtToMinute5 = new System.Windows.Forms.TextBox();
			this.txtToHour5 = new System.Windows.Forms.TextBox();
			this.sbToMinute5 = new System.Windows.Forms.VScrollBar();
			this.sbToHour5 = new System.Windows.Forms.VScrollBar();
			this.label27 = new System.Windows.Forms.Label();
			this.txtFromMinute5 = new System.Windows.Forms.TextBox();
			this.txtFromHour5 = new System.Windows.Forms.TextBox();
			this.sbFromMinute5 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour5 = new System.Windows.Forms.VScrollBar();
			this.label29 = new System.Windows.Forms.Label();
			this.chk4 = new System.Windows.Forms.CheckBox();
			this.txtToMinute4 = new System.Windows.Forms.TextBox();
			this.txtToHour4 = new System.Windows.Forms.TextBox();
			this.sbToMinute4 = new System.Windows.Forms.VScrollBar();
			this.sbToHour4 = new System.Windows.Forms.VScrollBar();
			this.label30 = new System.Windows.Forms.Label();
			this.txtFromMinute4 = new System.Windows.Forms.TextBox();
			this.txtFromHour4 = new System.Windows.Forms.TextBox();
			this.sbFromMinute4 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour4 = new System.Windows.Forms.VScrollBar();
			this.label32 = new System.Windows.Forms.Label();
			this.chk3 = new System.Windows.Forms.CheckBox();
			this.txtToMinute3 = new System.Windows.Forms.TextBox();
			this.txtToHour3 = new System.Windows.Forms.TextBox();
			this.sbToMinute3 = new System.Windows.Forms.VScrollBar();
			this.sbToHour3 = new System.Windows.Forms.VScrollBar();
			this.label33 = new System.Windows.Forms.Label();
			this.txtFromMinute3 = new System.Windows.Forms.TextBox();
			this.txtFromHour3 = new System.Windows.Forms.TextBox();
			this.sbFromMinute3 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour3 = new System.Windows.Forms.VScrollBar();
			this.label35 = new System.Windows.Forms.Label();
			this.chk2 = new System.Windows.Forms.CheckBox();
			this.txtToMinute2 = new System.Windows.Forms.TextBox();
			this.txtToHour2 = new System.Windows.Forms.TextBox();
			this.sbToMinute2 = new System.Windows.Forms.VScrollBar();
			this.sbToHour2 = new System.Windows.Forms.VScrollBar();
			this.label36 = new System.Windows.Forms.Label();
			this.txtFromMinute2 = new System.Windows.Forms.TextBox();
			this.txtFromHour2 = new System.Windows.Forms.TextBox();
			this.sbFromMinute2 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour2 = new System.Windows.Forms.VScrollBar();
			this.label38 = new System.Windows.Forms.Label();
			this.chk1 = new System.Windows.Forms.CheckBox();
			this.txtToMinute1 = new System.Windows.Forms.TextBox();
			this.txtToHour1 = new System.Windows.Forms.TextBox();
			this.sbToMinute1 = new System.Windows.Forms.VScrollBar();
			this.sbToHour1 = new System.Windows.Forms.VScrollBar();
			this.label39 = new System.Windows.Forms.Label();
			this.txtFromMinute1 = new System.Windows.Forms.TextBox();
			this.txtFromHour1 = new System.Windows.Forms.TextBox();
			this.sbFromMinute1 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour1 = new System.Windows.Forms.VScrollBar();
			this.label41 = new System.Windows.Forms.Label();
			this.gridPanel = new System.Windows.Forms.TableLayoutPanel();
			this.SuspendLayout();
			// 
			// labTo
			// 
			this.labTo.Location = new System.Drawing.Point(148, 2);
			this.labTo.Name = "labTo";
			this.labTo.Size = new System.Drawing.Size(90, 15);
			this.labTo.TabIndex = 216;
			this.labTo.Text = "To";
			this.labTo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labFrom
			// 
			this.labFrom.Location = new System.Drawing.Point(42, 2);
			this.labFrom.Name = "labFrom";
			this.labFrom.Size = new System.Drawing.Size(90, 15);
			this.labFrom.TabIndex = 215;
			this.labFrom.Text = "From";
			this.labFrom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// chk5
			// 
			this.chk5.AutoSize = true;
			this.chk5.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk5.Location = new System.Drawing.Point( 7, 138 );
			this.chk5.Name = "chk5";
			this.chk5.Size = new System.Drawing.Size( 15, 14 );
			this.chk5.TabIndex = 237;
			this.chk5.UseVisualStyleBackColor = true;
			this.chk5.CheckedChanged += new System.EventHandler( this._check_CheckedChanged );
			// 
			// txtToMinute5
			// 
			this.txtToMinute5.Enabled = false;
			this.txtToMinute5.Location = new System.Drawing.Point(199, 134);
			this.txtToMinute5.Name = "txtToMinute5";
			this.txtToMinute5.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute5.TabIndex = 241;
			this.txtToMinute5.Text = "00";
			this.txtToMinute5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute5.TextChanged += new System.EventHandler( this._toMinuteBox_TextChanged );
			this.txtToMinute5.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toMinuteBox_KeyDown );
			this.txtToMinute5.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtToHour5
			// 
			this.txtToHour5.Enabled = false;
			this.txtToHour5.Location = new System.Drawing.Point(147, 134);
			this.txtToHour5.Name = "txtToHour5";
			this.txtToHour5.Size = new System.Drawing.Size(25, 23);
			this.txtToHour5.TabIndex = 240;
			this.txtToHour5.Text = "00";
			this.txtToHour5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour5.TextChanged += new System.EventHandler( this._toHourBox_TextChanged );
			this.txtToHour5.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toHourBox_KeyDown );
			this.txtToHour5.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbToMinute5
			// 
			this.sbToMinute5.Enabled = false;
			this.sbToMinute5.LargeChange = 1;
			this.sbToMinute5.Location = new System.Drawing.Point(223, 132);
			this.sbToMinute5.Maximum = 61;
			this.sbToMinute5.Name = "sbToMinute5";
			this.sbToMinute5.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute5.TabIndex = 276;
			this.sbToMinute5.ValueChanged += new System.EventHandler( this._toMinuteBar_ValueChanged );
			// 
			// sbToHour5
			// 
			this.sbToHour5.Enabled = false;
			this.sbToHour5.LargeChange = 1;
			this.sbToHour5.Location = new System.Drawing.Point(171, 132);
			this.sbToHour5.Maximum = 25;
			this.sbToHour5.Name = "sbToHour5";
			this.sbToHour5.Size = new System.Drawing.Size(20, 27);
			this.sbToHour5.TabIndex = 274;
			this.sbToHour5.ValueChanged += new System.EventHandler( this._toBar_ValueChanged );
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(190, 137);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(10, 17);
			this.label27.TabIndex = 275;
			this.label27.Text = ":";
			// 
			// txtFromMinute5
			// 
			this.txtFromMinute5.Enabled = false;
			this.txtFromMinute5.Location = new System.Drawing.Point(92, 134);
			this.txtFromMinute5.Name = "txtFromMinute5";
			this.txtFromMinute5.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute5.TabIndex = 239;
			this.txtFromMinute5.Text = "00";
			this.txtFromMinute5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute5.TextChanged += new System.EventHandler( this._fromMinuteBox_TextChanged );
			this.txtFromMinute5.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromMinuteBox_KeyDown );
			this.txtFromMinute5.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtFromHour5
			// 
			this.txtFromHour5.Enabled = false;
			this.txtFromHour5.Location = new System.Drawing.Point(40, 134);
			this.txtFromHour5.Name = "txtFromHour5";
			this.txtFromHour5.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour5.TabIndex = 238;
			this.txtFromHour5.Text = "00";
			this.txtFromHour5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour5.TextChanged += new System.EventHandler( this._fromHourBox_TextChanged );
			this.txtFromHour5.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromHourBox_KeyDown );
			this.txtFromHour5.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbFromMinute5
			// 
			this.sbFromMinute5.Enabled = false;
			this.sbFromMinute5.LargeChange = 1;
			this.sbFromMinute5.Location = new System.Drawing.Point(116, 132);
			this.sbFromMinute5.Maximum = 61;
			this.sbFromMinute5.Name = "sbFromMinute5";
			this.sbFromMinute5.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute5.TabIndex = 272;
			this.sbFromMinute5.ValueChanged += new System.EventHandler( this._fromMinuteBar_ValueChanged );
			// 
			// sbFromHour5
			// 
			this.sbFromHour5.Enabled = false;
			this.sbFromHour5.LargeChange = 1;
			this.sbFromHour5.Location = new System.Drawing.Point(64, 132);
			this.sbFromHour5.Maximum = 25;
			this.sbFromHour5.Name = "sbFromHour5";
			this.sbFromHour5.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour5.TabIndex = 270;
			this.sbFromHour5.ValueChanged += new System.EventHandler( this._fromBar_ValueChanged );
			// 
			// label29
			// 
			this.label29.Location = new System.Drawing.Point(83, 137);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(10, 17);
			this.label29.TabIndex = 271;
			this.label29.Text = ":";
			// 
			// chk4
			// 
			this.chk4.AutoSize = true;
			this.chk4.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk4.Location = new System.Drawing.Point( 7, 110 );
			this.chk4.Name = "chk4";
			this.chk4.Size = new System.Drawing.Size( 15, 14 );
			this.chk4.TabIndex = 232;
			this.chk4.UseVisualStyleBackColor = true;
			this.chk4.CheckedChanged += new System.EventHandler( this._check_CheckedChanged );
			// 
			// txtToMinute4
			// 
			this.txtToMinute4.Enabled = false;
			this.txtToMinute4.Location = new System.Drawing.Point(199, 106);
			this.txtToMinute4.Name = "txtToMinute4";
			this.txtToMinute4.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute4.TabIndex = 236;
			this.txtToMinute4.Text = "00";
			this.txtToMinute4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute4.TextChanged += new System.EventHandler( this._toMinuteBox_TextChanged );
			this.txtToMinute4.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toMinuteBox_KeyDown );
			this.txtToMinute4.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtToHour4
			// 
			this.txtToHour4.Enabled = false;
			this.txtToHour4.Location = new System.Drawing.Point(147, 106);
			this.txtToHour4.Name = "txtToHour4";
			this.txtToHour4.Size = new System.Drawing.Size(25, 23);
			this.txtToHour4.TabIndex = 235;
			this.txtToHour4.Text = "00";
			this.txtToHour4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour4.TextChanged += new System.EventHandler( this._toHourBox_TextChanged );
			this.txtToHour4.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toHourBox_KeyDown );
			this.txtToHour4.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbToMinute4
			// 
			this.sbToMinute4.Enabled = false;
			this.sbToMinute4.LargeChange = 1;
			this.sbToMinute4.Location = new System.Drawing.Point(223, 104);
			this.sbToMinute4.Maximum = 61;
			this.sbToMinute4.Name = "sbToMinute4";
			this.sbToMinute4.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute4.TabIndex = 269;
			this.sbToMinute4.ValueChanged += new System.EventHandler( this._toMinuteBar_ValueChanged );
			// 
			// sbToHour4
			// 
			this.sbToHour4.Enabled = false;
			this.sbToHour4.LargeChange = 1;
			this.sbToHour4.Location = new System.Drawing.Point(171, 104);
			this.sbToHour4.Maximum = 25;
			this.sbToHour4.Name = "sbToHour4";
			this.sbToHour4.Size = new System.Drawing.Size(20, 27);
			this.sbToHour4.TabIndex = 267;
			this.sbToHour4.ValueChanged += new System.EventHandler( this._toBar_ValueChanged );
			// 
			// label30
			// 
			this.label30.Location = new System.Drawing.Point(190, 109);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(10, 17);
			this.label30.TabIndex = 268;
			this.label30.Text = ":";
			// 
			// txtFromMinute4
			// 
			this.txtFromMinute4.Enabled = false;
			this.txtFromMinute4.Location = new System.Drawing.Point(92, 106);
			this.txtFromMinute4.Name = "txtFromMinute4";
			this.txtFromMinute4.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute4.TabIndex = 234;
			this.txtFromMinute4.Text = "00";
			this.txtFromMinute4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute4.TextChanged += new System.EventHandler( this._fromMinuteBox_TextChanged );
			this.txtFromMinute4.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromMinuteBox_KeyDown );
			this.txtFromMinute4.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtFromHour4
			// 
			this.txtFromHour4.Enabled = false;
			this.txtFromHour4.Location = new System.Drawing.Point(40, 106);
			this.txtFromHour4.Name = "txtFromHour4";
			this.txtFromHour4.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour4.TabIndex = 233;
			this.txtFromHour4.Text = "00";
			this.txtFromHour4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour4.TextChanged += new System.EventHandler( this._fromHourBox_TextChanged );
			this.txtFromHour4.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromHourBox_KeyDown );
			this.txtFromHour4.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbFromMinute4
			// 
			this.sbFromMinute4.Enabled = false;
			this.sbFromMinute4.LargeChange = 1;
			this.sbFromMinute4.Location = new System.Drawing.Point(116, 104);
			this.sbFromMinute4.Maximum = 61;
			this.sbFromMinute4.Name = "sbFromMinute4";
			this.sbFromMinute4.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute4.TabIndex = 265;
			this.sbFromMinute4.ValueChanged += new System.EventHandler( this._fromMinuteBar_ValueChanged );
			// 
			// sbFromHour4
			// 
			this.sbFromHour4.Enabled = false;
			this.sbFromHour4.LargeChange = 1;
			this.sbFromHour4.Location = new System.Drawing.Point(64, 104);
			this.sbFromHour4.Maximum = 25;
			this.sbFromHour4.Name = "sbFromHour4";
			this.sbFromHour4.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour4.TabIndex = 263;
			this.sbFromHour4.ValueChanged += new System.EventHandler( this._fromBar_ValueChanged );
			// 
			// label32
			// 
			this.label32.Location = new System.Drawing.Point(83, 109);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(10, 17);
			this.label32.TabIndex = 264;
			this.label32.Text = ":";
			// 
			// chk3
			// 
			this.chk3.AutoSize = true;
			this.chk3.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk3.Location = new System.Drawing.Point( 7, 82 );
			this.chk3.Name = "chk3";
			this.chk3.Size = new System.Drawing.Size( 15, 14 );
			this.chk3.TabIndex = 227;
			this.chk3.UseVisualStyleBackColor = true;
			this.chk3.CheckedChanged += new System.EventHandler( this._check_CheckedChanged );
			// 
			// txtToMinute3
			// 
			this.txtToMinute3.Enabled = false;
			this.txtToMinute3.Location = new System.Drawing.Point(199, 78);
			this.txtToMinute3.Name = "txtToMinute3";
			this.txtToMinute3.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute3.TabIndex = 231;
			this.txtToMinute3.Text = "00";
			this.txtToMinute3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute3.TextChanged += new System.EventHandler( this._toMinuteBox_TextChanged );
			this.txtToMinute3.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toMinuteBox_KeyDown );
			this.txtToMinute3.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtToHour3
			// 
			this.txtToHour3.Enabled = false;
			this.txtToHour3.Location = new System.Drawing.Point(147, 78);
			this.txtToHour3.Name = "txtToHour3";
			this.txtToHour3.Size = new System.Drawing.Size(25, 23);
			this.txtToHour3.TabIndex = 230;
			this.txtToHour3.Text = "00";
			this.txtToHour3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour3.TextChanged += new System.EventHandler( this._toHourBox_TextChanged );
			this.txtToHour3.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toHourBox_KeyDown );
			this.txtToHour3.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbToMinute3
			// 
			this.sbToMinute3.Enabled = false;
			this.sbToMinute3.LargeChange = 1;
			this.sbToMinute3.Location = new System.Drawing.Point(223, 76);
			this.sbToMinute3.Maximum = 61;
			this.sbToMinute3.Name = "sbToMinute3";
			this.sbToMinute3.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute3.TabIndex = 262;
			this.sbToMinute3.ValueChanged += new System.EventHandler( this._toMinuteBar_ValueChanged );
			// 
			// sbToHour3
			// 
			this.sbToHour3.Enabled = false;
			this.sbToHour3.LargeChange = 1;
			this.sbToHour3.Location = new System.Drawing.Point(171, 76);
			this.sbToHour3.Maximum = 25;
			this.sbToHour3.Name = "sbToHour3";
			this.sbToHour3.Size = new System.Drawing.Size(20, 27);
			this.sbToHour3.TabIndex = 260;
			this.sbToHour3.ValueChanged += new System.EventHandler( this._toBar_ValueChanged );
			// 
			// label33
			// 
			this.label33.Location = new System.Drawing.Point(190, 81);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(10, 17);
			this.label33.TabIndex = 261;
			this.label33.Text = ":";
			// 
			// txtFromMinute3
			// 
			this.txtFromMinute3.Enabled = false;
			this.txtFromMinute3.Location = new System.Drawing.Point(92, 78);
			this.txtFromMinute3.Name = "txtFromMinute3";
			this.txtFromMinute3.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute3.TabIndex = 229;
			this.txtFromMinute3.Text = "00";
			this.txtFromMinute3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute3.TextChanged += new System.EventHandler( this._fromMinuteBox_TextChanged );
			this.txtFromMinute3.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromMinuteBox_KeyDown );
			this.txtFromMinute3.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtFromHour3
			// 
			this.txtFromHour3.Enabled = false;
			this.txtFromHour3.Location = new System.Drawing.Point(40, 78);
			this.txtFromHour3.Name = "txtFromHour3";
			this.txtFromHour3.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour3.TabIndex = 228;
			this.txtFromHour3.Text = "00";
			this.txtFromHour3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour3.TextChanged += new System.EventHandler( this._fromHourBox_TextChanged );
			this.txtFromHour3.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromHourBox_KeyDown );
			this.txtFromHour3.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbFromMinute3
			// 
			this.sbFromMinute3.Enabled = false;
			this.sbFromMinute3.LargeChange = 1;
			this.sbFromMinute3.Location = new System.Drawing.Point(116, 76);
			this.sbFromMinute3.Maximum = 61;
			this.sbFromMinute3.Name = "sbFromMinute3";
			this.sbFromMinute3.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute3.TabIndex = 258;
			this.sbFromMinute3.ValueChanged += new System.EventHandler( this._fromMinuteBar_ValueChanged );
			// 
			// sbFromHour3
			// 
			this.sbFromHour3.Enabled = false;
			this.sbFromHour3.LargeChange = 1;
			this.sbFromHour3.Location = new System.Drawing.Point(64, 76);
			this.sbFromHour3.Maximum = 25;
			this.sbFromHour3.Name = "sbFromHour3";
			this.sbFromHour3.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour3.TabIndex = 256;
			this.sbFromHour3.ValueChanged += new System.EventHandler( this._fromBar_ValueChanged );
			// 
			// label35
			// 
			this.label35.Location = new System.Drawing.Point(83, 81);
			this.label35.Name = "label35";
			this.label35.Size = new System.Drawing.Size(10, 17);
			this.label35.TabIndex = 257;
			this.label35.Text = ":";
			// 
			// chk2
			// 
			this.chk2.AutoSize = true;
			this.chk2.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk2.Location = new System.Drawing.Point( 7, 54 );
			this.chk2.Name = "chk2";
			this.chk2.Size = new System.Drawing.Size( 15, 14 );
			this.chk2.TabIndex = 222;
			this.chk2.UseVisualStyleBackColor = true;
			this.chk2.CheckedChanged += new System.EventHandler( this._check_CheckedChanged );
			// 
			// txtToMinute2
			// 
			this.txtToMinute2.Enabled = false;
			this.txtToMinute2.Location = new System.Drawing.Point(199, 50);
			this.txtToMinute2.Name = "txtToMinute2";
			this.txtToMinute2.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute2.TabIndex = 226;
			this.txtToMinute2.Text = "00";
			this.txtToMinute2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute2.TextChanged += new System.EventHandler( this._toMinuteBox_TextChanged );
			this.txtToMinute2.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toMinuteBox_KeyDown );
			this.txtToMinute2.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtToHour2
			// 
			this.txtToHour2.Enabled = false;
			this.txtToHour2.Location = new System.Drawing.Point(147, 50);
			this.txtToHour2.Name = "txtToHour2";
			this.txtToHour2.Size = new System.Drawing.Size(25, 23);
			this.txtToHour2.TabIndex = 225;
			this.txtToHour2.Text = "00";
			this.txtToHour2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour2.TextChanged += new System.EventHandler( this._toHourBox_TextChanged );
			this.txtToHour2.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toHourBox_KeyDown );
			this.txtToHour2.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbToMinute2
			// 
			this.sbToMinute2.Enabled = false;
			this.sbToMinute2.LargeChange = 1;
			this.sbToMinute2.Location = new System.Drawing.Point(223, 48);
			this.sbToMinute2.Maximum = 61;
			this.sbToMinute2.Name = "sbToMinute2";
			this.sbToMinute2.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute2.TabIndex = 255;
			this.sbToMinute2.ValueChanged += new System.EventHandler( this._toMinuteBar_ValueChanged );
			// 
			// sbToHour2
			// 
			this.sbToHour2.Enabled = false;
			this.sbToHour2.LargeChange = 1;
			this.sbToHour2.Location = new System.Drawing.Point(171, 48);
			this.sbToHour2.Maximum = 25;
			this.sbToHour2.Name = "sbToHour2";
			this.sbToHour2.Size = new System.Drawing.Size(20, 27);
			this.sbToHour2.TabIndex = 253;
			this.sbToHour2.ValueChanged += new System.EventHandler( this._toBar_ValueChanged );
			// 
			// label36
			// 
			this.label36.Location = new System.Drawing.Point(190, 53);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(10, 17);
			this.label36.TabIndex = 254;
			this.label36.Text = ":";
			// 
			// txtFromMinute2
			// 
			this.txtFromMinute2.Enabled = false;
			this.txtFromMinute2.Location = new System.Drawing.Point(92, 50);
			this.txtFromMinute2.Name = "txtFromMinute2";
			this.txtFromMinute2.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute2.TabIndex = 224;
			this.txtFromMinute2.Text = "00";
			this.txtFromMinute2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute2.TextChanged += new System.EventHandler( this._fromMinuteBox_TextChanged );
			this.txtFromMinute2.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromMinuteBox_KeyDown );
			this.txtFromMinute2.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtFromHour2
			// 
			this.txtFromHour2.Enabled = false;
			this.txtFromHour2.Location = new System.Drawing.Point(40, 50);
			this.txtFromHour2.Name = "txtFromHour2";
			this.txtFromHour2.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour2.TabIndex = 223;
			this.txtFromHour2.Text = "00";
			this.txtFromHour2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour2.TextChanged += new System.EventHandler( this._fromHourBox_TextChanged );
			this.txtFromHour2.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromHourBox_KeyDown );
			this.txtFromHour2.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbFromMinute2
			// 
			this.sbFromMinute2.Enabled = false;
			this.sbFromMinute2.LargeChange = 1;
			this.sbFromMinute2.Location = new System.Drawing.Point(116, 48);
			this.sbFromMinute2.Maximum = 61;
			this.sbFromMinute2.Name = "sbFromMinute2";
			this.sbFromMinute2.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute2.TabIndex = 251;
			this.sbFromMinute2.ValueChanged += new System.EventHandler( this._fromMinuteBar_ValueChanged );
			// 
			// sbFromHour2
			// 
			this.sbFromHour2.Enabled = false;
			this.sbFromHour2.LargeChange = 1;
			this.sbFromHour2.Location = new System.Drawing.Point(64, 48);
			this.sbFromHour2.Maximum = 25;
			this.sbFromHour2.Name = "sbFromHour2";
			this.sbFromHour2.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour2.TabIndex = 249;
			this.sbFromHour2.ValueChanged += new System.EventHandler( this._fromBar_ValueChanged );
			// 
			// label38
			// 
			this.label38.Location = new System.Drawing.Point(83, 53);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(10, 17);
			this.label38.TabIndex = 250;
			this.label38.Text = ":";
			// 
			// chk1
			// 
			this.chk1.AutoSize = true;
			this.chk1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk1.Location = new System.Drawing.Point( 7, 26 );
			this.chk1.Name = "chk1";
			this.chk1.Size = new System.Drawing.Size( 15, 14 );
			this.chk1.TabIndex = 217;
			this.chk1.UseVisualStyleBackColor = true;
			this.chk1.CheckedChanged += new System.EventHandler( this._check_CheckedChanged );
			// 
			// txtToMinute1
			// 
			this.txtToMinute1.Enabled = false;
			this.txtToMinute1.Location = new System.Drawing.Point(199, 22);
			this.txtToMinute1.Name = "txtToMinute1";
			this.txtToMinute1.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute1.TabIndex = 221;
			this.txtToMinute1.Text = "00";
			this.txtToMinute1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute1.TextChanged += new System.EventHandler( this._toMinuteBox_TextChanged );
			this.txtToMinute1.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toMinuteBox_KeyDown );
			this.txtToMinute1.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtToHour1
			// 
			this.txtToHour1.Enabled = false;
			this.txtToHour1.Location = new System.Drawing.Point(147, 22);
			this.txtToHour1.Name = "txtToHour1";
			this.txtToHour1.Size = new System.Drawing.Size(25, 23);
			this.txtToHour1.TabIndex = 220;
			this.txtToHour1.Text = "00";
			this.txtToHour1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour1.TextChanged += new System.EventHandler( this._toHourBox_TextChanged );
			this.txtToHour1.KeyDown += new System.Windows.Forms.KeyEventHandler( this._toHourBox_KeyDown );
			this.txtToHour1.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbToMinute1
			// 
			this.sbToMinute1.Enabled = false;
			this.sbToMinute1.LargeChange = 1;
			this.sbToMinute1.Location = new System.Drawing.Point(223, 20);
			this.sbToMinute1.Maximum = 61;
			this.sbToMinute1.Name = "sbToMinute1";
			this.sbToMinute1.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute1.TabIndex = 248;
			this.sbToMinute1.ValueChanged += new System.EventHandler( this._toMinuteBar_ValueChanged );
			// 
			// sbToHour1
			// 
			this.sbToHour1.Enabled = false;
			this.sbToHour1.LargeChange = 1;
			this.sbToHour1.Location = new System.Drawing.Point(171, 20);
			this.sbToHour1.Maximum = 25;
			this.sbToHour1.Name = "sbToHour1";
			this.sbToHour1.Size = new System.Drawing.Size(20, 27);
			this.sbToHour1.TabIndex = 246;
			this.sbToHour1.ValueChanged += new System.EventHandler( this._toBar_ValueChanged );
			// 
			// label39
			// 
			this.label39.Location = new System.Drawing.Point(190, 25);
			this.label39.Name = "label39";
			this.label39.Size = new System.Drawing.Size(10, 17);
			this.label39.TabIndex = 247;
			this.label39.Text = ":";
			// 
			// txtFromMinute1
			//
			this.txtFromMinute1.Enabled = false;
			this.txtFromMinute1.Location = new System.Drawing.Point(92, 22);
			this.txtFromMinute1.Name = "txtFromMinute1";
			this.txtFromMinute1.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute1.TabIndex = 219;
			this.txtFromMinute1.Text = "00";
			this.txtFromMinute1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute1.TextChanged += new System.EventHandler( this._fromMinuteBox_TextChanged );
			this.txtFromMinute1.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromMinuteBox_KeyDown );
			this.txtFromMinute1.Enter += new System.EventHandler( this._box_Enter );
			// 
			// txtFromHour1
			// 
			this.txtFromHour1.Enabled = false;
			this.txtFromHour1.Location = new System.Drawing.Point(40, 22);
			this.txtFromHour1.Name = "txtFromHour1";
			this.txtFromHour1.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour1.TabIndex = 218;
			this.txtFromHour1.Text = "00";
			this.txtFromHour1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour1.TextChanged += new System.EventHandler( this._fromHourBox_TextChanged );
			this.txtFromHour1.KeyDown += new System.Windows.Forms.KeyEventHandler( this._fromHourBox_KeyDown );
			this.txtFromHour1.Enter += new System.EventHandler( this._box_Enter );
			// 
			// sbFromMinute1
			// 
			this.sbFromMinute1.Enabled = false;
			this.sbFromMinute1.LargeChange = 1;
			this.sbFromMinute1.Location = new System.Drawing.Point(116, 20);
			this.sbFromMinute1.Maximum = 61;
			this.sbFromMinute1.Name = "sbFromMinute1";
			this.sbFromMinute1.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute1.TabIndex = 244;
			this.sbFromMinute1.ValueChanged += new System.EventHandler( this._fromMinuteBar_ValueChanged );
			// 
			// sbFromHour1
			// 
			this.sbFromHour1.Enabled = false;
			this.sbFromHour1.LargeChange = 1;
			this.sbFromHour1.Location = new System.Drawing.Point(64, 20);
			this.sbFromHour1.Maximum = 25;
			this.sbFromHour1.Name = "sbFromHour1";
			this.sbFromHour1.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour1.TabIndex = 242;
			this.sbFromHour1.ValueChanged += new System.EventHandler( this._fromBar_ValueChanged );
			// 
			// label41
			// 
			this.label41.Location = new System.Drawing.Point(83, 25);
			this.label41.Name = "label41";
			this.label41.Size = new System.Drawing.Size(10, 17);
			this.label41.TabIndex = 243;
			this.label41.Text = ":";
			// 
			// gridPanel
			// 
			this.gridPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this.gridPanel.ColumnCount = 3;
			this.gridPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28f));
			this.gridPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
			this.gridPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
			this.gridPanel.Location = new System.Drawing.Point(0,0);
			this.gridPanel.Name = "gridPanel";
			this.gridPanel.RowCount = 6;
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18f));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20f));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20f));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20f));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20f));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20f));
			this.gridPanel.Size = new System.Drawing.Size(244, 160);
			this.gridPanel.TabIndex = 277;

			// WorkingTimesEditor
			//         
			this.AutoScaleDimensions = new System.Drawing.SizeF( 7f, 15f );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labTo);
			this.Controls.Add(this.labFrom);
			this.Controls.Add(this.chk5);
			this.Controls.Add(this.txtToMinute5);
			this.Controls.Add(this.txtToHour5);
			this.Controls.Add(this.sbToMinute5);
			this.Controls.Add(this.sbToHour5);
			this.Controls.Add(this.label27);
			this.Controls.Add(this.txtFromMinute5);
			this.Controls.Add(this.txtFromHour5);
			this.Controls.Add(this.sbFromMinute5);
			this.Controls.Add(this.sbFromHour5);
			this.Controls.Add(this.label29);
			this.Controls.Add(this.chk4);
			this.Controls.Add(this.txtToMinute4);
			this.Controls.Add(this.txtToHour4);
			this.Controls.Add(this.sbToMinute4);
			this.Controls.Add(this.sbToHour4);
			this.Controls.Add(this.label30);
			this.Controls.Add(this.txtFromMinute4);
			this.Controls.Add(this.txtFromHour4);
			this.Controls.Add(this.sbFromMinute4);
			this.Controls.Add(this.sbFromHour4);
			this.Controls.Add(this.label32);
			this.Controls.Add(this.chk3);
			this.Controls.Add(this.txtToMinute3);
			this.Controls.Add(this.txtToHour3);
			this.Controls.Add(this.sbToMinute3);
			this.Controls.Add(this.sbToHour3);
			this.Controls.Add(this.label33);
			this.Controls.Add(this.txtFromMinute3);
			this.Controls.Add(this.txtFromHour3);
			this.Controls.Add(this.sbFromMinute3);
			this.Controls.Add(this.sbFromHour3);
			this.Controls.Add(this.label35);
			this.Controls.Add(this.chk2);
			this.Controls.Add(this.txtToMinute2);
			this.Controls.Add(this.txtToHour2);
			this.Controls.Add(this.sbToMinute2);
			this.Controls.Add(this.sbToHour2);
			this.Controls.Add(this.label36);
			this.Controls.Add(this.txtFromMinute2);
			this.Controls.Add(this.txtFromHour2);
			this.Controls.Add(this.sbFromMinute2);
			this.Controls.Add(this.sbFromHour2);
			this.Controls.Add(this.label38);
			this.Controls.Add(this.chk1);
			this.Controls.Add(this.txtToMinute1);
			this.Controls.Add(this.txtToHour1);
			this.Controls.Add(this.sbToMinute1);
			this.Controls.Add(this.sbToHour1);
			this.Controls.Add(this.label39);
			this.Controls.Add(this.txtFromMinute1);
			this.Controls.Add(this.txtFromHour1);
			this.Controls.Add(this.sbFromMinute1);
			this.Controls.Add(this.sbFromHour1);
			this.Controls.Add(this.label41);
			this.Controls.Add(this.gridPanel);
			this.Name = "WorkingTimesEditor";
			this.Size = new System.Drawing.Size(244, 160);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
