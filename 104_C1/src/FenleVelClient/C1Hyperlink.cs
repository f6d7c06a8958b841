/*
 * Defines hyperlinks that pair a link target with status text, user data and a state. They are
 * serialized by property id in the same pattern as the other native-serializable types: write each
 * set field, then read properties in a loop through a virtual per-property dispatcher. Convenience
 * constructors build the target from a render object, a paragraph object or an anchor name.
 * C1LinkTarget is the abstract base for targets, and its serialization hooks do nothing until a
 * subclass overrides them. C1LinkTargetUser adds no members of its own.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	// C1Hyperlink
	[DoNotObfuscate]
	[C1ClassSerialization(true)]
	internal class C1Hyperlink : ICloneable, IC1NativeSerializable
	{
		[XmlAttribute("StatusText")]
		string				statusText;
		
		[XmlElement("LinkTarget")]
		C1LinkTarget		linkTarget;
		
		[C1IgnoreDeserializeError]
		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[C1CheckSerializable]
		[XmlElement("UserData")]
		object				userData;
		
		/// <summary>
		/// Names the state a new hyperlink is expected to start in. The field's DefaultValue
		/// attribute repeats the same value.
		/// </summary>
		internal const C1HyperlinkStateEnum c_DefState = C1HyperlinkStateEnum.Normal;
		[DefaultValue(C1HyperlinkStateEnum.Normal)]
		[XmlAttribute("State")]
		C1HyperlinkStateEnum state;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		
		const int PID_STATUSTEXT =	2;
		const int PID_LINKTARGET =	3;
		const int PID_USERDATA =	4;
		const int PID_STATE =		5;

		// Default CTOR
		public C1Hyperlink()
		{
		}

		// RenderObject -> C1LinkTargetDocumentLocation
		public C1Hyperlink(RenderObject renderObject)
		{
			this.linkTarget = new C1LinkTargetDocumentLocation(renderObject);
		}

		public C1Hyperlink(ParagraphObject paragraphObject)
		{
			this.linkTarget = new C1LinkTargetDocumentLocation(paragraphObject);
		}

		public C1Hyperlink(C1LinkTarget linkTarget)
		{
			this.linkTarget = linkTarget;
		}

		public C1Hyperlink(C1LinkTarget linkTarget, string statusText)
		{
			this.linkTarget = linkTarget;
			this.statusText = statusText;
		}
		
		public C1Hyperlink(C1LinkTarget linkTarget, string statusText, object userData)
		{
			this.linkTarget = linkTarget;
			this.statusText = statusText;
			this.userData = userData;
		}
		
		public C1Hyperlink(string anchorName)
		{
			this.linkTarget = new C1LinkTargetAnchor(anchorName);
		}
		
		// INativeSerialize implementation ------------------------------
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(PID_STATUSTEXT, statusText);
			writer.WriteObjectPropIfNotNull(PID_LINKTARGET, linkTarget, false, true);
			writer.WriteObjectPropIfNotNull(PID_USERDATA, userData, false, false);
			// The state is written as its integer value, with zero given as the default.
			writer.WriteEnumProp(PID_STATE, (int)state, 0);
		}
		
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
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
				case PID_STATUSTEXT:
					statusText = reader.ReadString();
					break;
				case PID_LINKTARGET:
					linkTarget = (C1LinkTarget)reader.ReadObject(null, null, null);
					break;
				case PID_USERDATA:
					userData = reader.ReadObject(null, null, null);
					break;
				case PID_STATE:
					// ReadEnum's integer is cast directly, so a value with no named member still
					// becomes the state.
					state = (C1HyperlinkStateEnum)reader.ReadEnum();
					break;
			}
		}
		
		// ---------------------- public members ----------------------
		public void AssignFrom(C1Hyperlink source)
		{
			// Copies field references, so the target and any reference-type user data end up
			// shared between both hyperlinks rather than duplicated.
			statusText = source.statusText;
			linkTarget = source.linkTarget;
			userData = source.userData;
			state = source.state;
		}

		public C1Hyperlink Clone()
		{
			// The clone is shallow because it is built through AssignFrom: changing its target
			// object also changes the original's.
			C1Hyperlink clone = new C1Hyperlink();
			clone.AssignFrom(this);
			return clone;
		}

		// properties
		public string StatusText
		{
			get
			{
				// Returns an empty string for a null status text, the same rule the anchor
				// properties use.
				return statusText != null ? statusText : string.Empty;
			}
			set
			{
				this.statusText = value;
			}
		}
		public C1LinkTarget LinkTarget
		{
			get
			{
				return linkTarget;
			}
			set
			{
				this.linkTarget = value;
			}
		}
		public object UserData
		{
			get
			{
				return userData;
			}
			set
			{
				this.userData = value;
			}
		}
		public C1HyperlinkStateEnum State
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}

		// ICloneable members
		object ICloneable.Clone()
		{
			return Clone();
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
	} // class C1Hyperlink
	
	
	// C1LinkTarget polymorphic
	[DoNotObfuscate]
	[C1ClassSerialization(true)]
	internal abstract class C1LinkTarget : IC1NativeSerializable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		
		// Default CTOR
		public C1LinkTarget()
		{
		}
		
		// INativeSerialize implementation ------------------------------
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
		}
		
		/// <summary>
		/// Reads until the reader reports no further property, handing each to NS_DeserializeProp.
		/// In this base class every property is ignored unless a subclass overrides the dispatcher.
		/// </summary>
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp()) 
			{
				NS_DeserializeProp(reader);
			}
		}
		
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{			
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

	} // class C1LinkTarget


	// C1LinkTargetUser
	[DoNotObfuscate]
	internal class C1LinkTargetUser : C1LinkTarget
	{
		// Default CTOR
		public C1LinkTargetUser()
		{
		}
		
	} // class C1LinkTargetUser
}
