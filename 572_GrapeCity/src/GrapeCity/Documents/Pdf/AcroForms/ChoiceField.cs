/*
 * Base for choice fields whose options come from the Opt array. A selection is stored as an item
 * index (int) or as an array of indexes (int[]), not as text. Strings are matched to an index by
 * comparing them with each item's Value, or with its Text when Value is empty. Any change to Items
 * raises an appearance-changed notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.Pdf.AcroForms
{
	internal abstract class ChoiceField : Field
	{
		#region fields

		internal const float c_DefFontSize = 9;
		internal static readonly Font c_DefFont = FieldWriter.c_DefFont;

		/// <summary>
		/// Changes to this collection trigger OnItemsChanged, except while Read fills it from Opt.
		/// </summary>
		ObservableCollection<ChoiceFieldItem> _items;

		public ChoiceField()
		{
			_items = new ObservableCollection<ChoiceFieldItem>();
			_items.CollectionChanged += OnItemsChanged;

			Type = FieldType.Ch;
		}

		#endregion

		#region internal

		internal override bool Read(GcPdfDocument doc,IPdfDictHolder pdh)
		{
			if (pdh.TryGetArray("Opt", out var a) 
				&& a.Value.Count > 0)
			{
				// Detaching the handler stops loading from the file from raising one appearance
				// change per item; it is reattached afterward.
				_items.CollectionChanged -= OnItemsChanged;

				for (int i = 0; i < a.Value.Count; i++)
				{
					var item = new ChoiceFieldItem();
					// An Opt entry is either a plain string (text only) or a two-element array of
					// export value and display text. Entries of any other shape still add an empty
					// item, so later positions keep their indexes.
					if (a.TryGetString(i, out var str))
					{
						item.Text = str.AsString();
					}
					else if (a.TryGetStringArray(i, out var strings) && strings.Length == 2)
					{
						item.Value = strings[0].AsString();
						item.Text = strings[1].AsString();
					}

					_items.Add(item);
				}
				_items.CollectionChanged += OnItemsChanged;
			}

			return base.Read(doc,pdh);
		}

		void OnItemsChanged(object sender, EventArgs e)
		{
			FireWidgetAppearancePropertyChanged();
		}
		#endregion

		#region object model

		public WidgetAnnotation Widget
		{
			get
			{
				if (Widgets.Count <= 0)
				{
					var wa = new WidgetAnnotation();
					wa.Border.Style = BorderStyle.Solid;
					Widgets.Add(wa);
				}

				return Widgets[0];
			}
		}

		public ObservableCollection<ChoiceFieldItem> Items { get { return _items; } }

		/// <summary>
		/// Reads the first index when the value is an int[], and -1 when nothing matches; the
		/// setter stores the int itself.
		/// </summary>
		public int SelectedIndex
		{
			get { return GetIndex(Value); }
			set { Value = value; }
		}

		public int DefaultSelectedIndex
		{
			get { return GetIndex(DefaultValue); }
			set { DefaultValue = value; }
		}

		public bool Sort
		{
			get { return GetFlag(FieldFlags.Sort); }
			set { SetFlag(FieldFlags.Sort, value); }
		}

		/// <summary>
		/// Backed by the inverted DoNotSpellCheck flag.
		/// </summary>
		public bool SpellCheck
		{
			get { return !GetFlag(FieldFlags.DoNotSpellCheck); }
			set { SetFlag(FieldFlags.DoNotSpellCheck, !value); }
		}

		public bool CommitOnSelChange
		{
			get { return GetFlag(FieldFlags.CommitOnSelChange); }
			set { SetFlag(FieldFlags.CommitOnSelChange, value); }
		}

		#endregion

		#region internal

		/// <summary>
		/// Returns the first match, or -1. With items {Text "Red"} and {Text "Blue", Value "b"},
		/// "b" gives 1, "Red" gives 0 and "Blue" gives -1, because a non-empty Value hides the
		/// Text.
		/// </summary>
		int GetIndex(string s)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				var item = _items[i];
				var value = string.IsNullOrEmpty(item.Value) ? item.Text : item.Value;
				if (s == value)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A single string becomes an int index, or null if it has no match. An array becomes an
		/// int[] of the matched indexes, with unmatched strings dropped, and an array with no
		/// matches becomes null.
		/// </summary>
		internal override object ParseValue(object value)
		{
			if (value is PdfString str)
			{
				var n = GetIndex(str.AsString());
				return n < 0 ? (object)null : n;
			}
			else if (value is IPdfArrayHolder ah)
			{
				var a = new List<int>();
				for (int i = 0; i < ah.Value.Count; i++)
				{
					if (ah.TryGetString(i, out str, true))
					{
						var n = GetIndex(str.AsString());
						if (n >= 0)
						{
							a.Add(n);
						}
					}
				}
				return a.Count > 0 ? a.ToArray() : (object)null;
			}

			return base.ParseValue(value);
		}

		/// <summary>
		/// One value is parsed as a single string; zero or several are wrapped in an array, so an
		/// empty import ends as null. Always returns true.
		/// </summary>
		internal override bool ConvertImportedValue(IList<string> importedValue, out object value)
		{
			if (importedValue.Count == 1)
			{
				value = ParseValue(new PdfString(importedValue[0]));
			}
			else
			{
				var pdfArray = new PdfArray();
				pdfArray.AddRange(importedValue.Select(i_ => new PdfString(i_)));
				value = ParseValue(pdfArray);
			}

			return true;
		}
		#endregion

		#region static

		/// <summary>
		/// Maps a stored value to one index: an int as is, the first element of an int[], and -1
		/// for an empty array or any other value.
		/// </summary>
		internal static int GetIndex(object value)
		{
			if (value is int i)
				return i;

			if (value is int[] indexes)
				return indexes.Length > 0 ? indexes[0] : -1;

			return -1;
		}

		/// <summary>
		/// An int becomes a one-element array, an int[] is returned as is, and any other value
		/// gives null.
		/// </summary>
		internal static int[] GetIndexes(object value)
		{
			if (value is int i)
				return new int[] { i };

			return value as int[];
		}
		#endregion
	}
}
