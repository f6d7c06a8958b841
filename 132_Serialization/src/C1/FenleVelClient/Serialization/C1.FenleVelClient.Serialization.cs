using System;
using System.ComponentModel;

namespace C1.FenleVelClient.Serialization
{
	/// <summary>
	/// Define how to serialize a member in OpenXml format.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
	AllowMultiple = false), EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class C1OpenXmlSerializationAttribute : Attribute
	{
		#region Fields

		/// <summary>
		/// Null unless the single-string constructor set it; when AutoPartName is used this stays
		/// null, so readers must check AutoPartName before relying on PartName.
		/// </summary>
		private string _partName;
		/// <summary>
		/// Stays false unless the two-argument constructor sets it, so the fixed-name constructors
		/// never request a generated name.
		/// </summary>
		private bool _autoPartName;
		private string _autoPartNamePath;

		#endregion

		#region Constructors

		/// <summary>
		/// Construct a instance of <see cref="C1OpenXmlSerializationAttribute"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1OpenXmlSerializationAttribute()
		{
		}

		/// <summary>
		/// Construct a instance of <see cref="C1OpenXmlSerializationAttribute"/>
		/// </summary>
		/// <param name="partName">Part name in OpenXml format</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1OpenXmlSerializationAttribute(string partName)
		{
			// No check is made here, so a null or empty part name is stored as given.
			_partName = partName;
		}

		/// <summary>
		/// Construct a instance of <see cref="C1OpenXmlSerializationAttribute"/>
		/// </summary>
		/// <param name="autoPartName">Whether to automatically generate a part name in OpenXml format</param>
		/// <param name="autoPartNamePath">The auto generated part name can generate more easily if you indicate the prefix path.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1OpenXmlSerializationAttribute(bool autoPartName, string autoPartNamePath)
		{
			// Passing false still selects this constructor, leaving PartName null and AutoPartName
			// false, the same state as the parameterless constructor apart from the path.
			_autoPartName = autoPartName;
			// Stored as given; it may be null even when autoPartName is true.
			_autoPartNamePath = autoPartNamePath;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a string represent the part name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string PartName
		{
			get
			{
				return _partName;
			}
		}

		/// <summary>
		/// Gets a bool indicate whether to automatically generate a part name
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AutoPartName
		{
			get
			{
				return _autoPartName;
			}
		}

		/// <summary>
		/// Gets a string represent the part name path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string AutoPartNamePath
		{
			get
			{
				return _autoPartNamePath;
			}
		}

		#endregion
	}

	/// <summary>
	/// Define whether ignore serializing a member.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false),
	EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class C1SerializeIgnoreAttribute : Attribute
	{
		#region Constructors

		/// <summary>
		/// Construct a instance of <see cref="C1SerializeIgnoreAttribute"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1SerializeIgnoreAttribute()
		{
		}

		#endregion
	}
}
