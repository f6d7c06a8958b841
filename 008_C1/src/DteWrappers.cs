using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Late-bound wrappers over the development environment's automation objects.
/// </summary>
internal static class DteWrappers
{
	/// <summary>
	/// GUID of the package.
	/// </summary>
	public static readonly Guid ServiceGuid = new Guid("{0B48100A-473E-433C-AB8F-66B9739AB620}");

	#region Static Utilities

	/// <summary>
	/// Gets the text range that spans the whole of a code element.
	/// </summary>
	/// <param name="element">Code element object.</param>
	/// <returns>The text range, or null.</returns>
	public static TextRangeWrapper GetRangeFromElement(object element)
	{
		// A null element returns null at once instead of building a wrapper around null.
		if (element == null)
		{
			return null;
		}

		CodeElementWrapper codeElement = new CodeElementWrapper(element);
		TextPointWrapper startPoint = codeElement.GetStartPoint(PointFilter.Outer);
		// The point wrapper itself is never null. A missing point shows up as Wrapped == null.
		if (startPoint.Wrapped != null)
		{
			return startPoint.Parent;
		}
		return null;
	}

	/// <summary>
	/// Gets the text of a text range.
	/// </summary>
	/// <param name="range">Text range object.</param>
	/// <returns>The text of the range, or null.</returns>
	public static string GetRangeText(object range)
	{
		string text = null;
		if (range == null)
		{
			return text;
		}

		TextRangeWrapper textRange = new TextRangeWrapper(range);
		TextPointWrapper startPoint = textRange.StartPoint;
		if (startPoint == null || startPoint.Wrapped == null)
		{
			return text;
		}

		// Text is read through an edit point made at the range's start, up to the range's end
		// point.
		EditPointWrapper editPoint = startPoint.CreateEditPoint();
		if (editPoint == null || editPoint.Wrapped == null)
		{
			return text;
		}

		TextPointWrapper endPoint = textRange.EndPoint;
		// endPoint is passed as a wrapper. InvokeMethod unpacks it to the underlying point before
		// the call.
		text = editPoint.GetText(endPoint);
		return text;
	}

	/// <summary>
	/// Gets the text of the first code element of a project item's file.
	/// </summary>
	/// <param name="projectItem">Project item object.</param>
	/// <returns>The text, or null.</returns>
	public static string GetFileElementText(object projectItem)
	{
		// Reads the text of the file's first code element. Any missing step along the way returns
		// null.
		string text = null;
		if (projectItem == null)
		{
			return text;
		}

		ProjectItemWrapper item = new ProjectItemWrapper(projectItem);
		FileCodeModelWrapper codeModel = item.FileCodeModel;
		if (codeModel == null || codeModel.Wrapped == null)
		{
			return text;
		}

		CodeElementCollectionWrapper codeElements = codeModel.CodeElements;
		// Count is 0 when the code model gives no collection, so this check also covers a missing
		// CodeElements.
		if (codeElements.Count <= 0)
		{
			return text;
		}

		// Index 1 selects the first element, because these automation collections count from 1.
		TextRangeWrapper range = GetRangeFromElement(codeElements[1].Wrapped);
		if (range == null || range.Wrapped == null)
		{
			return text;
		}

		// range.Wrapped is passed, and GetRangeText wraps the raw range again.
		return GetRangeText(range.Wrapped);
	}

	/// <summary>
	/// Gets the project item served by the specified service provider.
	/// </summary>
	/// <param name="provider">The service provider.</param>
	/// <returns>The project item, or null.</returns>
	public static ProjectItemWrapper GetProjectItem(IServiceProvider provider)
	{
		if (provider == null)
		{
			return null;
		}

		// The type is found by name at run time, so no compile-time reference to EnvDTE is needed.
		// A failed lookup returns null.
		Type type = BrowsableAttributeApplier.FindType("EnvDTE.ProjectItem");
		if (type == null)
		{
			return null;
		}

		// If the provider offers no project item, null is returned rather than an empty wrapper.
		object projectItem = provider.GetService(type);
		if (projectItem != null)
		{
			return new ProjectItemWrapper(projectItem);
		}
		return null;
	}

