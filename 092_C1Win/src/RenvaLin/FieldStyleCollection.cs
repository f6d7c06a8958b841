/*
 * Keeps an ordered list of FieldStyle objects whose Style objects all come from one static
 * StyleContext shared by every collection. BindingList reports item property changes as list
 * changes. After any such change, the StyleField.All entry, if present, becomes the Parent of
 * every other item and its locally set values are copied into them. AddFieldStyle replaces an
 * existing entry for the same field, and ClearAll and ReadXml dispose the styles they drop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.BrateTra.Util.Styles;
using System.Xml;

namespace C1.Win.RenvaLin
{
	public class FieldStyleCollection : BindingList<FieldStyle>
	{
		private static StyleContext styleContext = new StyleContext();

        #region Overridden Members

		protected override void InsertItem(int index, FieldStyle item)
		{
			if (item != null)
			{
				// The new item records this collection as its owner before the base class raises
				// ListChanged, which then reapplies the parent style.
				item.Owner = this;
			}
			base.InsertItem(index, item);
		}

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			base.OnListChanged(e);
			this.ApplyParentStyle();
		}
        #endregion

        #region Members

		internal void WriteXml(XmlWriter writer, string elementName)
		{
			if (this.Count > 0)
			{
				writer.WriteStartElement(elementName);
				foreach (FieldStyle @style in base.Items)
				{
					@style.WriteXml(writer, "fieldStyles");
				}
				writer.WriteEndElement();
			}
		}

		internal void ReadXml(XmlNode parentNode)
		{
			this.ClearAll();
			foreach (XmlNode node in parentNode.ChildNodes)
			{
				if ((node.NodeType == XmlNodeType.Element) && (node.Name == "fieldStyles"))
				{
					FieldStyle @style = new FieldStyle();
					@style.ReadXml(node);
					base.Add(@style);
				}
			}
		}

		public FieldStyle AddFieldStyle(StyleField @field, string fieldName)
		{
			FieldStyle item = CreateFieldStyle(@field, fieldName);
			// An existing entry for the same field (and, for custom fields, the same name) is
			// removed and disposed before the new one is added.
			FieldStyle style2 = this[@field, fieldName];
			if (style2 != null)
			{
				base.Remove(style2);
				style2.Dispose();
			}
			base.Add(item);
			return item;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static FieldStyle CreateFieldStyle(StyleField @field, string fieldName)
		{
			return new FieldStyle(styleContext.AddStyle(), @field, fieldName);
		}

		internal static Style CreateStyle()
		{
			return styleContext.AddStyle();
		}

		internal void RemoveStyle(FieldStyle fieldStyle)
		{
			styleContext.RemoveStyle(fieldStyle.StyleName);
		}

		internal void ClearAll()
		{
			if (this.Count > 0)
			{
				// Items are copied out before Clear so that each can still be disposed once the
				// list no longer holds it.
				FieldStyle[] array = (FieldStyle[])System.Array.CreateInstance(typeof(FieldStyle), this.Count);
				this.Items.CopyTo(array, 0);
				this.Clear();
				for (int i = 0; i < array.Length; i++)
				{
					array[i].Dispose();
				}
			}
		}
		#endregion

        #region Internal Properties

		/// <summary>
		/// Returns the first match, or null when nothing matches. For fields other than CustomField
		/// the name is ignored, so each such field has one lookup slot.
		/// </summary>
		internal FieldStyle this[StyleField field, string fieldName]
		{
			get
			{
				foreach (FieldStyle style in base.Items)
				{
					if (style.Field == field)
					{
						if (field != StyleField.CustomField)
						{
							return style;
						}
						if (style.FieldName.Equals(fieldName))
						{
							return style;
						}
					}
				}
				return null;
			}
		}
		#endregion

        #region Private Methods

		private void ApplyParentStyle()
		{
			// Does nothing when there is no All entry; Parent links set on an earlier pass are not
			// cleared here.
			FieldStyle all = this[StyleField.All, null];
			if (all != null)
			{
				foreach (FieldStyle style2 in base.Items)
				{
					if (style2 != all)
					{
						style2.Parent = all;
						style2.InheritFrom(all);
					}
				}
			}
        }
        #endregion
    }
}
