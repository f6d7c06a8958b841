/*
 * Describes the reading of a value of a given object type from a source given as text. IsSame
 * requires the same class, the same source description and the same Type, and Description combines
 * both into a readable sentence.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class OperationParseValue : OperationBase
	{
		#region Fields

		[XmlAttribute("ValueDesc")]
		private string _valueDesc;

		[XmlAttribute("ObjectType")]
		private Type _objectType;

		#endregion Fields

		#region Constructors

		internal OperationParseValue()
		{
		}

		public OperationParseValue(Type objectType, string valueDesc)
		{
			_objectType = objectType;
			_valueDesc = valueDesc;
		}

		#endregion Constructors

		#region Methods

		public override bool IsSame(OperationBase other)
		{
			if (base.IsSame(other))
			{
				var _other = other as OperationParseValue;
				if (_other != null)
				{
					if (_valueDesc == _other._valueDesc)
						return _objectType == _other._objectType;
				}
			}
			return false;
		}

		#endregion Methods

		#region Properties

		public Type ObjectType
		{
			get { return _objectType; }
		}

		public string ValueDesc
		{
			get { return _valueDesc; }
		}

		#endregion Properties

		#region Overrides

		public override string Description
		{
			// Uses the short Name rather than FullName, so a List<int> type reads as "List`1".
			get { return "Read [" + _objectType.Name + "] object, from " + _valueDesc + "."; }
		}

		#endregion Overrides
	}
}
