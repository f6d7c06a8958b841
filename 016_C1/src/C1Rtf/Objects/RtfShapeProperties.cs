using System;
using System.Collections;
using System.Drawing;
using System.Text;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents the RTF shape properties.
	/// </summary>
	internal class RtfShapeProperties : RtfElement, System.Collections.IEnumerable
	{
		private ArrayList keys		= new ArrayList();
		private Hashtable items		= new Hashtable();

		internal RtfShapeProperties(RtfGroup3 owner)
		{
			parentGroup = owner;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.keys.GetEnumerator();
		}

		/// <summary>
		/// Get attribute count of the shape properties.
		/// </summary>
		public int Count
		{
			get { return keys.Count; }
		}

		public virtual string this[int index] 
		{
			get
			{
				return (string)keys[index];
			}
		}

		public virtual object this[string name] 
		{
			get { return items[name]; }
			set 
			{
				// A key keeps the position of its first insertion. Setting an existing key
				// replaces only its value.
				if (!items.Contains(name))
				{
					keys.Add(name);
				}
				items[name] = value;
			}
		}

		/// <summary>
		/// Remove all attribute in the shape properties.
		/// </summary>
		public virtual void Clear()
		{
			keys.Clear();
			items.Clear();
		}

		/// <summary>
		/// Confirm whether exist specified attribute in the shape properties.
		/// </summary>
		/// <param name="name">The sepcifies attribute.</param>
		/// <returns>Returns true if the attribute is exist, else returns false.</returns>
		public bool ContainsKey(string name)
		{
			return this.items.Contains(name);
		}

		/// <summary>
		/// Get the index of the specified attribute in the shape properties.
		/// </summary>
		/// <param name="name">The specifies attribute.</param>
		/// <returns>Returns the index of the attribute.</returns>
		public int IndexOfKey(string name)
		{
			return this.keys.IndexOf(name);
		}

		/// <summary>
		/// Removes the specifies attribute from the shape properties.
		/// </summary>
		/// <param name="name">The specifies attribute.</param>
		public void RemoveKey(string name)
		{
			this.items.Remove(name);
			this.keys.Remove(name);
		}

		internal string FormatValue(object value)
		{
			if (value is bool)
			{
				return ((bool) value == false ? "0" : "1");
			}
			if (value is RtfOption)
			{
				// The enum value is written as its underlying integer.
				return ((int) value).ToString();
			}
			if (value is Color)
			{
				// Colours are packed as R + G×256 + B×65536, in that order. For example, pure red
				// gives 255.
				return ((((Color) value).B << 16) + (((Color) value).G << 8) + ((Color) value).R).ToString();
			}
			if (value is float)
			{
				// Floats and doubles are written in twips, so 1.5 gives 30.
				return ((int) (20 * (float) value)).ToString();
			}
			if (value is double)
			{
				return ((int) (20 * (double) value)).ToString();
			}
			if (value is int[])
			{
				StringBuilder builder = new StringBuilder();
				int length = ((int[]) value).Length;
				// A one-dimensional array is written as 2;count;v1;v2, for example 2;3;1;2;3.
				builder.Append("2;").Append(length);
				for (int i = 0; i < length; i++)
				{
					builder.Append(';').Append(((int[]) value)[i].ToString());
				}
				return builder.ToString();
			}
			if (value is int[,])
			{
				StringBuilder builder2 = new StringBuilder();
				int count = ((int[,]) value).GetLength(0);
				// Point arrays are written as 8;count;(x,y) pairs, for example 8;2;(0,0);(10,5).
				builder2.Append("8;").Append(count);
				for (int j = 0; j < count; j++)
				{
					builder2.Append(';').Append('(');
					builder2.Append(((int[,]) value)[j, 0].ToString());
					builder2.Append(',');
					builder2.Append(((int[,]) value)[j, 1].ToString());
					builder2.Append(')');
				}
				return builder2.ToString();
			}
			return value.ToString();
		}

		internal object ReadValue(string text)
		{
			return null;
		}
		
		public override void Read(RtfReader reader)
		{
		}

		public override void Write(RtfWriter writer)
		{
		}

		/// <summary>
		/// Each property is emitted as an sp group with sn and sv children, added to the owning
		/// group in the order the keys were inserted.
		/// </summary>
		public override void BeforeWrite(global::C1.C1Rtf.RtfDocument document)
		{
			for (int i = 0; i < this.Count; i++)
			{
				string name = this[i];
				object value = this[name];

				RtfGroup2 attributeGroup = new RtfGroup2("sp"); 
				RtfGroup2 attributeName = new RtfGroup2("sn");
				attributeName.HasSpace = true;
				attributeName.Add(new TextRun(name));

				RtfGroup attributeValue = new RtfGroup("sv");
				attributeValue.HasSpace = true;

				if (value is RtfElement)
				{
					attributeValue.Add((RtfElement) value);
				}
				else
				{
					attributeValue.Add(new TextRun(FormatValue(value)));
				}

				attributeGroup.Add(attributeName); 
				attributeGroup.Add(attributeValue);

				((RtfGroup3) parentGroup).Add(attributeGroup);
			} 
		}

		public override string ToString()
		{
			return base.ToString (); 
		}
	}
}
