/*
 * Draws one of the two month-navigation arrows and turns a left mouse press into a move to the
 * next or previous month on the owning calendar. Its styles are copied from the calendar theme.
 * Its image is either the theme's own arrow picture or one the calendar draws in the normal or hot
 * fore color. Hover changes and right-to-left changes redraw the image. The arrow's direction
 * depends on next/previous, the owner's orientation and the reading direction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using System.Drawing;

namespace C1.Win.Calendar.UI
{
	internal class ArrowElement : ImageElement, IAccessibleElement
	{
		#region private

		/// <summary>
		/// Last right-to-left state seen, kept so the image is rebuilt only when the direction
		/// actually flips.
		/// </summary>
		private bool _rtl;
		private readonly MonthNavigationElement _owner;
		
		#endregion

		#region ctor
		public ArrowElement(MonthNavigationElement owner, bool next = false)
		{
			AccessibleObject = new ElementAccessibleObject(this);

			// UpdateStyles and UpdateImage below both read the theme through _owner, so it must be
			// set before either runs.
			_owner = owner;

			IsNext = next;
			Style = new Framework.Style(this);
			Style.Name = "Arrow";
			// The hot sub-style must exist before UpdateStyles runs, because that method copies
			// the theme's hot style into Style.Hot.
			Style.Hot = new Framework.Style();

			this.Style.ImageAlignment = Framework.ImageAlignment.MiddleCenter;

			HitTestable = true;

			UpdateStyles();
			UpdateImage();

		}
		#endregion

		#region public
		public override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left button navigates; other buttons are ignored and the base handler is
			// not called.
			if (e.Button == MouseButtons.Left)
			{
				if (IsNext)
				{
					_owner.Owner.NextMonth();
				}
				else
				{
					_owner.Owner.PrevMonth();
				}
			}
		}
		/// <summary>
		/// The drawn arrow's color depends on the hot state, so entering and leaving the element
		/// redraws it.
		/// </summary>
		public override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			UpdateImage();
		}

		public override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			UpdateImage();
		}

		protected override void OnRightToLeftChanged()
		{
			if (RightToLeft != _rtl)
			{
				_rtl = RightToLeft;

				UpdateImage();
			}

			base.OnRightToLeftChanged();
		}
		#endregion

		#region internal

		public void UpdateStyles()
		{
			// Starts from the next-arrow style and swaps in the previous-arrow style for the other
			// arrow. Both the normal and the hot values are then copied field by field.
			var themeStyle = _owner.Owner.Theme.NavigationButtons.ArrowNext.GetStyle();

			if(!IsNext)
			{
				themeStyle = _owner.Owner.Theme.NavigationButtons.ArrowPrevious.GetStyle();
			}

			UpdateStyle(Style, themeStyle);
			UpdateStyle(Style.Hot, themeStyle.Hot);

			UpdateImage();
		}

		public bool IsNext { get; }

		public void UpdateImage()
		{
			//read this from theme
			var themeImage = _owner.Owner.Theme.NavigationButtons.ImageArrowNext;

			if (!IsNext)
			{
				themeImage = _owner.Owner.Theme.NavigationButtons.ImageArrowPrevious;
			}

			// A theme-supplied picture takes priority and is used as is. The method returns before
			// Enabled and the hover color are recomputed.
			if (themeImage != null)
			{
				Image = themeImage;
				return;
			}

			var color = Color.Black;

			Enabled = IsArrowEnabled;

			// The hot fore color applies only while the arrow is both hovered and enabled. A
			// disabled arrow keeps the normal fore color even under the mouse.
			if (IsHot && IsEnabled)
			{
				color = Style.Hot.ForeColor;
			}
			else
			{
				color = Style.ForeColor;
			}

			Image = _owner.Owner.GetArrowImage(GetArrowName(), color);
		}
		#endregion

		#region private

		bool IsArrowEnabled
		{
			get { return _owner.Owner.IsArrowEnabled(IsNext); }
		}

		string GetArrowName()
		{
			// Right-to-left swaps only the horizontal arrows. For example, next with a horizontal
			// owner in right-to-left gives "ArrowLeft". Vertical layouts always use "ArrowDown"
			// for next and "ArrowUp" for previous.
			if (_rtl)
			{
				if (IsNext)
				{
					if (_owner.IsHorizontal)
					{
						return "ArrowLeft";
					}
					else
					{
						return "ArrowDown";
					}
				}
				else
				{
					if (_owner.IsHorizontal)
					{
						return "ArrowRight";
					}
					else
					{
						return "ArrowUp";
					}
				}
			}
			else
			{
				if (IsNext)
				{
					if (_owner.IsHorizontal)
					{
						return "ArrowRight";
					}
					else
					{
						return "ArrowDown";
					}
				}
				else
				{
					if (_owner.IsHorizontal)
					{
						return "ArrowLeft";
					}
					else
					{
						return "ArrowUp";
					}
				}
			}
		}

		/// <summary>
		/// Copies only the listed layout, border, back-image and fore-color fields. Anything else
		/// on the target style, such as its name or font, is left unchanged.
		/// </summary>
		static void UpdateStyle(Framework.Style style, Framework.Style themeStyle)
		{
			style.HorizontalAlignment = themeStyle.HorizontalAlignment;
			style.VerticalAlignment = themeStyle.VerticalAlignment;
			style.Border = themeStyle.Border;
			style.BorderColor = themeStyle.BorderColor;
			style.BackImage = themeStyle.BackImage;
			style.BackImageAlignment = themeStyle.BackImageAlignment;
			style.BackImageScaling = themeStyle.BackImageScaling;
			style.BorderEdges = themeStyle.BorderEdges;
			style.ForeColor = themeStyle.ForeColor;
			style.Padding = themeStyle.Padding;
			style.Margins = themeStyle.Margins;
		}

		#endregion

		#region IAccessibleElement Members

		Element IAccessibleElement.Element
		{
			get
			{
				return this;
			}
		}

		public AccessibleObject AccessibleObject
		{
			get; private set;
		}

		AccessibleRole IAccessibleElement.Role
		{
			get
			{
				return AccessibleRole.PushButton;
			}
		}

		string IAccessibleElement.Name
		{
			get
			{
				if (IsNext)
				{
					return "Arrow Next";
				}
				return "Arrow Prev";
			}
		}

		string IAccessibleElement.Value { get; set; }

		AccessibleStates IAccessibleElement.State
		{
			get
			{
				return AccessibleStates.Default;
			}
		}

		List<IAccessibleElement> IAccessibleElement.Children
		{
			get { return null; }
		}

		string IAccessibleElement.DefaultAction
		{
			get { return "Click"; }
		}

		void IAccessibleElement.DoDefaultAction()
		{
			// Simulates a left-button press at the element's location, so an accessibility client
			// moves the month exactly as a click does.
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Location.X, Location.Y, 1));
		}

		void IAccessibleElement.Focus()
		{
			Focus();
		}

		#endregion
	}
}
