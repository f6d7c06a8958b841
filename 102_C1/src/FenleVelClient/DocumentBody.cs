using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.Reflection;
using System.Drawing.Design;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Represents the main body of the C1PrintDocument.
	/// </summary>
	/// <remarks>The DocumentBody object is the root object of the C1PrintDocument object, it serves as a container for the <see cref="Children"/> collection.</remarks>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	[C1ClassSerialization(true)]
	internal class DocumentBody : ICollectionOwner
	{
		/// <summary>
		/// Parent document.
		/// </summary>
		[C1ParentReference]
		private C1PrintDocument			_document;
		/// <summary>
		/// Child render objects.
		/// </summary>
		[XmlElement("Children")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1CollectionSerialization(false, true)]
		private RenderObjectCollection/* of RenderObject*/	_children;

		/// <summary>
		/// For internal use (C1PrintDocument serialization support).
		/// </summary>
		private DocumentBody()
		{
		}

		#region internal methods
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentBody"/> class.
		/// </summary>
		/// <param name="document">Parent document.</param>
		internal DocumentBody(C1PrintDocument document)
		{
			// save document reference
			_document = document;
		}

		internal void Clear()
		{
			// detach from document
			if(_children != null)
			{
				// Detaches the collection from this body before dropping it, so later changes no
				// longer reach the body.
				_children.OwnerInt = null;
				// remove reference
				_children = null;
			}
		}
		#endregion

		#region public properties

		/// <summary>
		/// Gets the Document object with which RenderObject objects are associated.
		/// </summary>
		public C1PrintDocument Document
		{
			get
			{
				return _document;
			}
		}

		/// <summary>
		/// Gets the StackingRulesEnum enumeration that specifies how the child RenderObject objects in the Children collection are stacked within the document.
		/// </summary>
		public StackingRulesEnum Stacking
		{
			get
			{
				// Throws NullReferenceException on the private constructor's instance until the
				// parent reference is set.
				return _document.Stacking;
			}
		}
		/// <summary>
		/// Gets a value indicating whether there are RenderObject objects in the Children collection.
		/// </summary>
		/// <value><lang cref="true"/> if there are RenderObject objects in the Children collection; otherwise, <lang cref="false"/>.</value>
		public bool HasChildren
		{
			get
			{
				return (_children != null && _children.Count > 0);
			}
		}

		/// <summary>
		/// Gets the RenderObjectCollection that contains all of the objects to be rendered in the RenderDocument.
		/// </summary>
		public RenderObjectCollection/* of RenderObject*/ Children
		{
			get
			{
				// check
				if(_children == null)
				{
					// create children
					_children = new RenderObjectCollection(this);
				}
				// Created lazily, so HasChildren stays false and nothing is allocated until
				// children are requested.
				return _children;
			}
		}
		#endregion
		
		#region explicit implementation of ICollectionOwner
		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
			// Gives each inserted render object the parent document before it is stored.
			if(sender == _children)
				((RenderObject)item).SetDocument(_document);
		}

		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		void ICollectionOwner.OnClear(object sender)
		{
		}

		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		void ICollectionOwner.OnClearComplete(object sender)
		{
		}
		#endregion
	}
}
