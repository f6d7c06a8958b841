/*
 * Base for RTF groups that keep an ordered list of children plus a lookup by name. The lookup
 * covers child containers, or every named child when IsUnique is true. Each insertion path except
 * SetNamedItem runs ValidateItem, which sets Owner, and all of them update currentItem. Read
 * consumes '{' and calls ReadItem until it returns this container. BeforeWrite prepares children
 * and appends the Navigator's items. Write then emits the braces, the name and parameter, and the
 * non-empty children.
 */
using System;

namespace C1.C1Rtf.Objects
{
	internal abstract class RtfContainer : RtfGroup3, System.Collections.IEnumerable
	{
		#region ** fields

		/// <summary>
		/// Ordered children; only this list decides write order.
		/// </summary>
		private System.Collections.ArrayList items = new System.Collections.ArrayList();
		/// <summary>
		/// Name-to-element index used by this[string]. Add and InsertItem leave an existing entry
		/// alone, so the first element with a given name keeps it.
		/// </summary>
		private System.Collections.Hashtable namedItems = new System.Collections.Hashtable();
		/// <summary>
		/// Created in every constructor with this container as owner; BeforeWrite appends its items
		/// to this container.
		/// </summary>
		private RtfNavigator navigator = null;

		#endregion

		#region ** public contructor

		protected RtfContainer()
			: base()
		{
			this.navigator = new RtfNavigator(this);
		}

		protected RtfContainer(string name)
			: base(name)
		{
			this.navigator = new RtfNavigator(this);
		}

		protected RtfContainer(string name, object value)
			: base(name, value)
		{
			this.navigator = new RtfNavigator(this);
		}

		#endregion

		#region ** Implement IEnumerable interface


		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		#endregion

		#region ** RtfCollection

		public override int Count
		{
			get
			{
				return items.Count;
			}
		}

		/// <summary>
		/// When true, every named child is indexed, not only child containers.
		/// </summary>
		protected internal virtual bool IsUnique
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Write checks this only when HasSpace is false; if true, a ';' then follows the group
		/// name.
		/// </summary>
		protected internal virtual bool HasNameSemicolon
		{
			get
			{
				return false;
			}
		}

		public virtual RtfElement this[int index]
		{
			get
			{
				return (RtfElement)items[index];
			}
			set
			{
				// Assigning the same reference changes nothing. Otherwise the old name is dropped
				// from the index, and the new element is indexed only if its name is free.
				RtfElement item = (RtfElement)items[index];
				if (item != value)
				{
					this.ValidateItem(value);
					if (this.IsUnique || item is RtfContainer)
					{
						if (item.Name.Length > 0)
						{
							namedItems.Remove(item.Name);
						}
					}
					items[index] = value;
					if (this.IsUnique || value is RtfContainer)
						if (value.Name.Length > 0 && !namedItems.Contains(value.Name))
							namedItems.Add(value.Name, value);
					currentItem = value;
				}
			}
		}

		public virtual RtfElement this[string name]
		{
			get
			{
				return (RtfElement)namedItems[name];
			}
		}

		internal RtfNavigator Navigator
		{
			get
			{
				return navigator;
			}
		}

		/// <summary>
		/// Returns the list index. A child whose name is already indexed is still listed, but
		/// this[string] keeps returning the earlier element.
		/// </summary>
		public override int Add(RtfElement obj)
		{
			this.ValidateItem(obj);

			int idx = items.Add(obj);
			if (this.IsUnique || obj is RtfContainer)
				if (obj.Name.Length > 0 && !namedItems.Contains(obj.Name))
					namedItems.Add(obj.Name, obj);
			currentItem = obj;

			return idx;
		}

		public virtual void Clear()
		{
			items.Clear();
			namedItems.Clear();
			currentItem = null;
		}

		public bool ContainsItem(RtfElement element)
		{
			return items.Contains(element);
		}

		public int IndexOfItem(RtfElement element)
		{
			return items.IndexOf(element);
		}

		public void InsertItem(int index, RtfElement element)
		{
			this.ValidateItem(element);
			items.Insert(index, element);
			if (this.IsUnique || element is RtfContainer)
				if (element.Name.Length > 0 && !namedItems.Contains(element.Name))
					namedItems.Add(element.Name, element);
			currentItem = element;
		}

		public void RemoveItem(RtfElement element)
		{
			if (this.IsUnique || element is RtfContainer)
			{
				if (element.Name.Length > 0)
				{
					namedItems.Remove(element.Name);
				}
			}
			if (currentItem == element)
			{
				currentItem = null;
			}
			items.Remove(element);
		}

		/// <summary>
		/// Unlike RemoveItem, this removes the element's name from the index whether or not
		/// IsUnique holds or the element is a container.
		/// </summary>
		public void RemoveItemAt(int index)
		{
			RtfElement obj = (RtfElement)items[index];
			if (obj.Name.Length > 0)
			{
				namedItems.Remove(obj.Name);
			}
			if (currentItem == obj)
			{
				currentItem = null;
			}
			items.RemoveAt(index);
		}

		/// <summary>
		/// Subclasses narrow the accepted type and then call this. It rejects null and takes
		/// ownership by setting Owner to this container.
		/// </summary>
		protected virtual void ValidateItem(RtfElement element)
		{
			if (element == null)
				throw new ArgumentException("Need real RTF object.");

			element.Owner = this;
		}

		/// <summary>
		/// Returns defaultValue when the name is not indexed or its Value is null; for example
		/// GetValue("fs", 12) yields 12 until an fs entry exists.
		/// </summary>
		internal object GetValue(string name, object defaultValue)
		{
			RtfElement obj = this[name];
			if (obj != null && obj.Value != null)
				return obj.Value;
			return defaultValue;
		}

