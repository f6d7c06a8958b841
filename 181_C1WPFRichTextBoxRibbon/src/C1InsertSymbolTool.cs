using C1.WPF.Core;
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox.Documents;
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox.Ribbon
{
	/// <summary>
	/// Serves as the drop-down's content. Items holds the symbols, and setting Selection to a
	/// nonzero char inserts that char into the editor.
	/// </summary>
	internal class InsertSymbolProxy : DependencyObject
	{
		internal InsertSymbolProxy(C1DropDownTool tool)
		{
			_tool = tool;
			// Each char of this string is one selectable item.
			SetValue(ItemsProperty, "«»&·•†‡¶$€¢£§¥¦¤®©™≠≈±≤≥÷×∞αβΔµΩ∑Ø∠½¼¾²³‰ƒ".ToCharArray());
		}

		private C1DropDownTool _tool;

		private static readonly DependencyProperty ItemsProperty =
			DependencyProperty.Register("Items", typeof(char[]), typeof(InsertSymbolProxy),
				new PropertyMetadata(null));

		private static readonly DependencyProperty SelectionProperty =
			DependencyProperty.Register("Selection", typeof(char), typeof(InsertSymbolProxy),
				new PropertyMetadata('\0', OnSelectionChanged));

		private static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
		{
			try
			{
				var p = (InsertSymbolProxy)d;
				var c = (char)a.NewValue;
				// '\0' means nothing is chosen. Resetting to '\0' after inserting lets the same
				// symbol be picked again, since the callback fires only on a change; the reset's
				// own callback is ignored here.
				if (c != '\0')
				{
					OnSelectionChanged(c, p._tool);
					p.SetValue(SelectionProperty, '\0');
				}
			}
			catch (InvalidCastException)
			{ }
		}

		private static void OnSelectionChanged(char c, C1DropDownTool tool)
		{
			// Looked up by name, which must match the tool's RichTextBox property below.
			var rtb = tool.GetPropertyValue<C1RichTextBox>("RichTextBox");
			if (rtb != null)
			{
				// Replacing the selection and refocusing form one undo step.
				using (new DocumentHistoryGroup(rtb.DocumentHistory))
				{
					rtb.Selection.Text = c.ToString();
					rtb.Focus();
				}
			}

			// The drop-down closes even when no rich text box is attached.
			tool.IsDropDownOpen = false;
		}
	}

	/// <summary>
	/// Represents a tool that provides a button that provides an extensible drop-down list of symbols that the
	/// user can insert at the selected text.
	/// </summary>
	public class C1InsertSymbolTool : C1DropDownTool
	{
		#region Ctors

		/// <summary>
		/// Creates a new instance of the <see cref="C1InsertSymbolTool"/> class.
		/// </summary>
		public C1InsertSymbolTool()
		{
			DefaultStyleKey = typeof(C1InsertSymbolTool);
			this.UpdateLabel();
		}
		#endregion

		#region implemented abstract members of DropDownTool

		/// <summary>
		/// Update the label of C1InsertSymbolTool when RichTextBox language changed 
		/// </summary>
		public override void UpdateLabel()
		{
			Label = Ribbon.Resources.Resources.Insert_InsertSymbol;
			Description = Ribbon.Resources.Resources.Insert_InsertSymbol;
		}

		#endregion

		/// <summary>
		/// Called after the OnApplyTemplate of the <see cref="T:System.Windows.Controls.Control"/> is called.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// A new proxy replaces the content each time the template is applied.
			this.Content = new InsertSymbolProxy(this);
		}

		#region Properties

		/// <summary>
		/// Gets <see cref="C1RichTextBox"/> which contains this tool.
		/// </summary>
		public C1RichTextBox RichTextBox
		{
			get
			{
				return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty);
			}
		}

		#endregion
	}
}
