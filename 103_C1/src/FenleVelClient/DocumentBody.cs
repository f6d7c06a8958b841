/*
 * Holds the top-level render objects of a print document in a collection created on first access,
 * and ties each inserted object to that document. The collection reports its changes back here
 * through ICollectionOwner. Only an insert into this body's own children collection does anything,
 * and it calls SetDocument on the new item. Native serialization writes the children under one
 * property id when the collection is not empty. On read, the document comes from the serializer's
 * parent object.
 */
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using System.Reflection;

namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[C1ClassSerialization]
	internal class DocumentBody : ICollectionOwner, IC1NativeSerializable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		private const int c_pidChildren = c_pidFirst;

		/// <summary>
		/// This constructor leaves _document unset, and NS_Deserialize fills it in from the
		/// serializer.
		/// </summary>
		private DocumentBody()
			:base()
		{
		}

		internal DocumentBody(C1PrintDocument document)
		{
			_document = document;
		}

		virtual internal void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteListPropIfNotEmpty(c_pidChildren, _children, OwnedCollectionBaseSerializer.Instance);
		}

		virtual internal void NS_Deserialize(C1ReaderBase reader)
		{
			// The owning document is taken from the serializer's parent object, not from the
			// stream.
			_document = (C1PrintDocument)reader.Serializer.ParentObject;
			while(reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		virtual internal void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch(reader.PropId)
			{
				case c_pidChildren:
					// The current _children, which may be null, is handed to ReadObject together
					// with the expected collection type.
					_children = (RenderObjectCollection)reader.ReadObject(_children, OwnedCollectionBaseSerializer.Instance, typeof(RenderObjectCollection));
					break;
			}
		}

		/// <summary>
		/// Detaches the collection's owner before dropping the reference, so the released
		/// collection no longer points back at this body.
		/// </summary>
		internal void Clear()
		{
			if(_children != null)
			{
				_children.Owner = null;
				_children = null;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1ParentReference]
		private C1PrintDocument _document;

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[XmlElement("Children")]
		[C1CollectionSerialization(false, true)]
		private RenderObjectCollection _children;

		public C1PrintDocument Document
		{
			get
			{
				return _document;
			}
		}

		public StackingRulesEnum Stacking
		{
			get
			{
				// Stacking is not stored here and reads through to the owning document.
				return _document.Stacking;
			}
		}

		public bool HasChildren
		{
			get
			{
				// Unlike Children, this check never creates the collection.
				return _children != null && _children.Count > 0;
			}
		}

		public RenderObjectCollection Children
		{
			get
			{
				if(_children == null)
					_children = new RenderObjectCollection(this);
				return _children;
			}
		}

		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
			// Inserts that come from any other sender are ignored, and an item that is not a
			// RenderObject makes the cast throw.
			if(sender == _children)
				((RenderObject)item).SetDocument(_document);
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
	}
}
