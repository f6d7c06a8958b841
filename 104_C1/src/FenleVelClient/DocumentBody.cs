/*
 * Holds a document's top-level render objects and ties them to that document. Children creates the
 * RenderObjectCollection on first access with this body as its collection owner. OnInsert then
 * hands the owning document to each render object inserted into that collection. Native
 * serialization writes the collection under a single property code, and on reading takes the
 * document from the parent object before the collection is read.
 */
using System;
using C1.FenleVelClient;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	#region DocumentBody

	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DocumentBody : ICollectionOwner, IC1NativeSerializable
	{
		#region fields
#pragma warning disable 649
        [Serialization.C1ParentReference]
        private C1PrintDocument _document;

        [Serialization.C1CollectionSerialization(false, true)]
        [System.Xml.Serialization.XmlElement("Children")]
		[Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        private RenderObjectCollection _children;
#pragma warning restore 649

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;

        private enum PropId
		{
			Children = c_pidFirst,
		}

        #endregion fields

        #region constructor

        private DocumentBody()
		{
		}
		internal DocumentBody(C1PrintDocument document)
		{
			_document = document;
		}
		#endregion constructor

		#region overrides

		#region NativeSerialization
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// An empty or missing collection writes nothing, so on reading _children stays null
			// until Children creates it.
			writer.WriteListPropIfNotEmpty((int)PropId.Children, _children, OwnedCollectionBaseSerializer.Instance, false);
		}
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{	
			_document = (C1PrintDocument)reader.Serializer.ParentObject;
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			PropId propId = (PropId)reader.PropId;
			switch (propId)
			{
				case PropId.Children:
					// Passes any existing collection and the expected type to ReadObject and
					// stores what it returns.
					_children = (RenderObjectCollection)reader.ReadObject(_children, OwnedCollectionBaseSerializer.Instance, typeof(RenderObjectCollection));
					break;					
			}
		}
		#endregion NativeSerialization
		#endregion overrides

		#region internal methods
		internal void Clear()
		{
			if (_children != null)
			{
				// Detaches the collection from this body before dropping it, so this body stops
				// acting as its owner.
				_children.Owner = null;
				_children = null;
			}
		}

		#endregion internal methods

		#region properties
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
				// Passes through the document's setting, so a document has to be set first.
				return _document.Stacking;
			}
		}
		public bool HasChildren
		{
			get
			{
				// Checks the field rather than Children, so asking does not create an empty
				// collection.
				return _children != null && _children.Count > 0;
			}
		}
		public RenderObjectCollection Children
		{
			get
			{
				// Created lazily with this body as owner, so inserts into it reach OnInsert below.
				if (_children == null)
					_children = new RenderObjectCollection(this);
				return _children;
			}
		}
		#endregion properties

		#region ICollectionOwner Members
		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(Object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
			// Reacts only to its own children collection and gives each inserted render object
			// this body's document.
			if (sender == _children)
			{
				((RenderObject)item).SetDocument(_document);
			}
		}

		void ICollectionOwner.OnInsertComplete(Object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(Object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(Object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(Object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(Object sender, int index, object oldValue, object newValue)
		{
		}

		#endregion

		#region IC1NativeSerializable Members

		void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			this.NS_Serialize(writer);
		}
		void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			this.NS_Deserialize(reader);
		}

		#endregion
	}
	#endregion DocumentBody
}
