/*
 * Defines named anchors that carry an optional description and arbitrary user data, a text variant
 * that adds an integer position, and a list type that can look anchors up by name. Each value is
 * serialized under a numeric property id. Deserialization reads properties in a loop and sends
 * each one to the virtual NS_DeserializeProp. A subclass handles its own ids there and passes any
 * other id to the base class. C1AnchorText uses ids from 1001 so they stay apart from the base ids
 * 1 to 3.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	// C1Anchor
	[DoNotObfuscate]
	[C1ClassSerialization(true)]
	internal class C1Anchor : IC1NativeSerializable
	{
		[XmlAttribute("Name")]
		string				name;

		[XmlAttribute("Description")]
		string				description;

		[XmlElement("UserData")]
		[C1IgnoreDeserializeError]
		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[C1CheckSerializable]
		object				userData;

		/// <summary>
		/// This is the first property id of this class. C1AnchorText hides it with its own value of
		/// 1001.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int	c_pidFirst = 1;
		
		const int PID_NAME =		1;
		const int PID_DESCRIPTION =	2;
		const int PID_USERDATA =	3;

		// Default CTOR
		public C1Anchor()
		{
		}

		public C1Anchor(string name)
		{
			this.name = name;
		}

		public C1Anchor(string name, string description)
		{
			this.name = name;
			this.description = description;
		}
		
		public C1Anchor(string name, string description, object userData)
		{
			this.name = name;
			this.description = description;
			this.userData = userData;
		}

		// INativeSerialize implementation ------------------------------
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// Empty strings and null user data go through the IfNotEmpty and IfNotNull writers.
			// Fields that are missing on reading stay null, and the Name and Description getters
			// turn null into empty strings.
			writer.WriteStringPropIfNotEmpty(PID_NAME, name);
			writer.WriteStringPropIfNotEmpty(PID_DESCRIPTION, description);
			writer.WriteObjectPropIfNotNull(PID_USERDATA, userData, false, false);
		}
		
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// Reads until the reader reports no further property. Each property goes through the
			// virtual dispatcher, so a subclass override sees it first.
			while (reader.ReadProp()) 
			{
				NS_DeserializeProp(reader);
			}
		}
		
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			// must delegate to the BASE, there are no base class here -- do nothing
			switch (reader.PropId) 
			{
			// Any id not listed here is ignored, which makes this the end of the subclass
			// delegation chain.
			case PID_NAME:
				name = reader.ReadString();
				break;
			case PID_DESCRIPTION:
				description = reader.ReadString();
				break;
			case PID_USERDATA:
				userData = reader.ReadObject(null, null, null);
				break;
			}
		}

		public string Name
		{
			get
			{
				// Returns an empty string for a null name, so FindByName("") also matches anchors
				// created without a name.
				return name != null ? name : string.Empty;
			}
		}
		
		public string Description
		{
			get
			{
				return description != null ? description : string.Empty;
			}
		}

		public object UserData
		{
			get
			{
				return userData;
			}
		}

		// IC1NativeSerializable members
		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}
		
		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
	} // class C1Anchor
	
	
	// C1AnchorText
	[DoNotObfuscate]
	internal class C1AnchorText : C1Anchor
	{
		[XmlAttribute("Position")]
		int		position;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;
		/// <summary>
		/// This id is handled in this class's NS_DeserializeProp before any delegation to the base.
		/// </summary>
		const int PID_POSITION = 1001;

		// Default CTOR
		public C1AnchorText()
		{
		}
		
		public C1AnchorText(string name) : base(name)
		{
		}
		
		public C1AnchorText(string name, string description) : base(name, description)
		{
		}
		
		public C1AnchorText(string name, string description, object userData) : base(name, description, userData)
		{
		}

		public C1AnchorText(string name, int position) : base(name)
		{
			this.position = position;
		}
		
		public C1AnchorText(string name, string description, int position) : base(name, description)
		{
			this.position = position;
		}
		
		public C1AnchorText(string name, string description, object userData, int position) : base(name, description, userData)
		{
			this.position = position;
		}

		// INativeSerialize implementation ------------------------------
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// Base properties are written before the position, with zero given as the position's
			// default value.
			writer.WriteIntProp(PID_POSITION, position, 0);
		}
		
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId) 
			{
			case PID_POSITION:
				position = reader.ReadInt();
				break;

			// Ids other than the position, such as 1 to 3, go to the base so that name,
			// description and user data are still read.
			default:
				base.NS_DeserializeProp(reader);
				break;
			}
		}

		public int Position
		{
			get
			{
				return position;
			}
		}
	} // class C1AnchorText

	// C1AnchorCollection
	[DoNotObfuscate]
	internal class C1AnchorCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Returns the new item's index, which is always the last slot. Example: adding to a list
		/// of 3 returns 3.
		/// </summary>
		public int Add(C1Anchor anchor)
		{
			this.InnerList.Add(anchor);
			return this.InnerList.Count - 1;
		}
		
		public void Insert(int index, C1Anchor anchor)
		{
			InnerList.Insert(index, anchor);
		}

		public void Remove(C1Anchor anchor)
		{
			InnerList.Remove(anchor);
		}

		public int IndexOf(C1Anchor anchor)
		{
			return InnerList.IndexOf(anchor);
		}
		
		/// <summary>
		/// Scans in list order and returns the first anchor whose Name equals the argument by
		/// string ==, or null when none matches. A null argument never matches, because Name is
		/// never null.
		/// </summary>
		public C1Anchor FindByName(string anchorName)
		{
			foreach (C1Anchor anchor in this)
			{
				if (anchor.Name == anchorName)
					return anchor;
			}
			return null;
		}
		
		public C1Anchor this[int index]
		{
			get{ return (C1Anchor)this.InnerList[index]; }
			set{ this.InnerList[index] = value; }
		}
	} // class C1AnchorCollection
} // namespace C1.FenleVelClient
