/*
 * Keeps a two-way registry between types and their aliases and numeric ids, with every method
 * locking on the instance so registrations and lookups can come from several threads. Lookups
 * return null when nothing is registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{

	/// <summary>
	/// Describes a type registered under an alias and a numeric id.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TypeAlias
	{
		private Type _type;
		private string _alias;
		private int _id;

		/// <summary>
		/// Alias here is the first name of a possibly comma-separated alias list given at
		/// registration.
		/// </summary>
		public TypeAlias(Type type, string alias, int id)
		{
			_type = type;
			_alias = alias;
			_id = id;
		}

		public Type Type { get { return _type; } }
		public string Alias { get { return _alias; } }
		public int Id { get { return _id; } }
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TypeAliases
	{
		private Dictionary<string, Type> _aliasToType = new Dictionary<string, Type>();
		private Dictionary<int, Type> _idToType = new Dictionary<int, Type>();
		private Dictionary<Type, TypeAlias> _typeToAlias = new Dictionary<Type, TypeAlias>();

		/// <summary>
		/// The alias string is split on commas without trimming, so "Page,Pg" registers both names
		/// for one type while GetAliasByType reports "Page". All names, the id and the type are
		/// checked before anything is added, so a rejected registration leaves the maps unchanged.
		/// </summary>
		public void RegisterTypeAlias(Type type, string alias, int id)
		{
			lock (this)
			{
				var aliases = alias.Split(',');
				foreach (var name in aliases)
				{
					if (_aliasToType.ContainsKey(name))
						throw new Exception(string.Format(Strings.TypeAliases.AliasAlreadyUsed, name, type));
				}

				if (_idToType.ContainsKey(id))
					throw new Exception(string.Format(Strings.TypeAliases.IdAlreadyUsed, alias, id));
				if (_typeToAlias.ContainsKey(type))
					throw new Exception(string.Format(Strings.TypeAliases.TypeAlreadyAliased, alias, type));

				foreach (var name in aliases)
					_aliasToType.Add(name, type);
				_idToType.Add(id, type);
				_typeToAlias.Add(type, new TypeAlias(type, aliases[0], id));
			}
		}

		/// <summary>
		/// The alias is looked up as one whole string, without splitting on commas.
		/// </summary>
		public bool IsTypeAliasValid(Type type, string alias, int id)
		{
			lock (this)
			{
				return
					!_aliasToType.ContainsKey(alias) && !_idToType.ContainsKey(id) &&
					!_typeToAlias.ContainsKey(type);
			}
		}

		public TypeAlias GetAliasByType(Type type)
		{
			lock (this)
			{
				TypeAlias alias;
				return _typeToAlias.TryGetValue(type, out alias) ? alias : null;
			}
		}

		public Type GetTypeByAlias(string alias)
		{
			lock (this)
			{
				Type type;
				return _aliasToType.TryGetValue(alias, out type) ? type : null;
			}
		}

		public Type GetTypeById(int id)
		{
			lock (this)
			{
				Type type;
				return _idToType.TryGetValue(id, out type) ? type : null;
			}
		}
	}
}
