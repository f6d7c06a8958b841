/*
 * A drop-down that chooses the editor's line numbering mode from three localized strings. The
 * nested LineNumberConverter maps between those strings and TextLineNumberMode values. Choosing an
 * item writes the mode into the editor as one undo step. Update copies the editor's current mode
 * back into the selection. UpdateLabel rebuilds the list and keeps the selected position.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using C1.WPF.Core;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon;
using C1.WPF.RichTextBox.Ribbon.Resources;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
	public class C1LineNumberTool : C1.WPF.Ribbon.C1SelectTool, IUpdateableTool
	{
		/// <summary>
		/// The constructor only arranges for the selection handler to be attached on Loaded. It
		/// fills the item list before the converter is created, and UpdateLabel does not use the
		/// converter.
		/// </summary>
		public C1LineNumberTool()
		{
			Loaded += OnLoaded;
			UpdateLabel();
			InitializeItemConverter();
		}
		public override void UpdateLabel()
		{
			Description = Ribbon.Resources.Resources.Line_Number;
			// The selection is remembered by index, not by string, because the rebuilt list holds
			// newly fetched resource strings. For example, an item selected at index 1
			// (Continuous) is reselected at index 1 of the new list. The value -1 means nothing
			// was selected.
			int numSelected = -1;
			if (SelectedItem != null)
			{
				int index = 0;
				foreach (var item in ItemsSource)
				{
					if (item.Equals(SelectedItem))
					{
						numSelected = index;
						break;
					}
					index++;
				}
			}
			// This replaces the whole collection, so the old strings, and with them the selection,
			// are no longer in ItemsSource.
			ItemsSource = new ObservableCollection<string>
			{
				Ribbon.Resources.Resources.LineNumberMode_None,
				Ribbon.Resources.Resources.LineNumberMode_Continuous,
				Ribbon.Resources.Resources.LineNumberMode_RestartEachPage,
			};
			if (numSelected > -1)
			{
				int index = 0;
				foreach (var item in ItemsSource)
				{
					if (index == numSelected)
					{
						SelectedItem = item;
						break;
					}
					index++;
				}
			}
		}
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Subscribed on load, so selection changes made during construction do not reach the
			// editor. Loaded can fire more than once, so any earlier handler is removed first.
			SelectedItemChanged -= OnSelectedItemChanged;
			SelectedItemChanged += OnSelectedItemChanged;
		}

		public override bool IsEditable
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// When an item is selected, it is converted to a mode and written inside a
		/// DocumentHistoryGroup so the change forms one undo entry. Focus returns to the editor
		/// only when needsFocus is true. When nothing is selected, the selection is refilled from
		/// the editor's current mode instead.
		/// </summary>
		void SetSelectedValue(bool needsFocus = true)
		{
			if (RichTextBox != null)
			{
				if (SelectedItem != null)
				{
					using (new DocumentHistoryGroup(RichTextBox.DocumentHistory))
					{
						RichTextBox.LineNumberMode = (TextLineNumberMode)(ItemConverter.ConvertFrom(SelectedItem));
						if (needsFocus)
							RichTextBox.Focus();
					}
				}
				else
				{
					SelectedItem = ItemConverter.ConvertTo(RichTextBox.LineNumberMode, typeof(string));
				}
			}
		}

		/// <summary>
		/// After an edit in the box completes, the choice is applied and focus moves back to the
		/// editor.
		/// </summary>
		protected override void OnEditCompleted()
		{
			base.OnEditCompleted();
			SetSelectedValue();
		}

		protected override void InitializeItemConverter()
		{
			ItemConverter = new LineNumberConverter();
		}

		/// <summary>
		/// Plain selection changes pass false, so choosing an item does not move focus.
		/// </summary>
		void OnSelectedItemChanged(object sender, PropertyChangedEventArgs<object> e)
		{
			SetSelectedValue(false);
		}

		public void Update()
		{
			if (RichTextBox != null)
				SelectedItem = ItemConverter.ConvertTo(RichTextBox.LineNumberMode, typeof(string));
		}

		/// <summary>
		/// The editor is read from the attached RichTextBoxTool.RichTextBoxProperty. Every method
		/// checks it for null before using it.
		/// </summary>
		public C1RichTextBox RichTextBox
		{
			get
			{
				return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty);
			}
		}

		/// <summary>
		/// ConvertFrom turns a string into a mode and passes non-string values through unchanged.
		/// ConvertTo turns a mode into its localized string and returns any other value as given.
		/// </summary>
		class LineNumberConverter : TypeConverter
		{
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				var v = value as string;
				if (v != null)
				{
					if (Ribbon.Resources.Resources.LineNumberMode_Continuous.Equals(v))
						return TextLineNumberMode.Continuous;
					if (Ribbon.Resources.Resources.LineNumberMode_RestartEachPage.Equals(v))
						return TextLineNumberMode.RestartEachPage;
					// Any string that matches neither Continuous nor RestartEachPage, including
					// the None label, maps to None.
					return TextLineNumberMode.None;
				}
				return value;
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					var v = value as TextLineNumberMode?;
					if (v != null)
					{
						switch (v.Value)
						{
							case TextLineNumberMode.Continuous:
								return Ribbon.Resources.Resources.LineNumberMode_Continuous;
							case TextLineNumberMode.None:
								return Ribbon.Resources.Resources.LineNumberMode_None;
							case TextLineNumberMode.RestartEachPage:
								return Ribbon.Resources.Resources.LineNumberMode_RestartEachPage;
						}
					}
					return value;
				}
				return value;
			}
		}
	}
}
