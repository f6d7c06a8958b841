/*
 * One combo box entry holding display text and an arbitrary user-data object. When the item
 * belongs to a collection, changes to `Text` or `UserData` are reported to it before and after the
 * change, tagged with the item's index. Items outside a collection change silently. The `Xml*`
 * properties bypass these notifications for serialization.
 */
using System;
using System.Windows.Forms;
using C1.C1PrintDocument.DocEngine.Src;
using System.ComponentModel;
using System.Xml.Serialization;


namespace C1.C1PrintDocument
{
	public class RenderInputComboBoxItem : CollectionItem, ICopyAssignable
	{
		public const string c_TextProperty = "Text";
		public const string c_UserDataProperty = "UserData";

		public RenderInputComboBoxItem()
		{
		}
		public RenderInputComboBoxItem(string text)
		{
			this.text = text;
		}
		public RenderInputComboBoxItem(string text, object userData)
		{
			this.text = text;
			this.userData = userData;
		}
		
		/// <summary>
		/// Notification is skipped when `Owner` is null, so a detached item can be edited freely.
		/// </summary>
		protected virtual void BeforeChangeProperty(string propertyName, object oldValue, object newValue)
		{
			if (Owner != null)
			{
				Owner.NotifyItemPropertyChange(false, Index, new PropertyChangeEventArgs(propertyName, false, oldValue, newValue));
			}
		}
		protected virtual void AfterChangeProperty(string propertyName, object oldValue, object newValue)
		{
			if (Owner != null)
			{
				Owner.NotifyItemPropertyChange(true, Index, new PropertyChangeEventArgs(propertyName, true, oldValue, newValue));
			}
		}
		/// <summary>
		/// Goes through the public setters, so an owned item raises two change notifications per
		/// property.
		/// </summary>
		public virtual void AssignFrom(RenderInputComboBoxItem source)
		{
			Text = source.Text;
			UserData = source.UserData;
		}
		/// <summary>
		/// Returns the raw text, so a combo box showing the item object displays this text.
		/// </summary>
		public override string ToString()
		{
			return text;
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenderInputComboBoxItems Owner
		{
			get
			{
				// Casts the base `Collection`, giving null when the item is not in any collection.
				return (RenderInputComboBoxItems) Collection;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get
			{
				return text;
			}
			// Notifies on every assignment, even when the new text equals the old one.
			set
			{
				string oldValue = text;
				BeforeChangeProperty(c_TextProperty, oldValue, value);
				text = value;
				AfterChangeProperty(c_TextProperty, oldValue, value);
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object UserData
		{
			get
			{
				return userData;
			}
			set
			{
				object oldValue = userData;
				BeforeChangeProperty(c_UserDataProperty, oldValue, value);
				userData = value;
				AfterChangeProperty(c_UserDataProperty, oldValue, value);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute("t")]
		[System.ComponentModel.DefaultValue("")]
		public string XmlText
		{
			get {return text;}
			set {text = value;}
		}
		/// <summary>
		/// The user data is written with its assembly-qualified type name so it can be re-created
		/// on load.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlElement("u")]
		[C1.Util.Xml.Serialization.TypeSerialization(C1.Util.Xml.Serialization.TypeSerialization.AssemblyQualifiedName)]
		[System.ComponentModel.DefaultValue(null)]
		public object XmlUserData
		{
			get {return userData;}
			set {userData = value;}
		}
		/// <summary>
		/// Sources that are not combo box items are ignored without error.
		/// </summary>
		void ICopyAssignable.AssignFrom(object source)
		{
			if (source is RenderInputComboBoxItem)
				AssignFrom((RenderInputComboBoxItem) source);
		}
		
		// data members
		
		private string text = string.Empty;
		private object userData = null;
	}
	
}
