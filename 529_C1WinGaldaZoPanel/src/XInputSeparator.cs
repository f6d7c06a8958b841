/*
 * Shows a separator line as one non-focusable RowPanel inside an input element. Styling depends on
 * placement. In a menu, the line takes the menu separator style with a fixed height, and its width
 * is set to -1. Elsewhere, it uses the component's customised aligned style. Clicks raise the
 * component's click event.
 */
using System;

using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	#region XInputSeparator

	internal class XInputSeparator : XInputElement
	{
		#region fields

		RowPanel _linePanel;

		#endregion

		#region ctors

		internal XInputSeparator(InputSeparator inputSeparator)
			: base(inputSeparator) { }

		/// <summary>
		/// Initializes this element.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			Focusable = false;
			_linePanel = new RowPanel();
			Children.Add(_linePanel);
		}

		#endregion

		#region override properties

		internal override int ElementHeight
		{
			get
			{
				// -1 means the line sizes itself in this direction.
				return _linePanel.AutoHeight ? -1 : _linePanel.Height;
			}
			set
			{
				_linePanel.Height = value;
			}
		}

		internal override int ElementWidth
		{
			get
			{
				return _linePanel.AutoWidth ? -1 : _linePanel.Width;
			}
			set
			{
				_linePanel.Width = value;
			}
		}

		internal override Element ContentElement
		{
			get { return _linePanel; }
		}

		#endregion

		#region overrides

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();
			InputStyle is0 = xss.InputStyle;
			if (IsHostedInMenu)
			{
				Style = xss[XCoreStyles.SpreadContents];
				_linePanel.Style = xss[XMenuStyles.ItemSeparator];
				// Menu separators are 3 pixels high at 100% zoom; width -1 matches the value
				// ElementWidth reports for automatic width.
				Height = xss.Zoom(3);
				Width = -1;
			}
			else
			{
				CustomStyle cs = InputComponent.Style;
				Style = cs.GetElementStyle(this, xss[XCoreStyles.MiddleAlignedContents]);
				_linePanel.Style = xss[XElementStyles.InputSeparator];
			}
		}

		internal override void ApplyTheme(InputTheme.StyleSet tss)
		{
			UpdateHW();
			if (IsHostedInMenu)
			{
				Style = tss[CoreStyles.OuterElement];
				_linePanel.Style = tss[MenuStyles.ItemSeparator];
				// In theme mode the height is taken from the separator style's back image.
				Height = _linePanel.Style.BackImage.Height;
				Width = -1;
			}
			else
			{
				CustomStyle cs = InputComponent.Style;
				Style = cs.CustomizeStyle(tss[CoreStyles.CenterAlignedElement]);
				_linePanel.Style = tss[CoreStyles.InputSeparator];
				// Padding is refreshed only in the non-menu case.
				UpdatePadding();
			}
		}

		public override void OnClick(EventArgs e)
		{
			InputComponent.RaiseClick(true);
		}

		#endregion
	}

	#endregion
}
