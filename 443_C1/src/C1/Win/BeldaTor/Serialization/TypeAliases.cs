namespace C1.Win.BeldaTor.Serialization
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// <see cref="TypeAlias"/> class represents a serialized type alias.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class TypeAlias
	{
		private Type _type;
		private string _alias;
		private int _id;

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeAlias"/> class.
		/// </summary>
		/// <param name="type">The serialized type.</param>
		/// <param name="alias">The serialized type name.</param>
		/// <param name="id">The ID util for serialization.</param>
		public TypeAlias(Type type, string alias, int id)
		{
			_type = type;
			_alias = alias;
			_id = id;
		}

		/// <summary>
		/// Gets the serialized type.
		/// </summary>
		public Type Type
		{
			get
			{
				return _type;
			}
		}

		/// <summary>
		/// Gets the serialized type name.
		/// </summary>
		public string Alias
		{
			get
			{
				return _alias;
			}
		}

		/// <summary>
		/// Gets the ID util.
		/// </summary>
		public int Id
		{
			get
			{
				return _id;
			}
		}
	}

	/// <summary>
	/// <see cref="TypeAliases"/> class represents a serialized type aliases.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class TypeAliases
	{
		private Dictionary<string, Type> _aliasToType = new Dictionary<string, Type>();
		private Dictionary<int, Type> _idToType = new Dictionary<int, Type>();
		private Dictionary<Type, TypeAlias> _typeToAlias = new Dictionary<Type, TypeAlias>();

		/// <summary>
		/// Registers a serialized type name to type mapping. The type alias should be unique.
		/// </summary>
		/// <param name="type">The type to map.</param>
		/// <param name="alias">The serialized type name.</param>
		/// <param name="id">The ID util for serialization.</param>
		public void RegisterTypeAlias(Type type, string alias, int id)
		{
			// Locks on the instance, so every lookup and registration on one registry is
			// serialised.
			lock (this)
			{
				// One type may have several comma-separated aliases; all of them resolve to the
				// type, but only the first is stored for writing.
				string[] aliases = alias.Split(',');

				// All checks run before any entry is added, so a rejected registration leaves the
				// three maps unchanged.
				foreach (string nextAlias in aliases)
				{
					if (_aliasToType.ContainsKey(nextAlias))
					{
						throw new Exception(
							string.Format(DevStrings.AliasAlreadyUsed, nextAlias, type));
					}
				}

				if (_idToType.ContainsKey(id))
				{
					throw new Exception(
						string.Format(DevStrings.IdAlreadyUsed, alias, id));
				}

				if (_typeToAlias.ContainsKey(type))
				{
					throw new Exception(
						string.Format(DevStrings.TypeAlreadyAliased, alias, type));
				}

				foreach (string nextAlias in aliases)
				{
					_aliasToType.Add(nextAlias, type);
				}

				_idToType.Add(id, type);
				_typeToAlias.Add(type, new TypeAlias(type, aliases[0], id));
			}
		}

		/// <summary>
		/// Checks if a type can be aliased using a serialized type name.
		/// </summary>
		/// <param name="type">The type to alias.</param>
		/// <param name="alias">The serialized type name.</param>
		/// <param name="id">The ID util for serialization.</param>
		/// <returns>True if the type can be aliased using the specified serialized type name, otherwise false.</returns>
		public bool IsTypeAliasValid(Type type, string alias, int id)
		{
			lock (this)
			{
				// The alias is checked whole, without splitting on commas, so this can return true
				// for a comma list that RegisterTypeAlias would reject.
				return !_aliasToType.ContainsKey(alias) && !_idToType.ContainsKey(id) && !_typeToAlias.ContainsKey(type);
			}
		}

		/// <summary>
		/// Gets a serialized type name for the specified type.
		/// </summary>
		/// <param name="type">The type to map.</param>
		/// <returns>A serialized type name for the specified type.</returns>
		public TypeAlias GetAliasByType(Type type)
		{
			lock (this)
			{
				TypeAlias alias;

				if (_typeToAlias.TryGetValue(type, out alias))
				{
					return alias;
				}

				// A type with no registered alias gives null rather than an exception.
				return null;
			}
		}

		/// <summary>
		/// Gets the type for the specified serialized type name.
		/// </summary>
		/// <param name="alias">The serialized type name.</param>
		/// <returns>The type for the specified serialized type name.</returns>
		public Type GetTypeByAlias(string alias)
		{
			lock (this)
			{
				Type type;

				if (_aliasToType.TryGetValue(alias, out type))
				{
					return type;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the type for the specified id.
		/// </summary>
		/// <param name="id">The ID util for serialization.</param>
		/// <returns>The type for the specified id.</returns>
		public Type GetTypeById(int id)
		{
			lock (this)
			{
				Type type;

				if (_idToType.TryGetValue(id, out type))
				{
					return type;
				}

				return null;
			}
		}
	}
}