	/// <summary>
	/// Gets the whole text of a code element.
	/// </summary>
	/// <param name="element">Code element object.</param>
	/// <returns>The text of the code element.</returns>
	public static string GetElementText(object element)
	{
		// Unlike the other helpers, this returns an empty string, not null, for a null element.
		string text = "";
		if (element == null)
		{
			return text;
		}

		CodeElementWrapper codeElement = new CodeElementWrapper(element);
		// The text spans the element's outer start point to its outer end point.
		EditPointWrapper editPoint = codeElement.GetStartPoint(PointFilter.Outer).CreateEditPoint();
		TextPointWrapper endPoint = codeElement.GetEndPoint(PointFilter.Outer);
		text = editPoint.GetText(endPoint.Wrapped);
		return text;
	}

	#endregion

	/// <summary>
	/// Generic Wrapper
	/// </summary>
	public class ComWrapper
	{
		#region Constructor

		/// <summary>
		/// Unwraps a wrapper passed in, so Wrapped is never itself a ComWrapper. Every wrapper's
		/// object was already unwrapped when it was built, so one level of unwrapping is enough.
		/// </summary>
		public ComWrapper(object obj)
		{
			if (obj is ComWrapper)
			{
				m_object = ((ComWrapper)obj).Wrapped;
			}
			else
			{
				m_object = obj;
			}
		}

		#endregion

		#region Fields (1)

		/// <summary>
		/// Underlying COM object.
		/// </summary>
		private readonly object m_object;

		#endregion

		#region Public Properties (1)

		/// <summary>
		/// Get underlying COM object.
		/// </summary>
		public object Wrapped
		{
			get
			{
				return m_object;
			}
		}

		#endregion

		#region Property Process

		/// <summary>
		/// Called from derived classes to get properties from the underlying object.
		/// </summary>
		/// <param name="names">Name(s) of the property.</param>
		/// <returns>Value of the property.</returns>
		protected object GetProperty(params string[] names)
		{
			// With nothing wrapped, no call is made and null comes back. The derived properties
			// then wrap null, so a chain of wrapper properties on an empty wrapper yields further
			// empty wrappers.
			if (Wrapped != null)
			{
				return BrowsableAttributeApplier.GetProperty(Wrapped, names);
			}
			return null;
		}

		/// <summary>
		/// Called from derived classes to set properties in the underlying object.
		/// </summary>
		/// <param name="value">Value of the property.</param>
		/// <param name="names">Name(s) of the property.</param>
		protected void SetProperty(object value, params string[] names)
		{
			BrowsableAttributeApplier.SetProperty(value, Wrapped, names);
		}

		#endregion

		#region Method Process

		/// <summary>
		/// Called from derived classes to invoke methods on the underlying object.
		/// </summary>
		/// <param name="name">Name of the method.</param>
		/// <param name="args">Parameter values of the method</param>
		/// <returns>The value returned by the method.</returns>
		protected object InvokeMethod(string name, params object[] args)
		{
			// Arguments are unpacked first, so wrappers given by callers reach the COM method as
			// their underlying objects. GetRangeText relies on this when it passes a
			// TextPointWrapper to GetText.
			if (Wrapped != null)
			{
				return BrowsableAttributeApplier.InvokeMethod(Wrapped, name, Unpack(args));
			}
			return null;
		}

		#endregion

		#region Private Statics

		/// <summary>
		/// Builds a new array, so the caller's argument array is left unchanged. A null array stays
		/// null, and values that are not wrappers pass through as they are.
		/// </summary>
		private static object[] Unpack(object[] values)
		{
			if (values == null)
			{
				return null;
			}
			object[] newArray = new object[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				ComWrapper wrapper = values[i] as ComWrapper;
				if (wrapper == null)
				{
					newArray[i] = values[i];
				}
				else
				{
					newArray[i] = wrapper.Wrapped;
				}
			}

			return newArray;
		}

		#endregion
	}

	/// <summary>
	/// Wraps a code model object.
	/// </summary>
	public class SafeNameWrapper : ComWrapper
	{
		public SafeNameWrapper(object obj)
			: base(obj)
		{
		}

		public string NormalizeName(string name)
		{
			if (StringHelper.IsNullOrEmpty(name))
			{
				return name;
			}
			return name;
		}
	}

	/// <summary>
	/// Provides access to the code elements of a source file.
	/// </summary>
	public class FileCodeModelWrapper : ComWrapper
	{
		public FileCodeModelWrapper(object obj)
			: base(obj)
		{
		}

