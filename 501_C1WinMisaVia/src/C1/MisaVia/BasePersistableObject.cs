// The base of every object a storage keeps (appointments, labels, statuses, resources, contacts,
// categories): written from its callers (Appointment, the mapping collections, the storages, the
// exchangers); no part declares it. It holds the key (Id and Index), the edit session, the change
// notices and the XML and binary forms of the key.
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Xml;

namespace C1.MisaVia
{
	/// <summary>
	/// The base class of the objects that a storage keeps and binds to a data source.
	/// </summary>
	[Serializable]
	public abstract class BasePersistableObject : INotifyPropertyChanged, IEditableObject, ISerializable
	{
		Guid _id = Guid.Empty;
		int _index = -1;
		object _tag;
		bool _isEdit;
		bool _editChanged;

		/// <summary>Creates an object with a new Id.</summary>
		protected BasePersistableObject()
		{
			_id = Guid.NewGuid();
		}

		/// <summary>Restores the key from serialized data.</summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected BasePersistableObject(SerializationInfo info, StreamingContext context)
		{
			_id = (Guid)info.GetValue("id", typeof(Guid));
			_index = info.GetInt32("index");
		}

		#region events
		/// <summary>Occurs when a property value changes.</summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Raised once an edit session or a property change is over.</summary>
		[field: NonSerialized]
		internal event EventHandler Changed;
		#endregion

		#region key
		/// <summary>Gets or sets the unique identifier of the object.</summary>
		[Browsable(false)]
		public Guid Id
		{
			get { return _id; }
			set
			{
				if (_id != value)
				{
					_id = value;
					OnPropertyChanged("Id");
				}
			}
		}

		/// <summary>Gets or sets the integer key of the object (-1 when it has none).</summary>
		[Browsable(false)]
		public int Index
		{
			get { return _index; }
			set
			{
				if (_index != value)
				{
					_index = value;
					OnPropertyChanged("Index");
				}
			}
		}

		[NonSerialized]
		ItemsMapTableRow _sourceItemMap;

		/// <summary>The row that links the object to its data source item (set by the storage).</summary>
		internal ItemsMapTableRow BaseSourceItemMap
		{
			get { return _sourceItemMap; }
		}

		internal void SetBaseSourceItemMap(ItemsMapTableRow row)
		{
			_sourceItemMap = row;
		}

		/// <summary>Gets or sets any data the application keeps with the object.</summary>
		[Browsable(false)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>Sets the Id without a change notice.</summary>
		internal void SetId(Guid id)
		{
			_id = id;
		}

		/// <summary>Sets the Index without a change notice.</summary>
		internal void SetIndex(int index)
		{
			_index = index;
		}

		internal void InternalSetId(Guid id)
		{
			SetId(id);
		}

		internal void InternalSetIndex(int index)
		{
			SetIndex(index);
		}
		#endregion

		#region edit session
		/// <summary>True between BeginEdit and EndEdit or CancelEdit.</summary>
		[Browsable(false)]
		public bool IsEdit
		{
			get { return _isEdit; }
		}

		/// <summary>Starts an edit session: change notices are held until it ends.</summary>
		public virtual void BeginEdit()
		{
			BeginEditInternal();
		}

		internal void BeginEditInternal()
		{
			if (!_isEdit)
			{
				_isEdit = true;
				_editChanged = false;
			}
		}

		/// <summary>Ends the edit session and tells of the changes made in it.</summary>
		public void EndEdit()
		{
			EndEdit(true);
		}

		/// <summary>Ends the edit session; a change made in it is told when <paramref name="canRaiseChangeNotification"/> is set.</summary>
		protected virtual void EndEdit(bool canRaiseChangeNotification)
		{
			if (!_isEdit)
				return;
			_isEdit = false;
			bool changed = _editChanged;
			_editChanged = false;
			if (changed && canRaiseChangeNotification)
				OnChanged();
		}

		/// <summary>Leaves the edit session without telling of its changes.</summary>
		public virtual void CancelEdit()
		{
			_isEdit = false;
			_editChanged = false;
		}
		#endregion

		#region notification
		/// <summary>Tells that a property changed; inside an edit session the notice waits for EndEdit.</summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (_isEdit)
			{
				_editChanged = true;
			}
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			if (!_isEdit)
				OnChangedCore();
		}

		/// <summary>Tells the owner that the object changed.</summary>
		internal virtual void OnChanged()
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(String.Empty));
			OnChangedCore();
		}

		void OnChangedCore()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
		#endregion

		#region xml
		/// <summary>Reads the object from an XML node.</summary>
		public virtual bool FromXml(XmlNode node)
		{
			using (TextReader tr = new StringReader(node.OuterXml))
			using (XmlReader reader = XmlReader.Create(tr, XmlStorageFormat.ReaderSettings))
			{
				return FromXml(reader);
			}
		}

		/// <summary>Reads the object from an XML reader placed before its element; the base reads the key
		/// (the Gantt view's objects, which keep their own XML form, do not override it).</summary>
		public virtual bool FromXml(XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element)
				reader.MoveToContent();
			string id = reader.GetAttribute("Id");
			if (id == null)
				return false;
			SetId(new Guid(id));
			string index = reader.GetAttribute("Index");
			if (index != null)
				SetIndex(int.Parse(index, CultureInfo.InvariantCulture));
			return true;
		}

		/// <summary>Writes the object as an XML element; the base writes the key.</summary>
		public virtual void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement(GetType().Name);
			writer.WriteAttributeString("Id", _id.ToString());
			writer.WriteAttributeString("Index", _index.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		/// <summary>Writes the object as an XML string.</summary>
		public string ToXml()
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb, XmlStorageFormat.WriterSettings))
			{
				ToXml(writer);
			}
			return sb.ToString();
		}

		#endregion

		/// <summary>A text made fit for an iCal value that ends at a colon: colons and line breaks become spaces, commas and semicolons are escaped.</summary>
		internal static string GetValidString(string text)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			return text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ').Replace(':', ' ').Replace(",", "\\,").Replace(";", "\\;");
		}

		#region ISerializable
		/// <summary>Writes the key into serialized data.</summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("id", _id);
			info.AddValue("index", _index);
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
		}
		#endregion
	}
}
