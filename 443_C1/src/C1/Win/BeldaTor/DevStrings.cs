// Written from its callers in this part (Serialization/TypeAliases.cs, C1XmlNodeReader.cs, Layout.cs, Export/HtmlFilter.cs, the written serializer and owned collections): the document library's developer messages,
// looked up by each getter through the localization's StringsManager as Strings.cs does; the texts are the library's
// own (446_C1XamlDocument's Strings.TypeAliases states them). Only the members that built files call.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.BeldaTor
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal static class DevStrings
	{
		/// <summary>{0} is the alias, {1} the type it was meant for.</summary>
		public static string AliasAlreadyUsed
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alias [{0}] cannot be used for type [{1}] because it is already used."); }
		}

		/// <summary>A page layout's header, footer or watermark that is owned already (Layout.cs).</summary>
		public static string ObjectAlreadyAddedToDocument
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Object already added to the document."); }
		}

		/// <summary>{0} is the alias, {1} the id already taken.</summary>
		public static string IdAlreadyUsed
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Id [{0}] cannot be used for type [{1}] because it is already used."); }
		}

		/// <summary>{0} is the alias, {1} the type that already has one.</summary>
		public static string TypeAlreadyAliased
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alias [{0}] cannot be used for type [{1}] because this type already has a registered alias."); }
		}

		/// <summary>HtmlFilter.Init: the images of an HTML export that is not one file go beside a named file.</summary>
		public static string HtmlFilterFileNameIsEmpty
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The file name is empty: an HTML export that keeps its images in a folder needs the name of its file."); }
		}

		/// <summary>{0} is the type name, {1} the node.</summary>
		public static string CanNotResolveType
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] specified for [{1}] cannot be resolved."); }
		}

		/// <summary>{0} is the type.</summary>
		public static string ExpectedEnumerationType
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] is not enumeration."); }
		}

		/// <summary>{0} is the type.</summary>
		public static string IC1SerializableNotSupported
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] does not support IC1Serializable interface."); }
		}

		/// <summary>{0} is the type.</summary>
		public static string IListNotSupported
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] does not support IList interface."); }
		}

		/// <summary>{0} is the input string, {1} the target type.</summary>
		public static string InvalidString
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "String [{0}] does not represent an instance of type [{1}]."); }
		}

		/// <summary>{0} is the node, {1} the error.</summary>
		public static string ReadObjectError
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Exception during deserialize [{0}] node, error:\r\n{1}"); }
		}

		/// <summary>{0} is the node.</summary>
		public static string TypeNameNotSpecified
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "[{0}] has no type specified."); }
		}

		/// <summary>{0} is the system type alias.</summary>
		public static string UnknownType
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unknown type [{0}]."); }
		}

		/// <summary>An item put into a second owning collection.</summary>
		public static string ItemAlreadyHasOwner
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The added item already has the owner."); }
		}

		/// <summary>{0} is the name.</summary>
		public static string NameAlreadyExists
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Item with name [{0}] already exists."); }
		}
	}
}