		public CodeElementCollectionWrapper CodeElements
		{
			get
			{
				return new CodeElementCollectionWrapper(GetProperty("CodeElements"));
			}
		}
	}

	/// <summary>
	/// Provides a description of a code element.
	/// </summary>
	public class CodeElementWrapper : ComWrapper
	{
		public CodeElementWrapper(object obj)
			: base(obj)
		{
		}

		public CodeElementCollectionWrapper Collection
		{
			get
			{
				return new CodeElementCollectionWrapper(GetProperty("Collection"));
			}
		}

		public CodeElementWrapper ParentElement
		{
			get
			{
				// Reaches the parent through the element's containing collection. If either the
				// collection or its parent is missing, the result wraps null.
				return new CodeElementWrapper(this.Collection.Parent);
			}
		}

		public string Name
		{
			get
			{
				return (string)GetProperty("Name");
			}
			set
			{
				SetProperty(value, "Name");
			}
		}

		public CodeAttributeCollectionWrapper Attributes
		{
			get
			{
				return new CodeAttributeCollectionWrapper(GetProperty("Attributes"));
			}
		}

		public SafeNameWrapper ContainingModel
		{
			get
			{
				return new SafeNameWrapper(GetProperty("ProjectItem", "Collection", "ContainingProject", "CodeModel"));
			}
		}

		public string Language
		{
			get
			{
				return (string)GetProperty("Language");
			}
		}

		public string FullName
		{
			get
			{
				return (string)GetProperty("FullName");
			}
		}

		public ProjectItemWrapper ProjectItem
		{
			get
			{
				return new ProjectItemWrapper(GetProperty("ProjectItem"));
			}
		}

		public TextPointWrapper GetStartPoint(PointFilter part)
		{
			string methodName = "GetStartPoint";
			object[] methodParams = new object[] { part };

			return new TextPointWrapper(InvokeMethod(methodName, methodParams));
		}

		public TextPointWrapper GetEndPoint(PointFilter part)
		{
			string methodName = "GetEndPoint";
			object[] methodParams = new object[] { part };

			return new TextPointWrapper(InvokeMethod(methodName, methodParams));
		}
	}

	/// <summary>
	/// Provides a complete description of a code class
	///  element, including language, attributes, location,
	///  and a list of class members.
	/// </summary>
	public class CodeClassWrapper : CodeElementWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CodeClassWrapper"/> class.
		/// </summary>
		/// <param name="obj">CodeClass object.</param>
		public CodeClassWrapper(object obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Gets a list of the members of the class.
		/// </summary>
		/// <returns>A list of the members of the class.</returns>
		public CodeElementCollectionWrapper Members
		{
			get
			{
				return new CodeElementCollectionWrapper(base.GetProperty("Members"));
			}
		}

		/// <summary>
		/// Gets the namespace of the code element.
		/// </summary>
		public CodeNamespaceWrapper Namespace
		{
			get
			{
				return new CodeNamespaceWrapper(base.GetProperty("Namespace"));
			}
		}

		/// <summary>
		/// Creates a new variable for a class.
		/// </summary>
		/// <param name="name">The name of the variable.</param>
		/// <param name="type">The data type of the variable.</param>
		/// <param name="initValue">An initial value of the variable.</param>
		/// <param name="access">The access of the variable.</param>
		/// <param name="position">Specifies where in the file to add the new variable.</param>
		/// <returns>The new variable.</returns>
		public CodeVariableWrapper AddVariable(string name, object type, object initValue, ModifierFlags access, object position)
		{
			string methodName = "AddVariable";
			object[] methodParams = new object[5] { name, type, initValue, access, position };
			
			return new CodeVariableWrapper(InvokeMethod(methodName, methodParams));
		}

		/// <summary>
		/// Removes the specified member from the collection.
		/// </summary>
		/// <param name="element">A member of the collection to remove.</param>
		public void RemoveMember(object element)
		{
			string methodName = "RemoveMember";
			object[] methodParams = new object[1] { element };

			InvokeMethod(methodName, methodParams);
		}
	}

