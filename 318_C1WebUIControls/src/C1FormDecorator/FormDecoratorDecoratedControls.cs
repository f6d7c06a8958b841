// FormDecoratorDecoratedControls stands in no part; written here from its caller (C1FormDecorator's
// DecoratedControls, edited as flags): the kinds of form controls the decorator styles.
using System;

namespace C1.Web.UI.Controls.C1FormDecorator
{
	/// <summary>The kinds of form controls that the form decorator styles.</summary>
	[Flags]
	public enum FormDecoratorDecoratedControls
	{
		/// <summary>None.</summary>
		None = 0,
		/// <summary>Buttons.</summary>
		Button = 1,
		/// <summary>Text boxes.</summary>
		TextBox = 2,
		/// <summary>Multi-line text areas.</summary>
		TextArea = 4,
		/// <summary>Check boxes.</summary>
		CheckBox = 8,
		/// <summary>Radio buttons.</summary>
		RadioButton = 16,
		/// <summary>Drop-down lists.</summary>
		DropDownList = 32,
		/// <summary>Every kind.</summary>
		All = Button | TextBox | TextArea | CheckBox | RadioButton | DropDownList
	}
}
