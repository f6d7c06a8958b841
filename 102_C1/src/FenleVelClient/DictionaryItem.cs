using System;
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
	/// Abstract item with immutable Name property.
	/// Derive from this class to create your own Dictionary items.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]	
	[C1ClassSerialization(true)]
	internal abstract class DictionaryItem : IOwnedCollectionItem
	{
		/// <summary>
		/// Owner Dictionary object.
		/// </summary>
		[C1ParentReference]
		private Dictionary	_owner;
		/// <summary>
		/// Unique name of the DictionaryItem object.
		/// </summary>
		private string		_name;

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryItem"/> class.
		/// </summary>
		internal DictionaryItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryItem"/> class.
		/// </summary>
		/// <param name="name">Unique name of the object.</param>
		public DictionaryItem(string name)
		{
			// Only this constructor enforces a non-empty name; the parameterless one leaves the
			// name null until it is set, for example by deserialization.
			if(name == null || name.Length == 0)
			{
				throw new Exception("Name of DictionaryItem can't be null or empty.");
			}

			// save name
			_name = name;
		}

		/// <summary>
		/// Gets the Dictionary object that is the owner of the current DictionaryItem.
		/// </summary>
		public Dictionary Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Gets or sets the name of the DictionaryItem.
		/// </summary>
		[XmlAttribute("Name")]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// check name
				if(value == _name)
				{
					// Reassigning the current name returns before the owner check, which would
					// otherwise see the item's own name as a duplicate.
					return;
				}

				if(value == null || value.Length == 0)
				{
					throw new Exception("Name of DictionaryItem can't be null or empty.");
				}

				// An item outside any dictionary can take any non-empty name; uniqueness is
				// checked only when it joins a dictionary.
				if(_owner == null)
				{
					_name = value;
				}
				else
				{
					// check if dictionary has item with the same name
					_owner.CheckDictionaryItemName(this, value);

					// save name
					_name = value;
				}
			}
		}

		#region --- explicit implementation of IOwnedCollectionItem
		/// <summary>
		/// Gets the Dictionary object that is the owner of the current DictionaryItem.
		/// </summary>
		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				// Only the owning collection should set this; the cast throws if the owner is
				// anything but a Dictionary.
				_owner = (Dictionary)value;
			}
		}
		#endregion
	}
}