	/// <summary>
	/// Provides a complete description of a code variable
	///  element, including language, attributes, location,
	///  and data type.
	/// </summary>
	public class CodeVariableWrapper : CodeElementWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CodeVariableWrapper"/> class.
		/// </summary>
		/// <param name="obj">CodeVariable object.</param>
		public CodeVariableWrapper(object obj)
			: base(obj)
		{
		}
	}

	/// <summary>
	/// CodeNamespace
	/// </summary>
	public class CodeNamespaceWrapper : CodeElementWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CodeNamespaceWrapper"/> class.
		/// </summary>
		/// <param name="obj">CodeNamespace object.</param>
		public CodeNamespaceWrapper(object obj)
			: base(obj)
		{
		}
	}

	/// <summary>
	/// Provides a complete description of a code attribute element.
	/// </summary>
	public class CodeAttributeWrapper : CodeElementWrapper
	{
		public CodeAttributeWrapper(object obj)
			: base(obj)
		{
		}
	}

	/// <summary>
	/// Provides methods to access to any code elements in a specified region and in specified scopes.
	/// </summary>
	public class CodeElementCollectionWrapper : ComWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CodeElementCollectionWrapper"/> class.
		/// </summary>
		/// <param name="obj">CodeElements object.</param>
		public CodeElementCollectionWrapper(object obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Gets a code element by the specified index.
		/// </summary>
		/// <param name="index">The specified index.</param>
		/// <returns>The specified CodeElement object.</returns>
		[IndexerName("Item")]
		public CodeElementWrapper this[object index]
		{
			get
			{
				string methodName = "Item";
				object[] methodParams = new object[] { index };

				// A missing element yields a wrapper around null, not null itself.
				return new CodeElementWrapper(InvokeMethod(methodName, methodParams));
			}
		}

		/// <summary>
		/// Gets a count of the members of the collection.
		/// </summary>
		public int Count
		{
			get
			{
				// Guarded because GetProperty returns null when nothing is wrapped, and null
				// cannot be unboxed to int. An empty collection wrapper reports 0 instead.
				if (Wrapped != null)
				{
					return (int)GetProperty("Count");
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Gets the parent of the code element collection.
		/// </summary>
		public object Parent
		{
			get
			{
				return GetProperty("Parent");
			}
		}

		/// <summary>
		/// Gets a code element by name.
		/// </summary>
		/// <param name="name">The name of the code element to get.</param>
		/// <returns>The requested code element.</returns>
		public CodeElementWrapper FindByName(string name)
		{
			if (Wrapped == null)
			{
				return null;
			}

			// The wrapped collection is enumerated directly. The cast throws if the object is not
			// enumerable.
			IEnumerable codeElements = (IEnumerable)Wrapped;

			foreach (object codeElementO in codeElements)
			{
				// The comparison is case-sensitive and culture-aware. The first element with a
				// matching name wins, and null is returned if none match.
				if (string.Compare((string)BrowsableAttributeApplier.GetProperty(codeElementO, new string[] { "Name" }), name, false) == 0)
				{
					return new CodeElementWrapper(codeElementO);
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Provides methods for accessing any of the
	/// attributes of a code element.
	/// </summary>
	public class CodeAttributeCollectionWrapper : CodeElementCollectionWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CodeAttributeCollectionWrapper"/> class.
		/// </summary>
		/// <param name="obj">CodeElements object.</param>
		public CodeAttributeCollectionWrapper(object obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Gets an attribute from the collection.
		/// </summary>
		/// <param name="index">The index value that corresponds to the attribute to return.</param>
		/// <returns>CodeAttribute</returns>
		[IndexerName("Item")]
		public new CodeAttributeWrapper this[object index]
		{
			// This indexer hides the base one rather than overriding it. A call through a
			// CodeElementCollectionWrapper reference still returns a plain CodeElementWrapper.
			get
			{
				string methodName = "Item";
				object[] methodParams = new object[] { index };

				return new CodeAttributeWrapper(InvokeMethod(methodName, methodParams));
			}
		}

		/// <summary>
		/// Gets the attribute that has the specified name.
		/// </summary>
		/// <param name="name">The name by which to identify the attribute to return.</param>
		/// <returns>The attribute, or null.</returns>
		public new CodeAttributeWrapper FindByName(string name)
		{
			// Hides the base method in the same way as the indexer. The found element is wrapped
			// again, and the ComWrapper constructor unwraps it, so wrappers are never nested.
			CodeElementWrapper element = base.FindByName(name);
			if (element != null)
			{
				return new CodeAttributeWrapper(element);
			}
			return null;
		}
	}

	/// <summary>
	/// Represents a location in a text document.
	/// </summary>
	public class TextPointWrapper : ComWrapper
	{
		public TextPointWrapper(object obj)
			: base(obj)
		{
		}

		public TextRangeWrapper Parent
		{
			get
			{
				return new TextRangeWrapper(GetProperty("Parent"));
			}
		}

		/// <summary>
		/// Create an EditPoint at the location of the TextPoint.
		/// </summary>
		/// <returns>An EditPoint at the location of the TextPoint.</returns>
		public EditPointWrapper CreateEditPoint()
		{
			string methodName = "CreateEditPoint";
			// An empty array rather than null, so the method is invoked with no arguments.
			object[] methodParams = new object[0];

			return new EditPointWrapper(InvokeMethod(methodName, methodParams));
		}
	}

	/// <summary>
	/// Provides members for locating and changing code
	///  elements at a text location within a document.
	/// </summary>
	public class EditPointWrapper : ComWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EditPointWrapper"/> class.
		/// </summary>
		/// <param name="obj">EditPoint object.</param>
		public EditPointWrapper(object obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Replaces text beginning at the insertion point with the specified contents.
		/// </summary>
		/// <param name="startPoint">Specifies the text point to start executing the replacement.</param>
		/// <param name="replaceText">Specifies the text used to replace the original contents in the editor.</param>
		/// <param name="flags">Specifies options for replacing the text.</param>
		public void ReplaceText(object startPoint, string replaceText, AccessModifiers flags)
		{
			string methodName = "ReplaceText";
			object[] methodParams = new object[] { startPoint, replaceText, flags };

			InvokeMethod(methodName, methodParams);
		}

		/// <summary>
		/// Gets the text between the current insertion point and the specified offset.
		/// </summary>
		/// <param name="startPoint">Specifies the start of the text to be included for the text returned from the property.</param>
		/// <returns>The text between the current insertion point and that specified by the TextPoint parameter.</returns>
		public string GetText(object startPoint)
		{
			string methodName = "GetText";
			object[] methodParams = new object[] { startPoint };

			// The result is cast to string. Nothing wrapped gives null.
			return (string)InvokeMethod(methodName, methodParams);
		}
	}

	/// <summary>
	/// Represents a range of text between two points.
	/// </summary>
	public class TextRangeWrapper : ComWrapper
	{
		public TextRangeWrapper(object obj)
			: base(obj)
		{
		}

		public TextPointWrapper StartPoint
		{
			get
			{
				return new TextPointWrapper(GetProperty("StartPoint"));
			}
		}

		public TextPointWrapper EndPoint
		{
			get
			{
				return new TextPointWrapper(GetProperty("EndPoint"));
			}
		}
	}

	/// <summary>
	/// Represents an item in a project.
	/// </summary>
	public class ProjectItemWrapper : ComWrapper
	{
		public ProjectItemWrapper(object obj)
			: base(obj)
		{
		}

		public short FileCount
		{
			get
			{
				return (short)GetProperty("FileCount");
			}
		}

		public string GetFileName(short index)
		{
			// Guarded because InvokeMember needs a real target object.
			if (Wrapped == null)
			{
				return null;
			}

			Type type = Wrapped.GetType();
			string propertyName = "FileNames";
			BindingFlags bindingFlags = BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance;
			object[] propertyParams = new object[] { index };

			// FileNames takes an index, so it is read through reflection with the index passed as
			// the property argument.
			return (string)type.InvokeMember(propertyName, bindingFlags, null, Wrapped, propertyParams);
		}

		public FileCodeModelWrapper FileCodeModel
		{
			get
			{
				return new FileCodeModelWrapper(GetProperty("FileCodeModel"));
			}
		}

		public ProjectItemsWrapper ProjectItems
		{
			get
			{
				return new ProjectItemsWrapper(GetProperty("ProjectItems"));
			}
		}

		public PropertiesWrapper Properties
		{
			get
			{
				return new PropertiesWrapper(GetProperty("Properties"));
			}
		}

		public ProjectWrapper ContainingProject
		{
			get
			{
				return new ProjectWrapper(GetProperty("ContainingProject"));
			}
		}
	}

	/// <summary>
	/// Gets a collection of objects that represents the project items
	/// within a project or a project item that can contain a collection of project items.
	/// </summary>
	public class ProjectItemsWrapper : ComWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectItemsWrapper"/> class.
		/// </summary>
		/// <param name="obj">ProjectItems object.</param>
		public ProjectItemsWrapper(object obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Gets a project item in the collection from the specified index or name.
		/// </summary>
		/// <param name="index">The index or name of the item to retrieve.</param>
		/// <returns>The specified item.</returns>
		[IndexerName("Item")]
		public ProjectItemWrapper this[object index]
		{
			get
			{
				string methodName = "Item";
				object[] methodParams = new object[] { index };

				return new ProjectItemWrapper(InvokeMethod(methodName, methodParams));
			}
		}

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				if (Wrapped != null)
				{
					// Same guard as CodeElementCollectionWrapper.Count: an empty wrapper reports 0
					// instead of failing to unbox null.
					return (int)GetProperty("Count");
				}
				else
				{
					return 0;
				}
			}
		}
	}

	/// <summary>
	/// Represents a project.
	/// </summary>
	public class ProjectWrapper : ComWrapper
	{
		public ProjectWrapper(object obj)
			: base(obj)
		{
		}

		public PropertiesWrapper Properties
		{
			get
			{
				return new PropertiesWrapper(GetProperty("Properties"));
			}
		}

		public object Object
		{
			get
			{
				return GetProperty("Object");
			}
		}

		public VsProjectHelper.VsProjectWrapper GetVsProject()
		{
			// Unlike the property wrappers, a missing Object yields null rather than an empty
			// wrapper. GetReferences tests for that null.
			object vsProject = this.Object;
			if (vsProject != null)
			{
				return new VsProjectHelper.VsProjectWrapper(vsProject);
			}
			return null;
		}
	}

	/// <summary>
	/// Represents a named property of an automation object.
	/// </summary>
	public class PropertyWrapper : ComWrapper
	{
		public PropertyWrapper(object obj)
			: base(obj)
		{
		}

		public string Name
		{
			get
			{
				return (string)base.GetProperty("Name");
			}
		}

		public object Value
		{
			get
			{
				return base.GetProperty("Value");
			}
			set
			{
				SetProperty(value, "Value");
			}
		}
	}

	/// <summary>
	/// Represents a collection of properties of an automation object.
	/// </summary>
	public class PropertiesWrapper : ComWrapper
	{
		public PropertiesWrapper(object obj)
			: base(obj)
		{
		}

		[IndexerName("Item")]
		public PropertyWrapper this[object index]
		{
			get
			{
				string methodName = "Item";
				object[] methodParams = new object[] { index };

				return new PropertyWrapper(InvokeMethod(methodName, methodParams));
			}
		}

		public int Count
		{
			get
			{
				if (Wrapped != null)
				{
					// Same guard as the other Count properties: an empty wrapper reports 0.
					return (int)GetProperty("Count");
				}
				else
				{
					return 0;
				}
			}
		}
	}

	#region Enumerated Constants

	/// <summary>
	/// Options for replacing text.
	/// </summary>
	public enum AccessModifiers
	{
		Public = 1,
		Private = 2,
		Protected = 4,
		Internal = 8,
	}

	/// <summary>
	/// Access and modifiers of a code element.
	/// </summary>
	public enum ModifierFlags
	{
		Public = 1,
		Private = 2,
		Protected = 4,
		Internal = 8,
		Static = 32,
		Virtual = 64,
		Abstract = 128,
		/// <summary>
		/// The combination of Protected (4) and Internal (8).
		/// </summary>
		ProtectedInternal = 12,
	}

	/// <summary>
	/// Kind of a code element.
	/// </summary>
	public enum CodeElementKind
	{
		Other = 0,
		Module = 1,
		Namespace = 2,
		Class = 3,
		Function = 4,
		Variable = 5,
		Property = 6,
		Interface = 7,
		Struct = 8,
		Enum = 9,
		Delegate = 10,
		Attribute = 11,
		Parameter = 12,
		Event = 13,
		Using = 14,
		Macro = 15,
		Union = 16,
	}

	/// <summary>
	/// Part of a code element to get a point of.
	/// </summary>
	public enum PointFilter
	{
		Start = 1,
		End = 2,
		Header = 4,
		Footer = 8,
		Comments = 16,
		Documentation = 32,
		HeaderAndComments = 68,
		FooterAndDocumentation = 80,
		Inner = 6,
		Outer = 10,
	}

	#endregion
}
