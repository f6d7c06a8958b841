/*
 * Base for immutable lists of theme values. Items come only from the constructors, the protected
 * Add or deserialization, and every IList mutator throws NotSupportedException. Reference queries
 * are forwarded to the items, and references are replaced copy-on-write by building a new instance
 * of the concrete type through CreateInstance. Equality compares items pairwise in order;
 * serialization writes each item unnamed and reads each one back as an appended object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeCollection<T> : IList<T>, IThemeItemRefOwner, ISerializable where T : ThemeCollectionItem
	{
		#region ThemeCollection

		/// <summary>
		/// Must return an empty instance of the derived type so that ReplaceReference keeps that
		/// type; ThemeBlend, for example, returns new ThemeBlend().
		/// </summary>
		protected abstract ThemeCollection<T> CreateInstance();

		#endregion

		List<T> m_Items = new List<T>();

		public ThemeCollection() { }
		public ThemeCollection(params T[] items)
		{
			foreach (T i in items)
				m_Items.Add(i);
		}
		public ThemeCollection(IEnumerable<T> items)
		{
			foreach (T i in items)
				m_Items.Add(i);
		}

		protected void Add(T item)
		{
			m_Items.Add(item);
		}

		#region IThemeItemRefOwner

		public virtual void GetReferences(List<ThemeItem> references)
		{
			foreach (T i in this)
				i.GetReferences(references);
		}

		/// <summary>
		/// Returns this unchanged when no item holds oldRef. Otherwise it returns a new collection
		/// built from each item's replacement, leaving this collection as it was.
		/// </summary>
		public virtual object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			int n = 0;
			for (; n < Count; n++)
				if (this[n].ContainsReference(oldRef))
					break;
			if (n >= Count)
				return this;

			ThemeCollection<T> c = CreateInstance();
			foreach (T i in this)
				c.Add((T)((ThemeCollectionItem)i).ReplaceReference(oldRef, newRef));
			return c;
		}

		public bool ContainsReference(ThemeItem r)
		{
			foreach (T i in this)
				if (i.ContainsReference(r))
					return true;
			return false;
		}

		public virtual bool IsStateEqual(object obj)
		{
			ThemeCollection<T> other = obj as ThemeCollection<T>;
			if (other == null)
				return false;
			// This is reference equality only, since no == operator is declared here.
			if (this == other)
				return true;
			if (Count != other.Count)
				return false;
			for (int n = 0; n < Count; n++)
				if (!this[n].IsStateEqual(other[n]))
					return false;
			return true;
		}

		#endregion

		#region Object

		/// <summary>
		/// The XOR of item hashes ignores order, so lists that are equal under Equals, which
		/// compares in order, still hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			int h = 0;
			foreach (T i in this)
				h ^= i.GetHashCode();
			return h;
		}

		public override bool Equals(object obj)
		{
			ThemeCollection<T> other = obj as ThemeCollection<T>;
			if (other == null || Count != other.Count)
				return false;
			for (int n = 0; n < Count; n++)
				if (!this[n].Equals(other[n]))
					return false;
			return true;
		}

		#endregion

		#region ISerializable and IList

		public int Count
		{
			get { return m_Items.Count; }
		}

		public T this[int index]
		{
			get { return m_Items[index]; }
		}

		/// <summary>
		/// Clears the items because ReadProp only appends.
		/// </summary>
		void ISerializable.Reset()
		{
			m_Items.Clear();
		}
		/// <summary>
		/// propName is ignored. Each object read must be a T, otherwise a SerializerException is
		/// thrown, and it is appended in read order.
		/// </summary>
		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			T item = serializer.ReadObject() as T;
			if (item == null)
				throw new SerializerException(serializer.Reader);
			m_Items.Add(item);
		}
		/// <summary>
		/// Each item is written with a null name, matching ReadProp, which does not look at names.
		/// </summary>
		void ISerializable.Write(Serializer serializer)
		{
			foreach (T i in this)
			{
				ThemeCollectionItem item = i;
				serializer.WriteObjectProp(null, item, false);
			}
		}
		void ISerializable.AfterDeserialization(Serializer serializer)
		{
		}

		int IList<T>.IndexOf(T item)
		{
			return m_Items.IndexOf(item);
		}
		void IList<T>.Insert(int index, T item)
		{
			throw new NotSupportedException();
		}
		void IList<T>.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}
		T IList<T>.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }

		void ICollection<T>.Add(T item)
		{
			throw new NotSupportedException();
		}
		void ICollection<T>.Clear()
		{
			throw new NotSupportedException();
		}
		bool ICollection<T>.Contains(T item)
		{
			return m_Items.Contains(item);
		}
		void ICollection<T>.CopyTo(T[] array, int arrayIndex)
		{
			m_Items.CopyTo(array, arrayIndex);
		}
		int ICollection<T>.Count { get { return Count; } }
		/// <summary>
		/// Reported as read-only to match the mutators, which throw.
		/// </summary>
		bool ICollection<T>.IsReadOnly { get { return true; } }
		bool ICollection<T>.Remove(T item)
		{
			throw new NotSupportedException();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		#endregion
	}
}
