/*
 * Ordered list of fields owned by a form or a parent field. On insert or replace, an unnamed field
 * gets an automatic "fldN" name, and a duplicate name throws. Removed, replaced and cleared fields
 * get OnRemove. FindFields resolves dotted full names by walking into child collections.
 */
using System.Collections.Generic;
using System.Linq;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Localization;

namespace GrapeCity.Documents.Pdf.AcroForms
{
	internal class FieldCollection : OwnedCollection<Field>
	{
		/// <summary>
		/// True only inside AddNoCheckName.
		/// </summary>
		bool _disableNameChecking;

		internal FieldCollection(IFieldCollectionOwner owner)
		{
			Owner = owner;
		}

		protected override void ClearItems()
		{
			// Each field is notified before the underlying list is emptied.
			foreach (var field in this)
			{
				field.OnRemove();
			}
			base.ClearItems();
		}

		protected override void RemoveItem(int index)
		{
			this[index].OnRemove();
			base.RemoveItem(index);
		}

		protected override void InsertItem(int index, Field item)
		{
			CheckName(item);
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, Field item)
		{
			CheckName(item);
			// The name check runs first, so if it throws, the old item is left in place without an
			// OnRemove call.
			this[index].OnRemove();
			base.SetItem(index, item);
		}

		private void CheckName(Field item)
		{
			if (_disableNameChecking)
				return;

			if (string.IsNullOrEmpty(item.Name))
			{
				// Numbering starts at Count + 1 and skips taken names. For example, with 3 fields
				// where one is named "fld4", the new field becomes "fld5". Names are compared
				// case-sensitively.
				int i = Count + 1;
				while (this.FirstOrDefault(i_ => 0 == string.Compare(i_.Name, $"fld{i}")) != null)
				{
					i++;
				}
				item.Name = $"fld{i}";
			}
			else if (this.FirstOrDefault(i_ => 0 == string.Compare(i_.Name, item.Name)) != null)
			{
				throw new System.Exception(string.Format(Strings.NameAlreadyExists, nameof(Field), item.Name));
			}
		}

		/// <summary>
		/// True if any field is a signature field, or if any field's children report signatures,
		/// which recurses through the tree.
		/// </summary>
		bool GetHasSignatures()
		{
			foreach (var i in this)
			{
				if (i.Type == FieldType.Sig)
					return true;

				if (i.Children.HasSignatures)
					return true;
			}

			return false;
		}

		internal void AddNoCheckName(Field item)
		{
			_disableNameChecking = true;
			base.Add(item);
			_disableNameChecking = false;
		}

		/// <summary>
		/// Every dot-delimited prefix is tried as a field name, since a name may itself contain
		/// dots. For "a.b.c" it tries "a", "a.b" and "a.b.c". A matching prefix recurses into that
		/// field's children with the rest of the name, and a full match is added, so several fields
		/// can be collected.
		/// </summary>
		internal void FindFields(string fullFieldName, List<Field> fields)
		{
			int idx = 0;
			while (idx < fullFieldName.Length)
			{
				idx = fullFieldName.IndexOf('.', idx + 1);
				if (idx == -1)
					idx = fullFieldName.Length;

				string name = fullFieldName.Substring(0, idx);
				Field f = FindByName(name);
				if (f != null)
				{
					if (idx >= fullFieldName.Length)
					{
						fields.Add(f);
					}
					else
					{
						if (f.Children.Count > 0)
						{
							f.Children.FindFields(fullFieldName.Substring(idx + 1), fields);
						}
					}
				}
			}
		}

		public Field FindByName(string fieldName)
		{
			foreach (Field i in this)
			{
				if (string.Compare(i.Name, fieldName) == 0)
					return i;
			}

			return null;
		}

		/// <summary>
		/// Unlike FindByName, which returns null, this throws when no field matches.
		/// </summary>
		public Field this[string fieldName]
		{
			get
			{
				var f = FindByName(fieldName);
				if (f == null)
					throw new System.Exception(string.Format(Strings.FieldByNameNotFound, fieldName));

				return f;
			}
		}

		public bool HasSignatures { get { return GetHasSignatures(); } }

		public new IFieldCollectionOwner Owner
		{
			get { return (IFieldCollectionOwner)base.Owner; }
			private set { base.Owner = value; }
		}

		public GcPdfDocument Doc { get { return Owner?.Doc; } }

		public AcroForm AcroForm => Doc?.AcroForm;

		/// <summary>
		/// Non-null only when the collection holds a field's children.
		/// </summary>
		public Field Field { get { return Owner as Field; } }
	}
}
