/*
 * Two drop-down controls: a button that draws a chevron pointing down when closed and up when
 * open, and a text-field header whose delegate ends editing when return is pressed. Each setter
 * stores its value, and the color, open-state and background setters redraw or relayout only when
 * the new value differs from the current one. The button's InitInternals must run before Draw,
 * because Draw uses the render engine it creates.
 */
using CoreGraphics;
using Foundation;
using System.ComponentModel;
using UIKit;

using C1.iOS.Core;

namespace C1.iOS.Input
{
	#region DropDownButton

	internal class DropDownButton : UIButton, IDependencyObject
    {
        [Export("ButtonColor")]
        [Browsable(true)]
        internal UIColor ButtonColor
        {
            get;
            set;
        }

        internal C1DropDown DropDown
		{
			get;
			set;
		}

        private RenderEngine _RenderEngine { get; set; }
        private bool _IsDropDownOpen { get; set; }

		#region Constructors Overrides

		/// <summary>
		/// The nib-loading constructor does no setup. InitInternals runs later in AwakeFromNib, so
		/// the render engine and the default color stay unset until then.
		/// </summary>
		internal DropDownButton(System.IntPtr handle) : base(handle)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			InitInternals();
		}

		internal DropDownButton(CGRect frame) : base(frame)
		{
			InitInternals();
		}

        internal DropDownButton()
        {
			InitInternals();
        }

        private void InitInternals()
        {
            ButtonColor = UIColor.LightGray;

            _RenderEngine = new RenderEngine();
            // The render engine keeps its own stroke color from here on. Assigning ButtonColor
            // directly does not change the drawn color; only SetDropDownButtonColor pushes the new
            // color to the engine.
            _RenderEngine.SetStroke(ButtonColor);
            _RenderEngine.SetStrokeThickness(1.0f);

            _IsDropDownOpen = false;
        }

		#endregion

		#region XIBBinding

        internal void SetDropDownButtonColor(UIColor color)
        {
            // Returns without redrawing when the color equals the current one.
            if (ButtonColor != color)
            {
                ButtonColor = color;
                _RenderEngine.SetStroke(ButtonColor);

                Refresh();
            }
        }

		#endregion

		internal void UpdateDropDownButton(bool isOpen)
		{
            // Redraws only when the open state actually flips, so repeated calls with the same
            // value cost nothing.
            if (_IsDropDownOpen != isOpen)
            {
                _IsDropDownOpen = isOpen;

                Refresh();
            }
        }

        internal void Refresh()
        {
            SetNeedsDisplay();
        }

		#region Drawing

        public override void Draw(CGRect rect)
        {
            base.Draw(rect);

            // Both axes are inset by a sixth of the width. For example, a 30x30 rect becomes a
            // 20x20 box starting at (5,5).
            var newCGRect = rect.Inset(rect.Width / 6, rect.Width / 6);

            var dropDownImageSize = newCGRect.Size;

            var dropDownButtonOrigin = new CGPoint();
            // A closed control draws a downward V that starts a quarter of the way down the box.
            // With the 20x20 box at (5,5), the points are (5,10), (15,20) and (25,10).
            if (!_IsDropDownOpen)
            {
                dropDownButtonOrigin.X = newCGRect.X;
                dropDownButtonOrigin.Y = newCGRect.Y + dropDownImageSize.Height / 4;

                _RenderEngine.DrawLine(dropDownButtonOrigin.X, dropDownButtonOrigin.Y,
                                       dropDownButtonOrigin.X + dropDownImageSize.Width / 2, dropDownButtonOrigin.Y + dropDownImageSize.Height / 2);
                
                _RenderEngine.DrawLine(dropDownButtonOrigin.X + dropDownImageSize.Width / 2, dropDownButtonOrigin.Y + dropDownImageSize.Height / 2,
                                       dropDownButtonOrigin.X + dropDownImageSize.Width, dropDownButtonOrigin.Y);          
                // Returns so that only the closed arrow is drawn.
                return;
            }

            dropDownButtonOrigin.X = newCGRect.X;
            // An open control draws the mirrored caret with its base three quarters down the box.
            // With the 20x20 box at (5,5), the points are (5,20), (15,10) and (25,20).
            dropDownButtonOrigin.Y = newCGRect.Y + dropDownImageSize.Height - dropDownImageSize.Height / 4;

            _RenderEngine.DrawLine(dropDownButtonOrigin.X, dropDownButtonOrigin.Y,
                                   dropDownButtonOrigin.X + dropDownImageSize.Width / 2, dropDownButtonOrigin.Y - dropDownImageSize.Height / 2);
                
            _RenderEngine.DrawLine(dropDownButtonOrigin.X + dropDownImageSize.Width / 2, dropDownButtonOrigin.Y - dropDownImageSize.Height / 2,
                                   dropDownButtonOrigin.X + dropDownImageSize.Width, dropDownButtonOrigin.Y);      
        }

		#endregion
    }

	#endregion

	#region DropDownVisualElements

	internal class DropDownHeaderView : UITextField, IDependencyObject
	{
		#region Constructors Overrides

		internal DropDownHeaderView(System.IntPtr handle) : base(handle)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			InitInternals();
		}

		public DropDownHeaderView(CGRect frame) : base(frame)
		{
			InitInternals();
		}

		public DropDownHeaderView()
		{
			InitInternals();
		}

		private void InitInternals()
		{
			UserInteractionEnabled = true;

			// Every header gets its own delegate, so assigning another Delegate later drops the
			// return-key handling below.
			Delegate = new DropDownHeaderDelegate();
		}

		#endregion

		#region internal Properties and Events

		#region XIBProperties

		[Export("DropDown")]
        [Browsable(true)]
		public C1DropDown DropDown
		{
			get;
			set;
		}

		#endregion

		#region appearance properties

		internal void SetHeaderBackgroundColor(UIColor color)
		{
			if (BackgroundColor != color)
			{
				BackgroundColor = color;

				// Only a background change triggers Refresh, and Refresh requests a layout pass
				// rather than a redraw.
				Refresh();
			}
		}

		internal void SetHeaderText(string text)
		{
			if (Text != text)
			{
				Text = text;
			}
		}

		internal void setHeaderFont(UIFont font)
		{
			if (Font != font)
			{
				Font = font;
			}
		}

		internal void SetHeaderTextAlignment(UITextAlignment alignment)
		{
			if (TextAlignment != alignment)
			{
				TextAlignment = alignment;
			}
		}

		internal void Refresh()
		{
			SetNeedsLayout();
		}

		#endregion

		#endregion

		#region Nested classes

		internal class DropDownHeaderDelegate : UITextFieldDelegate
		{
			public override bool ShouldReturn(UITextField textField)
			{
				// Resigns first responder only while the field holds it. Returning true allows the
				// field's standard return handling.
				if (textField.IsFirstResponder)
				{
					textField.ResignFirstResponder();
				}
				return true;
			}
		}

		#endregion
	}

    #endregion
}
