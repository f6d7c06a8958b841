using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Xaml;
using Windows.Storage;
using Windows.Storage.Streams;


namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents a location in a <see cref="BeldaTor"/>.
	/// <note type="inherit">Inheritors of the <see cref="BeldaTorLocation"/> class should implement the
	/// <see cref="Object.Equals(Object)"/> method.</note>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BeldaTorLocation
	{
		/// <summary>
		/// Returns a value that indicates whether the values of two <see cref="BeldaTorLocation"/> objects are equal.
		/// </summary>
		/// <param name="v1">The first <see cref="BeldaTorLocation"/> object to compare.</param>
		/// <param name="v2">The second <see cref="BeldaTorLocation"/> object to compare.</param>
		/// <returns>true if the v1 and v2 parameters have the same value; otherwise, false.</returns>
		public static bool Equals(BeldaTorLocation v1, BeldaTorLocation v2)
		{
			if (v1 == null && v2 == null)
				return true;
			// Two nulls are equal, and a null is never equal to a non-null. Otherwise the result
			// defers to the virtual Equals of v1.
			return v1 != null && v2 != null && v1.Equals(v2);
		}
	}

	/// <summary>
	/// Represents an object representing a location in a document associated with a link target
	/// that points to a <see cref="RenderObject"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1RenderObjectLinkTarget : C1LinkTargetBase
	{
		private RenderObject _renderObject;

		/// <summary>
		/// Initializes a new instance of the C1RenderObjectLinkTarget class. 
		/// </summary>
		/// <param name="renderObject">The linked <see cref="RenderObject"/>.</param>
		public C1RenderObjectLinkTarget(RenderObject renderObject)
		{
			_renderObject = renderObject;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		public override bool Equals(object obj)
		{
			C1RenderObjectLinkTarget other = obj as C1RenderObjectLinkTarget;
			// The render objects are compared by reference, and base equality must also hold. Two
			// targets wrapping the same object are equal.
			return other != null && base.Equals(other) && _renderObject == other._renderObject;
		}

		/// <summary>
		/// The hash function is suitable for use in hashing algorithms and data structures such as a hash table.
		/// </summary>
		/// <returns>The hash function is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			// A null render object contributes 0. XOR with the base hash keeps equal targets
			// hashing equal.
			return base.GetHashCode() ^ (_renderObject == null ? 0 : _renderObject.GetHashCode());
		}

		/// <summary>
		/// A linked <see cref="RenderObject"/>.
		/// </summary>
		public RenderObject RenderObject
		{
			get { return _renderObject; }
		}
	}

	/// <summary>
	/// Represents an object representing a location in a document to go with a link target
	/// that points to a <see cref="CustomAction"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1LinkTargetCustomAction : C1LinkTargetBase
	{
		private CustomAction _customAction;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LinkTargetCustomAction"/> class.
		/// </summary>
		/// <param name="customAction">The linked <see cref="CustomAction"/>.</param>
		public C1LinkTargetCustomAction(CustomAction customAction)
		{
			_customAction = customAction;
		}

		/// <summary>
		/// A linked <see cref="CustomAction"/>.
		/// </summary>
		public CustomAction CustomAction
		{
			get { return _customAction; }
		}
	}

	/// <summary>
	/// Represents custom code that may be associated with a document's link.
	/// </summary>
	public abstract class CustomAction
	{
		/// <summary>
		/// The two maps are shared by all documents in the process and are never cleared.
		/// </summary>
		private static Dictionary<string, Type> s_AliasToType = new Dictionary<string, Type>();
		private static Dictionary<Type, string> s_TypeToAlias = new Dictionary<Type, string>();

		/// <summary>
		/// A string representation. The default implementation returns an empty string.
		/// </summary>
		protected virtual string WriteToString()
		{
			return string.Empty;
		}

		/// <summary>
		/// Reads the custom action state from its string representation.
		/// </summary>
		/// <param name="s">A string.</param>
		protected virtual void ReadFromString(string s)
		{
		}

		/// <summary>
		/// Returns a string representation of the object.
		/// </summary>
		/// <returns>A string representation of the object.</returns>
		public override string ToString()
		{
			// Throws KeyNotFoundException if this type was never passed to RegisterType. The
			// result has the form "alias;state", which Parse reads back.
			return string.Format("{0};{1}", s_TypeToAlias[GetType()], WriteToString());
		}

		/// <summary>
		/// Creates a <see cref="CustomAction"/> from its string representation.
		/// </summary>
		/// <returns>A <see cref="CustomAction"/> corresponding to the string representation.</returns>
		public static CustomAction Parse(string s)
		{
			// A null or empty string gives no action rather than an exception.
			if (string.IsNullOrEmpty(s))
				return null;
			// Only the first ';' splits the text, so an alias cannot contain ';' but the state
			// can. For example, "go;a;b" gives alias "go" and state "a;b".
			int i = s.IndexOf(';');
			if (i < 0)
				return null;
			Type t;
			// An alias that was never registered gives null.
			if (!s_AliasToType.TryGetValue(s.Substring(0, i), out t))
				return null;
			// If the type has no public parameterless constructor, or its ReadFromString throws,
			// the caller gets null rather than an exception.
			try
			{
				CustomAction customAction = (CustomAction) Activator.CreateInstance(t);
				customAction.ReadFromString(s.Substring(i + 1));
				return customAction;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Associates the specified <see cref="CustomAction"/>-inheriting type with an alias.
		/// </summary>
		/// <param name="alias">The alias to use.</param>
		/// <param name="type">A custom action type.</param>
		public static void RegisterType(string alias, Type type)
		{
			// Dictionary.Add throws ArgumentException for a duplicate key. Each alias and each
			// type must therefore be registered once, so that the two maps stay inverse to each
			// other.
			s_AliasToType.Add(alias, type);
			s_TypeToAlias.Add(type, alias);
		}
	}

	/// <summary>
	/// Event arguments for the <see cref="BeldaTor.ExecuteCustomActionCompleted"/> event.
	/// </summary>
	public class ExecuteCustomActionCompletedEventArgs : AsyncCompletedEventArgs
	{
		private C1BookmarkPosition _position;
		private CustomAction _customAction;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExecuteCustomActionCompletedEventArgs"/> class.
		/// </summary>
		/// <param name="customAction">The custom action whose execution failed or competed.</param>
		/// <param name="position">The <see cref="BeldaTor.CurrentPosition"/> after execution.</param>
		public ExecuteCustomActionCompletedEventArgs(CustomAction customAction, C1BookmarkPosition position, Exception error, bool cancelled)
			: base(error, cancelled, null)
		{
			_position = position;
			_customAction = customAction;
		}

		/// <summary>
		/// An updated <see cref="C1BookmarkPosition"/> after the action is performed.
		/// </summary>
		public C1BookmarkPosition Position 
		{
			get 
			{ 
				// After a failed or cancelled run, this rethrows the error as
				// AsyncCompletedEventArgs does. The CustomAction getter does not check, so a
				// handler can still see which action ran.
				RaiseExceptionIfNecessary();
				return _position; 
			}
		}

		/// <summary>
		/// The custom action which execution completed.
		/// </summary>
		public CustomAction CustomAction
		{
			get { return _customAction; }
		}
	}
}
