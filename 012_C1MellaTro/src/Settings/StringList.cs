/*
 * A string list used as a settings value, with case-insensitive equality, an in-place restore
 * hook, a comma-separated text form and modal editors. The editor opens StringListForm on a copy
 * of the items and normalizes what the user confirmed. It then writes the result back into the
 * same list instance. The subclasses change only the form's text and, for extensions, the
 * normalization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace C1.MellaTro.Settings
{
	[Editor(typeof(StringList._Editor), typeof(UITypeEditor))]
	[TypeConverter(typeof(StringList._Conveter))]
	internal class StringList : List<string>, IRestore
	{
		public StringList() : base() { }
		public StringList(int capacity) : base(capacity) { }
		public StringList(IEnumerable<string> collection) : base(collection) { }

		/// <summary>
		/// Two lists are equal when they have the same count and each pair at the same index
		/// matches, ignoring case under the invariant culture. So "HTML" equals "html".
		/// </summary>
		public override bool Equals(object obj)
		{
			bool res = false;
			StringList other = obj as StringList;

			if (other != null && this.Count == other.Count)
			{
				res = true;

				for (int i = 0; i < this.Count && res; i++)
					res = string.Equals(this[i], other[i], StringComparison.InvariantCultureIgnoreCase);
			}

			return res;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#region IRestore Members

		/// <summary>
		/// Keeps this instance and replaces its contents, so value must be a StringList.
		/// </summary>
		void IRestore.Restore(object value)
		{
			this.Clear();
			this.AddRange((StringList)value);
		}

		#endregion

		class _Conveter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				// ConvertFrom splits on commas, so an item that contains a comma comes back as
				// separate items.
				if (destinationType == typeof(string))
					return String.Join(", ", ((StringList)value).ToArray());

				return base.ConvertTo(context, culture, value, destinationType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				string strVal = value as string;

				if (strVal != null)
				{
					// Empty pieces are dropped and each piece is trimmed, so "a, b,,c " gives a, b
					// and c. A piece of only spaces survives as an empty string.
					string[] items = strVal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					StringList list = new StringList(items.Length);

					foreach (string s in items)
						list.Add(s.Trim());

					return list;
				}

				return base.ConvertFrom(context, culture, value);
			}
		}

		internal class _Editor : UITypeEditor
		{
			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				// The editor is modal only when there is an instance to edit; otherwise the base
				// style applies.
				if (context != null && context.Instance != null)
					return UITypeEditorEditStyle.Modal;

				return base.GetEditStyle(context);
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				// The base result is returned when the provider, context or instance is missing,
				// or when the dialog is not closed with OK. On OK the original list object is
				// cleared and refilled, so holders of it see the change.
				if (provider != null && context != null && context.Instance != null)
				{
					StringList list = (StringList)value;
					IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

					using (StringListForm sform = new StringListForm(list.ToArray(), EditorFormName, EditorFormLabel, EditorFormDescription))
					{
						if (edSvc.ShowDialog(sform) == System.Windows.Forms.DialogResult.OK)
						{
							FormatValues(sform.EditValues);
							list.Clear();
							list.AddRange(sform.EditValues);
							return list;
						}
					}
				}
				return base.EditValue(context, provider, value);
			}

			protected virtual string EditorFormDescription
			{
				get
				{
					return C1.MellaTro.Properties.SettingsResources.StringListFormDescription;
				}
			}

			protected virtual string EditorFormName
			{
				get
				{
					return C1.MellaTro.Properties.SettingsResources.StringListForm_Attributes;
				}
			}
			protected virtual string EditorFormLabel
			{
				get
				{
					return C1.MellaTro.Properties.SettingsResources.StringListForm_AttributesLabel;
				}
			}

			/// <summary>
			/// Trims and lower-cases each entry, writing back into the array it is given.
			/// </summary>
			protected virtual void FormatValues(string[] values)
			{
				for (int i = 0; i < values.Length; i++)
					values[i] = values[i].Trim().ToLowerInvariant();
			}
		}

		internal class _EditorExtensions : _Editor
		{
			/// <summary>
			/// Characters the current platform forbids in file names; they are removed from each
			/// extension.
			/// </summary>
			static readonly List<char> InvalidChars = new List<char>(Path.GetInvalidFileNameChars());

			protected override string EditorFormName
			{
				get
				{
					return C1.MellaTro.Properties.SettingsResources.StringListForm_Extensions;
				}
			}
			protected override string EditorFormLabel
			{
				get
				{
					return C1.MellaTro.Properties.SettingsResources.StringListForm_ExtensionsLabel;
				}
			}

			/// <summary>
			/// After trimming and lower-casing, forbidden characters are dropped and a leading dot
			/// is added when missing, so " TXT" becomes ".txt". An entry left empty stays empty.
			/// </summary>
			protected override void FormatValues(string[] values)
			{
				base.FormatValues(values);
				for (int i = 0; i < values.Length; i++)
				{
					List<char> chars = new List<char>(values[i]);
					List<char> newChars = new List<char>();

					foreach (char ch in chars)
					{
						if (!InvalidChars.Contains(ch))
							newChars.Add(ch);
					}

					if (newChars.Count > 0 && newChars[0] != '.')
						newChars.Insert(0, '.');

					values[i] = new string(newChars.ToArray());
				}
			}
		}
		
		
		/// <summary>
		/// Uses the same normalization as the base editor; only the dialog title, label and
		/// description differ.
		/// </summary>
		internal class _EditorWildcards : _Editor
		{
			protected override string EditorFormDescription
			{
				get
				{
					return C1.MellaTro.Properties.SettingsResources.WildcardsEditorFormDescription;
				}
			}

			protected override string EditorFormName
			{
				get
				{
					return C1.MellaTro.Properties.SettingsResources.StringListForm_Wildcards;
				}
			}
			protected override string EditorFormLabel
			{
				get
				{
					return C1.MellaTro.Properties.SettingsResources.StringListForm_WildcardsLabel;
				}
			}
		}
	}
}
