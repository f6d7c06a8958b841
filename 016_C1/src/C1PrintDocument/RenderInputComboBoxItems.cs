/*
 * Collection of combo box items, optionally linked to the combo box info that owns it. For
 * serialization, it encodes the item type as the short tag `"i"` and decodes that tag back.
 */
using System;
using System.Xml.Serialization;
using C1.Util.Xml.Serialization;
using System.ComponentModel;

namespace C1.C1PrintDocument
{
	public class RenderInputComboBoxItems : GeneralCollection, IMemberTypeEncoder
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputComboBoxItems()
		{
		}
		
		internal RenderInputComboBoxItems(InputInfoComboBox owner)
		{
			this.owner = owner;
		}
		
		protected override Type GetItemTypeInternal()
		{
			return typeof(RenderInputComboBoxItem);
		}
		
		internal InputInfoComboBox OwningComboBox
		{
			get {return owner;}
			set {owner = value;}
		}
		public RenderInputComboBoxItem Add(string text)
		{
			RenderInputComboBoxItem item = new RenderInputComboBoxItem(text);
			base.Add(item);
			return item;
		}

		public InputInfoComboBox Owner
		{
			get{return owner;}
		}
		
		// private implementation
		
		string IMemberTypeEncoder.TypeToString(object value)
		{
			// Uses an exact type match, so subclasses of the item type encode as null.
			Type t = value.GetType();
			if (t == typeof(RenderInputComboBoxItem))
				return "i";
			return null;
		}
		Type IMemberTypeEncoder.StringToType(string t)
		{
			// `IsInterned` yields null when no interned copy exists, and the switch then falls
			// through to null; `"i"` always has one because the literal below is interned.
			switch (string.IsInterned(t))
			{
				case "i":
					return typeof(RenderInputComboBoxItem);
			}
			return null;
		}

		private InputInfoComboBox owner;
	}
}
