/*
 * Describes the reading of a PDF object, identified by its object ID and a description such as a
 * type's full name. Two such operations count as the same only when they are of the same class and
 * both the ID and the description match; Description turns the pair into a readable sentence.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class OperationParseObj : OperationBase
	{
		#region Fields

		[XmlAttribute("ObjID")]
		private PdfObjID _objID;

		[XmlAttribute("ObjectDesc")]
		private string _objectDesc;

		#endregion Fields

		#region Constructors

		internal OperationParseObj()
		{
		}

		public OperationParseObj(string objectDesc, PdfObjID objID)
		{
			_objectDesc = objectDesc;
			_objID = objID;
		}

		/// <summary>
		/// The type's full name becomes the description, so this matches an operation built from
		/// the same name as text.
		/// </summary>
		public OperationParseObj(Type objectType, PdfObjID objID)
			: this(objectType.FullName, objID)
		{
		}

		#endregion Constructors

		#region Methods

		public override bool IsSame(OperationBase other)
		{
			if (base.IsSame(other))
			{
				var _other = other as OperationParseObj;
				if (_other != null)
				{
					// The descriptions are compared only once the IDs compare equal.
					if (_objID == _other._objID)
						return _objectDesc == _other._objectDesc;
				}
			}
			return false;
		}

		#endregion Methods

		#region Properties

		public string ObjectDesc
		{
			get { return _objectDesc; }
		}

		public PdfObjID ObjID
		{
			get { return _objID; }
		}

		#endregion Properties

		#region Overrides

		public override string Description
		{
			// Produces text of the form "Read [desc] object, ID = id.", with the ID rendered by
			// String.Format.
			get { return String.Format("Read [{0}] object, ID = {1}.", _objectDesc, _objID); }
		}

		#endregion Overrides
	}
}