		/// <summary>
		/// A null element removes an existing entry, a new name appends the element and indexes it,
		/// and an existing name is replaced at the same list position. None of these paths calls
		/// ValidateItem.
		/// </summary>
		internal void SetNamedItem(string name, RtfElement element)
		{
			RtfElement obj = this[name];
			if (obj != null && element == null)
			{
				RemoveItem(obj);
			}
			else if (obj == null)
			{
				items.Add(element);
				namedItems.Add(name, element);
				currentItem = element;
			}
			else
			{
				int index = items.IndexOf(obj);
				items[index] = namedItems[name] = element;
				currentItem = element;
			}
		}

		/// <summary>
		/// The element's non-empty Name becomes the lookup key, so setting a new element with the
		/// same name replaces the earlier entry in place.
		/// </summary>
		internal void SetItem(RtfElement element)
		{
			if (element == null || element.Name.Length == 0)
			{
				throw new ArgumentException();
			}
			SetNamedItem(element.Name, element);
		}

		#endregion

		#region ** RtfElement

		/// <summary>
		/// The parent's Write skips empty children, so a nested container with no items is not
		/// written at all.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return items.Count == 0;
			}
		}

		// Read from input stream
		public override void Read(RtfReader br)
		{
			// Set the position at the currently character, which is '{'.
			RtfDocument.ValidateRtf(br.ReadChar() == '{');
            
			// Set the new root collection object.
			currentItem = this;

			// Reading...
			while (br.Position < br.MaxPosition)
			{
				// Read a rtf format element which not empty.
				RtfElement obj = ReadItem(br);

				// Find end-tag
				if (obj == this) return;
			}
		}

		// Write to output stream
		public override void Write(RtfWriter bw)
		{
			// Start tag
			bw.Write('{');
			// Is destination object...
			if (this is RtfDestination)
			{
				// Destination groups are marked with \* right after the opening brace.
				new RtfControlWord("*").Write(bw);
			}
			// Name
			if (tagName != null && tagName.Length > 0)
			{
				// The name is written according to tagValue's type: an int or short becomes a
				// numeric control, e.g. fs with 24 gives \fs24. A string is written as the word, a
				// space and the text, and HasSpace is then cleared so no second space follows.
				if (tagValue == null)
				{
					new RtfControlWord(tagName).Write(bw);
				}
				else if (tagValue is short || tagValue is int)
				{
					new RtfNumericControl(tagName, Convert.ToInt32(tagValue)).Write(bw);
				}
				else if (tagValue is float || tagValue is double)
				{
					new RtfNumericControl(tagName, Convert.ToDouble(tagValue)).Write(bw);
				}
				else if (tagValue is string)
				{
					new RtfControlWord(tagName).Write(bw);
					bw.Write(' ');
					new TextRun((string)tagValue).Write(bw);
					this.HasSpace = false;
				}
				else
				{
					new RtfControlWord(tagName).Write(bw);
				}
				// Optional space or semicolon
				if (this.HasSpace)
				{
					bw.Write(' ');
				}
				else if (this.HasNameSemicolon)
				{
					bw.Write(';');
				}
			}
			// Data
			for (int i = 0; i < items.Count; i++)
			{
				RtfElement obj = (RtfElement)items[i];
				if (obj.IsEmpty) continue;
				if (obj is RtfContainer)
				{
					// Linefeed before each group of the document.
					if (this is RtfDocument)
					{
						// Only the document level puts a linefeed before each child group.
						bw.Write('\n');
					}
					obj.Write(bw);
				}
				else if (obj is RtfToken)
				{
					// Tokens are written only if ShouldAddKeyword accepts them or the document's
					// ShowBrush is set; other elements are always written.
					if (this.ShouldAddKeyword((RtfToken)obj) || bw.Document.ShowBrush)
					{
						// Write with optional space or semicolon
						obj.Write(bw);

						if (obj.HasSpace)
						{
							bw.Write(' ');
						}
						if (obj.HasSemicolon)
						{
							bw.Write(';');
						}
					}
				}
				else
				{
					obj.Write(bw);

					if (obj.HasSpace)
					{
						bw.Write(' ');
					}
					if (obj.HasSemicolon)
					{
						bw.Write(';');
					}
				}
			}
			if (this.HasSemicolon)
			{
				bw.Write(';');
			}
			// Is destination object...
			if (this is RtfDestination)
			{
				bw.Write('\n');
			}
			// End tag
			bw.Write('}');
			if (this is RtfDocumentInfo2)
			{
				bw.Write('\n');
			}
		}

		/// <summary>
		/// Children are prepared before the Navigator's items are appended. The appended items
		/// therefore do not go through the first loop in this call.
		/// </summary>
		public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
		{
			// Let's build object.
			// All objects should be constructed before writing rtf stream.
			for (int i = 0; i < items.Count; i++)
			{
				((RtfElement)items[i]).BeforeWrite(document);
			}
			// Else, wait to add them to the current collection.
			// We must be done the check of duplicates id.
			if (Children.Count > 0)
			{
				this.Children.BeforeWrite(document);
			}
			if (Navigator.Count > 0)
			{
				this.Navigator.BeforeWrite(document);
				for (int i = 0; i < this.Navigator.Count; i++)
				{
					Add(this.Navigator[i]);
				}
			}
		}

		#endregion

		public override string ToString()
		{
			return base.ToString();
		}
	}
}
