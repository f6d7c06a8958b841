/*
 * Holds two design-time helpers. FlagEditor is a property-grid drop-down that edits a flags enum
 * as a list of check boxes: it builds the list from the value's set bits, shows it, and ORs the
 * checked items back into a new value. FontParser turns text such as "Arial, 10pt, style=Bold"
 * into a Font. It splits the text on the list separator, reads the size and unit, and reads an
 * optional style. It then resolves the family name through a lazily created FontNameCache, which
 * must be disposed to detach its system-event handler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRoBase
{
	internal class FlagEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;

		private CheckedListBox lb;

		/// <summary>
		/// Set only by the Escape key handler; EditValue resets it before each drop-down and skips
		/// writing the value when it is set.
		/// </summary>
		private bool escapePressed;

		/// <summary>
		/// Re-entrancy guard: lb_ItemCheck calls SetItemChecked, which raises ItemCheck again; the
		/// flag makes those nested calls return at once.
		/// </summary>
		private bool itemCheckFlag = false;

		public FlagEditor()
		{
			this.lb = new CheckedListBox();
			this.lb.BorderStyle = BorderStyle.None;
			this.lb.CheckOnClick = true;
			this.lb.ThreeDCheckBoxes = false;
			this.lb.KeyPress += new KeyPressEventHandler(this.lb_KeyPress);
			this.lb.ItemCheck += new ItemCheckEventHandler(this.lb_ItemCheck);
			this.lb.Sorted = true;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider isp, object value)
		{
			// Without an editor service there is no drop-down to show, so the incoming value is
			// returned untouched.
			this.edSvc = (IWindowsFormsEditorService)isp.GetService(typeof(IWindowsFormsEditorService));
			object result;
			if (this.edSvc == null)
			{
				result = value;
			}
			else
			{
				this.lb.Items.Clear();
				ICollection collection;
				if (context.PropertyDescriptor.Converter.GetStandardValuesSupported())
				{
					collection = context.PropertyDescriptor.Converter.GetStandardValues();
				}
				else
				{
					collection = Enum.GetValues(context.PropertyDescriptor.PropertyType);
				}
				foreach (object current in collection)
				{
					// Zero members are left out because value & 0 == 0 for every value, so they
					// would always appear checked.
					if ((int)current != 0)
					{
						// An item is checked only when all of its bits are set; e.g. with value 1,
						// a combined member worth 3 stays unchecked.
						CheckState checkState = ((int)value & (int)current) == (int)current ? CheckState.Checked : CheckState.Unchecked;
						this.lb.Items.Add(current, checkState);
					}
				}
				this.escapePressed = false;
				// Blocks until the drop-down closes, through Enter, Escape or a focus change, so
				// the code below sees the final check states.
				this.edSvc.DropDownControl(this.lb);
				if (!this.escapePressed)
				{
					// Rebuilds the value by ORing every checked item; e.g. items 1 and 4 checked
					// give 5.
					int bits = 0;
					foreach (object current2 in this.lb.CheckedItems)
					{
						bits |= (int)current2;
					}
					object newValue = Enum.ToObject(context.PropertyDescriptor.PropertyType, bits);
					// The new value is written straight through the property descriptor; the
					// method itself returns the value it was given.
					context.PropertyDescriptor.SetValue(context.Instance, newValue);
					if ((int)newValue != (int)value && context != null && context.OnComponentChanging())
					{
						context.OnComponentChanged();
					}
				}
				result = value;
			}
			return result;
		}

		/// <summary>
		/// Escape marks the edit as cancelled before closing; Enter closes and keeps the changes.
		/// </summary>
		private void lb_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
			case '\u001B':
				this.escapePressed = true;
				if (this.edSvc != null)
				{
					this.edSvc.CloseDropDown();
				}
				break;
			case '\r':
				if (this.edSvc != null)
				{
					this.edSvc.CloseDropDown();
				}
				break;
			}
		}

		/// <summary>
		/// ItemCheck fires before the clicked row changes, so that row is read from e.NewValue
		/// instead of from the list. All rows are then re-synced from the combined bits. With items
		/// A=1, B=2 and AB=3, checking AB also checks A and B, and unchecking A clears bit 1, which
		/// unchecks AB as well.
		/// </summary>
		private void lb_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!this.itemCheckFlag)
			{
				this.itemCheckFlag = true;
				// recompute it
				int bits = 0;
				for (int i = 0; i < this.lb.Items.Count; i++)
				{
					if (i != e.Index && this.lb.GetItemChecked(i))
					{
						bits |= (int)this.lb.Items[i];
					}
				}
				if (e.NewValue == CheckState.Checked)
				{
					bits |= (int)this.lb.Items[e.Index];
				}
				else
				{
					bits &= ~(int)this.lb.Items[e.Index];
				}
				for (int j = 0; j < this.lb.Items.Count; j++)
				{
					bool itemChecked = (bits & (int)this.lb.Items[j]) == (int)this.lb.Items[j];
					this.lb.SetItemChecked(j, itemChecked);
				}
				this.itemCheckFlag = false;
			}
		}
	}

    //编辑字体
	internal class FontParser : IDisposable
	{
		private FontNameCache fontNameCache = null;

		/// <summary>
		/// Whitespace-only input gives null. "Arial, 10pt, style=Bold" yields name "Arial", size 10
		/// in points and style Bold. Missing parts keep the defaults of 8 points and Regular.
		/// </summary>
		public Font ParseFont(string value)
		{
			string trimmed = value.Trim();
			Font result;
			if (trimmed.Length == 0)
			{
				result = null;
			}
			else
			{
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;
				char separator = invariantCulture.TextInfo.ListSeparator[0];
				string[] parts = trimmed.Split(new char[]
				{
					separator
				});
				float emSize = 8f;
				FontStyle fontStyle = FontStyle.Regular;
				GraphicsUnit unit = GraphicsUnit.Point;
				if (parts.Length < 1)
				{

					throw new ArgumentException("TextParseFailedFormat");
				}
				string name = parts[0];
				if (parts.Length > 1)
				{
					string[] sizeAndUnit = FontParser.SplitSizeAndUnit(parts[1]);
					if (sizeAndUnit[0] != null)
					{
						emSize = (float)TypeDescriptor.GetConverter(typeof(float)).ConvertFromString(null, invariantCulture, sizeAndUnit[0]);
					}
					if (sizeAndUnit[1] != null)
					{
						unit = FontParser.ParseUnit(sizeAndUnit[1]);
					}
				}
				if (parts.Length > 2)
				{
					// Later parts are joined again so a style list such as "style=Bold, Italic",
					// which the split broke in two, reaches Enum.Parse as one comma-separated
					// flags string.
					string style = string.Join(",", parts, 2, parts.Length - 2);
					style = style.Trim();
					// The style text must begin with lowercase "style" and contain '='; anything
					// else throws.
					if (!style.StartsWith("style") || style.IndexOf('=') == -1)
					{
						throw new ArgumentException("TextParseFailedFormat");
					}
					style = style.Substring(style.IndexOf('=') + 1);
					style = style.Trim();
					fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), style, true);
					FontStyle allStyles = FontStyle.Regular | FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout;
					if ((fontStyle | allStyles) != allStyles)
					{
						new InvalidEnumArgumentException("style", (int)fontStyle, typeof(FontStyle));
					}
				}
				// The cache is created only on first use, and it stays alive until Dispose.
				if (this.fontNameCache == null)
				{
					this.fontNameCache = new FontParser.FontNameCache();
				}
				name = this.fontNameCache.ResolveName(name);
				result = new Font(name, emSize, fontStyle, unit);
			}
			return result;
		}

		/// <summary>
		/// Leading non-letter characters are the size and the rest is the unit: "10.5pt" gives
		/// ["10.5", "pt"], "pt" gives [null, "pt"], "12" gives ["12", null].
		/// </summary>
		private static string[] SplitSizeAndUnit(string value)
		{
			value = value.Trim();
			int length = value.Length;
			int unitStart = 0;
			while (unitStart < length && !char.IsLetter(value[unitStart]))
			{
				unitStart++;
			}
			string size = null;
			string unit = null;
			if (length > 0 && unitStart > 0)
			{
				size = value.Substring(0, unitStart);
			}
			if (unitStart < length)
			{
				unit = value.Substring(unitStart);
			}
			return new string[]
			{
				size,
				unit
			};
		}

		/// <summary>
		/// Matches the unit text against the Entries table ignoring case, so "PT" gives Point; an
		/// unknown unit throws ArgumentException.
		/// </summary>
		private static GraphicsUnit ParseUnit(string value)
		{
			FontParser.GraphicsUnitEntry entry = null;
			for (int i = 0; i < FontParser.GraphicsUnitEntry.Entries.Length; i++)
			{
				string name = FontParser.GraphicsUnitEntry.Entries[i].Name;
				if (string.Compare(name, value, true, CultureInfo.InvariantCulture) == 0)
				{
					entry = FontParser.GraphicsUnitEntry.Entries[i];
					break;
				}
			}
			if (entry == null)
			{
				throw new ArgumentException("InvalidArgument");
			}
			return entry.Unit;
		}

		/// <summary>
		/// Releasing the cache detaches its handler from the static SystemEvents event, which would
		/// otherwise keep the cache reachable.
		/// </summary>
		public void Dispose()
		{
			if (this.fontNameCache != null)
			{
				this.fontNameCache.Dispose();
			}
		}

		//编辑单位
		internal class GraphicsUnitEntry
		{
			internal string Name;

			internal GraphicsUnit Unit;

			/// <summary>
			/// Maps the unit abbreviations accepted after a font size to GraphicsUnit values.
			/// </summary>
			internal static readonly FontParser.GraphicsUnitEntry[] Entries;

			static GraphicsUnitEntry()
			{

				FontParser.GraphicsUnitEntry.Entries = new FontParser.GraphicsUnitEntry[]
				{
					new FontParser.GraphicsUnitEntry("world", GraphicsUnit.World),
					new FontParser.GraphicsUnitEntry("display", GraphicsUnit.Display),
					new FontParser.GraphicsUnitEntry("px", GraphicsUnit.Pixel),
					new FontParser.GraphicsUnitEntry("pt", GraphicsUnit.Point),
					new FontParser.GraphicsUnitEntry("in", GraphicsUnit.Inch),
					new FontParser.GraphicsUnitEntry("doc", GraphicsUnit.Document),
					new FontParser.GraphicsUnitEntry("mm", GraphicsUnit.Millimeter)
				};
			}

			internal GraphicsUnitEntry(string name, GraphicsUnit unit)
			{
				this.Name = name;
				this.Unit = unit;
			}
		}

		//编辑字体名
		internal class FontNameCache : IDisposable
		{
			/// <summary>
			/// Sorted, case-deduplicated family names; null means they must be rebuilt on the next
			/// lookup.
			/// </summary>
			private TypeConverter.StandardValuesCollection familyNames;

			public FontNameCache()
			{
				Microsoft.Win32.SystemEvents.InstalledFontsChanged += new EventHandler(this.OnInstalledFontsChanged);
			}

			public string ResolveName(string name)
			{
				string result = this.FindName(name);
				return result;
			}

			public TypeConverter.StandardValuesCollection FontFamilyNames()
			{
				if (this.familyNames == null)
				{
					// Keyed by lower-case name so families differing only in case collapse to one
					// entry, the last one seen winning; the values are then sorted.
					FontFamily[] families = FontFamily.Families;
					Hashtable hashtable = new Hashtable();
					for (int i = 0; i < families.Length; i++)
					{
						string name = families[i].Name;
						hashtable[name.ToLower(CultureInfo.InvariantCulture)] = name;
					}
					object[] names = new object[hashtable.Values.Count];
					hashtable.Values.CopyTo(names, 0);
					Array.Sort(names, Comparer.Default);
					this.familyNames = new TypeConverter.StandardValuesCollection(names);
				}
				return this.familyNames;
			}

			//获得Name
			private string FindName(string name)
			{
				// An exact case-insensitive match returns at once. Otherwise the shortest family
				// name that starts with the input wins, with later ties replacing earlier ones.
				// For "ari" with Arial and Arial Black installed the result is "Arial". When
				// nothing matches, the lower-cased input itself is returned.
				string best = null;
				name = name.ToLower(CultureInfo.InvariantCulture);
				IEnumerator enumerator = this.FontFamilyNames().GetEnumerator();
				while (enumerator.MoveNext())
				{
					string candidate = enumerator.Current.ToString().ToLower(CultureInfo.InvariantCulture);
					if (candidate.Equals(name))
					{
						return enumerator.Current.ToString();
					}
					if (candidate.StartsWith(name) && (best == null || candidate.Length <= best.Length))
					{
						best = enumerator.Current.ToString();
					}
				}
				if (best == null)
				{
					best = name;
				}
				return best;
			}

			private void OnInstalledFontsChanged(object sender, EventArgs e)
			{
				// Dropping the list makes the next lookup re-read the installed families.
				this.familyNames = null;
			}

			public void Dispose()
			{
				Microsoft.Win32.SystemEvents.InstalledFontsChanged -= new EventHandler(this.OnInstalledFontsChanged);
			}
		}
	}
}
