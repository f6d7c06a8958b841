/*
 * Builds a clickable navigation cell from a top spacer, a chevron, a filling date label and a
 * bottom spacer. A left click sends the schedule to the cell's current date. The cell starts
 * disabled and is enabled only when SetDate gives a date other than the one it was built with. Its
 * hot state is copied onto the chevron and the label. Disabled back colors are darkened copies of
 * the normal ones, and disabled text is a lightened copy.
 */
namespace C1.Win.MisaVia.UI
{
	using System;

	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	using C1.Framework;

	/// <summary>
	/// Cell with an arrow and a date that navigates to that date.
	/// </summary>
	internal class DayCellPanel : DockPanel
	{
		/// <summary>
		/// Date passed to the constructor. SetDate compares against it to decide whether the cell
		/// is enabled.
		/// </summary>
		DateTime dateD;
		DateTime date;

		Element element;
		Element chevron;

		internal DayCellPanel(Style wstyle, string viewDate, bool forward, TextDirection viewDateDirection, DateTime date)
		{
			this.date = date;
			this.dateD = date;

			this.Style = wstyle.Clone();
			this.Style.Disabled = this.Style.Clone();
			this.Style.Disabled.BackColor = GetButtonColor(this.Style.BackColor, false);
			this.Style.Disabled.BackColor2 = GetButtonColor(this.Style.BackColor2, false);

			Style textStyle = new Style();

			textStyle.ForeColor = wstyle.ForeColor==Color.Transparent?Color.Black:wstyle.ForeColor;
			textStyle.VerticalAlignment = Alignment.Center;
			textStyle.HorizontalAlignment = Alignment.Center;
			if (wstyle.Hot != null)
			{
				textStyle.Hot = textStyle.Clone();
				if (wstyle.Hot.ForeColor != Color.Transparent)
					textStyle.Hot.ForeColor = wstyle.Hot.ForeColor;
			}

			textStyle.Disabled = textStyle.Clone();
			textStyle.Disabled.ForeColor = GetButtonColor(textStyle.ForeColor, true);

			TextElement te = new TextElement( "");

			Style extendedArrowStyle = textStyle.Clone();
			extendedArrowStyle.Padding = new Thickness(2);

			this.AddChild( te, DockStyle.Top );

			this.chevron = new ChevronElement( extendedArrowStyle, forward );
			this.AddChild( this.chevron, DockStyle.Top );

			this.AddChild( new TextElement( ""), DockStyle.Bottom );

			this.element = new DateLabelElement( textStyle, viewDate, viewDateDirection);

			this.AddChild(element, DockStyle.Fill); //вставка среднего элемента

			this.Children[0].Height = this.Children[3].Height = 7;
			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
			this.Enabled = false;
		}

		/// <summary>
		/// Lightening adds 80 below 60, adds 30 below 180, and subtracts 20 otherwise, so any input
		/// from 0 to 255 stays in range. Darkening subtracts 16, with a floor of 0. For 100,
		/// lightening gives 130 and darkening gives 84.
		/// </summary>
		private static int AddToColor(int colorValue, bool forward)
		{
			if (forward)
			{
				// we want to lighten the color
				if (colorValue < 60)
					colorValue += 80;
				else if (colorValue < 180)
				{
					colorValue += 30;
				}
				else
					colorValue -= 20;
			}
			else
			{
				colorValue = Math.Max(0, colorValue - 16);
			}
			return colorValue;
		}

		private static Color GetButtonColor(Color backColor, bool forward)
		{
			int red = AddToColor(backColor.R, forward);
			int green = AddToColor(backColor.G, forward);
			int blue = AddToColor(backColor.B, forward);
			return Color.FromArgb(backColor.A, red, green, blue);
		}

		/// <summary>
		/// The null check covers calls made before the label is assigned. The chevron is created
		/// earlier, so it is set whenever element is.
		/// </summary>
		protected override void OnStateChanged( Element.ElementFlags oldFlags )
		{
			if(this.element!=null)
			{
				this.chevron.IsHot=element.IsHot=this.IsHot;
			}
			base.OnStateChanged (oldFlags);
		}


		internal DateTime GetDate()
		{
			return this.date;
		}

		internal void SetDate(DateTime value)
		{
			this.date = value;

			var arrow = this.chevron;
			bool enable;
			// The panel, label and chevron are enabled only when the new date differs from the
			// constructor date.
			this.element.Enabled = enable = this.Enabled = this.date != dateD;
			arrow.Enabled = enable;
		}


		public override void OnClick(EventArgs e)
		{
			base.OnClick (e);

			MouseEventArgs mouseEvent = e as MouseEventArgs;
			// A left click navigates to the date last set by SetDate, which may differ from the
			// constructor date.
			if (mouseEvent.Button == MouseButtons.Left)
			{
				((ScheduleControl)this.HostControl).GetSchedule().GoToDate(GetDate());
			}

		}
	}
}
