/*
 * Wraps the EnvDTE and VSLangProj automation object model entirely through reflection, so the code
 * needs no compile-time reference to those assemblies and reports false when they are absent.
 * DTE.Initialize must run first and succeed. It loads the assemblies into static fields and then
 * calls each wrapper's static Initialize, which resolves that wrapper's Type and member handles
 * into static fields shared by every instance. Each wrapper struct then holds one automation
 * object and turns property reads into reflection calls that return further wrappers, as in
 * DTE.Solution, then Solution.Projects, then Project.ProjectItems. IsValid on a wrapper only
 * reports whether it holds an object.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace C1.Win.Localization.Design
{
	/// <summary>
	/// Holds the root automation object returned by the designer's GetService; a default instance
	/// holds nothing and its IsValid is false.
	/// </summary>
	public struct DTE
	{
		#region Public Fields

		/// <summary>
		/// Assigned one after another by Initialize and read by every wrapper's Initialize to
		/// resolve types, so they must be loaded before any wrapper is initialized.
		/// </summary>
		public static System.Reflection.Assembly EnvDTE;
		public static System.Reflection.Assembly EnvDTE80;
		public static System.Reflection.Assembly VSLangProj;
		public static System.Reflection.Assembly VSLangProj2;
		public static System.Reflection.Assembly VSLangProj80;

		#endregion

		#region Private Fields

		/// <summary>
		/// Resolved once by Initialize and shared by all DTE values; _DTE also serves as the
		/// service key passed to GetService.
		/// </summary>
		private static Type _DTE;
		private static Type _prjReferenceType;
		private static PropertyInfo _Solution;
		private object _dte;

		#endregion

		#region Ctors and Destructors

		public DTE(object obj)
		{
			this._dte = obj;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Loads by simple assembly name and turns any load failure into null, which Initialize
		/// treats as automation not being available.
		/// </summary>
		private static Assembly LoadType(string assemblyName)
		{
			try
			{
				return Assembly.Load(assemblyName);
			}
			catch
			{
				return null;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The order matters: assemblies first, because every wrapper Initialize resolves its types
		/// through the static assembly fields, and the root object last. Any missing assembly, type
		/// or member returns false at that step. dte is passed by ref because DTE is a struct and
		/// the caller's own copy must receive the object.
		/// </summary>
		public static bool Initialize(ComponentDesigner componentDesigner, ref DTE dte)
		{
			EnvDTE = LoadType("EnvDTE");
			if (EnvDTE == null)
				return false;
			EnvDTE80 = LoadType("EnvDTE80");
			if (EnvDTE80 == null)
				return false;
			VSLangProj = LoadType("VSLangProj");
			if (VSLangProj == null)
				return false;
			VSLangProj2 = LoadType("VSLangProj2");
			if (VSLangProj2 == null)
				return false;
			VSLangProj80 = LoadType("VSLangProj80");
			if (VSLangProj80 == null)
				return false;

			// Prefers the _DTE type, but falls back to DTE when _DTE is missing or declares no
			// members, so that the later Solution lookup has members to search.
			_DTE = GetType(EnvDTE, "EnvDTE._DTE");
			if (_DTE == null || _DTE.GetTypeInfo().DeclaredMembers.Count() == 0)
			{
				_DTE = GetType(EnvDTE, "EnvDTE.DTE");
			}	
			if (_DTE == null)
				return false;

			_prjReferenceType = GetType(VSLangProj, "VSLangProj.prjReferenceType");
			if (_prjReferenceType == null)
				return false;

			_Solution = GetPropertyInfo(_DTE, "Solution");
			if (_Solution == null)
				return false;

			// Each wrapper resolves its handles from the assemblies loaded above; the first
			// failure stops the chain, leaving the later wrappers uninitialized.
			if (!Project.Initialize())
				return false;
			if (!Solution.Initialize())
				return false;
			if (!ProjectItems.Initialize())
				return false;
			if (!ProjectItem.Initialize())
				return false;
			if (!Reference.Initialize())
				return false;
			if (!PrjKind.Initialize())
				return false;
			if (!PrjKind2.Initialize())
				return false;
			if (!Projects.Initialize())
				return false;
			if (!References.Initialize())
				return false;
			if (!SolutionBuild.Initialize())
				return false;

			// Looked up by reflection with non-public binding because ComponentDesigner.GetService
			// is protected; it is then invoked with the reflected automation Type as the service
			// key.
			MethodInfo getService = componentDesigner.GetType().GetMethod("GetService", 
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (getService == null)
				return false;

			dte._dte = getService.Invoke(componentDesigner, new object[] { _DTE });
			if (dte._dte == null)
				return false;

			return true;
		}

		//-----------------------------------------------------------
		public static Type GetType(Assembly assembly, string typeName)
		{
			// throwOnError is false, so a missing type yields null instead of an exception,
			// matching the null checks in every Initialize.
			return assembly.GetType(typeName, false);
		}

		//-----------------------------------------------------------
		public static PropertyInfo GetPropertyInfo(Type type, string propertyName)
		{
			// Only public properties are found; a null result is how each Initialize detects a
			// missing member.
			return type.GetProperty(propertyName);
		}

		//-----------------------------------------------------------
		public static FieldInfo GetFieldInfo(Type type, string fieldName)
		{
			return type.GetField(fieldName);
		}

		//-----------------------------------------------------------
		public static MethodInfo GetMethodInfo(Type type, string methodName)
		{
			return type.GetMethod(methodName);
		}

		#endregion

		#region Public Properties

		public static object prjReferenceTypeAssembly
		{
			// The enum type is known only at run time, so the member is parsed by name and
			// returned boxed.
			get { return Enum.Parse(_prjReferenceType, "prjReferenceTypeAssembly"); }
		}

		//-----------------------------------------------------------
		public Solution Solution
		{
			// Needs a successful Initialize; with no root object, the reflection read of an
			// instance property throws instead of returning null.
			get { return new Solution(_Solution.GetValue(this._dte, null)); }
		}
		
		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._dte != null; }
		}

		#endregion
	}


	/// <summary>
	/// Wraps an automation solution object; its static handles come from Solution.Initialize.
	/// </summary>
	public struct Solution
	{
		#region Private Fields

		private static Type _Solution;
		private static PropertyInfo _FullName;
		private static PropertyInfo _SolutionBuild;
		private static PropertyInfo _Projects;
		private object _solution;

		#endregion

		#region Ctors and Destructors

		public Solution(object obj)
		{
			this._solution = obj;
		}

		#endregion

		#region Public Methods

		public static bool Initialize()
		{
			_Solution = DTE.GetType(DTE.EnvDTE, "EnvDTE._Solution");
			if (_Solution == null)
				return false;

			_FullName = DTE.GetPropertyInfo(_Solution, "FullName");
			if (_FullName == null)
				return false;
			_SolutionBuild = DTE.GetPropertyInfo(_Solution, "SolutionBuild");
			if (_SolutionBuild == null)
				return false;
			_Projects = DTE.GetPropertyInfo(_Solution, "Projects");
			if (_Projects == null)
				return false;

			return true;
		}

		#endregion
		
		#region Public Properties

		//-----------------------------------------------------------
		public string FullName
		{
			// The "as string" cast yields null if the value is not a string.
			get { return _FullName.GetValue(this._solution, null) as string; }
		}

		//-----------------------------------------------------------
		public SolutionBuild SolutionBuild
		{
			get { return new SolutionBuild(_SolutionBuild.GetValue(this._solution, null)); }
		}

		//-----------------------------------------------------------
		public Projects Projects
		{
			get { return new Projects(_Projects.GetValue(this._solution, null)); }
		}
		
		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._solution != null; }
		}

		#endregion
	}

	/// <summary>
	/// Wraps the solution build object; only StartupProjects is exposed.
	/// </summary>
	public struct SolutionBuild
	{
		#region Private Fields

		private static Type _SolutioBuild;
		private static PropertyInfo _StartupProjects;
		private object _solutionBuild;

		#endregion

		#region Ctors and Destructors

		public SolutionBuild(object obj)
		{
			this._solutionBuild = obj;
		}

		#endregion

		#region Public Methods

		public static bool Initialize()
		{
			_SolutioBuild = DTE.GetType(DTE.EnvDTE, "EnvDTE.SolutionBuild");
			if (_SolutioBuild == null)
				return false;

			_StartupProjects = DTE.GetPropertyInfo(_SolutioBuild, "StartupProjects");
			if (_StartupProjects == null)
				return false;

			return true;
		}

		#endregion
		
		#region Public Properties

		//-----------------------------------------------------------
		public object StartupProjects
		{
			// Returned unwrapped, as the raw automation value.
			get { return _StartupProjects.GetValue(this._solutionBuild, null); }
		}
		
		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._solutionBuild != null; }
		}

		#endregion
	}

	/// <summary>
	/// Wraps an automation project. References are not read from the project itself but from the
	/// language-specific object returned by Object, which is why VSProject2 is resolved as well.
	/// </summary>
	public struct Project
	{
		#region Private Fields

		private static Type _Project;
		private static Type _VSProject2;
		private static PropertyInfo _ProjectItems;
		private static PropertyInfo _UniqueName;
		private static PropertyInfo _Object;
		private static PropertyInfo _Kind;
		private static PropertyInfo _References;
		private static PropertyInfo _FileName;
		private static MethodInfo _Save;
		private object _project;

		#endregion

		#region Ctors and Destructors

		public Project(object obj)
		{
			this._project = obj;
		}

		#endregion

		#region Public Methods

		public static bool Initialize()
		{
			_Project = DTE.GetType(DTE.EnvDTE, "EnvDTE.Project");
			if (_Project == null)
				return false;

			_ProjectItems = DTE.GetPropertyInfo(_Project, "ProjectItems");
			if (_ProjectItems == null)
				return false;
			_UniqueName = DTE.GetPropertyInfo(_Project, "UniqueName");
			if (_UniqueName == null)
				return false;
			_Object = DTE.GetPropertyInfo(_Project, "Object");
			if (_Object == null)
				return false;

			// References is looked up on VSLangProj80.VSProject2 and is later read from the Object
			// property's value.
			_VSProject2 = DTE.GetType(DTE.VSLangProj80, "VSLangProj80.VSProject2");
			if (_VSProject2 == null)
				return false;

			_Kind = DTE.GetPropertyInfo(_Project, "Kind");
			if (_Kind == null)
				return false;
			_References = DTE.GetPropertyInfo(_VSProject2, "References");
			if (_References == null)
                return false;

			_FileName = DTE.GetPropertyInfo(_Project, "FileName");
			if (_FileName == null)
				return false;

            _Save = DTE.GetMethodInfo(_Project, "Save");
			if (_Save == null)
				return false;

			return true;
		}

        //-----------------------------------------------------------
        public void Dispose()
        {
            // Clears only the field that Dispose is called on; because Project is a struct, other
            // copies still hold the object.
            this._project = null;
        }

        public void Save()
        {
            // Passes one null argument for the method's single parameter, because Invoke requires
            // the argument count to match.
            _Save.Invoke(this._project, new object[] { null });
        }

		#endregion

		#region Public Properties

		//-----------------------------------------------------------
		public ProjectItems ProjectItems
		{
			get { return new ProjectItems(_ProjectItems.GetValue(this._project, null)); }
		}

		//-----------------------------------------------------------
		public string UniqueName
		{
			// Any failure while reading is swallowed and reported as null, so
			// ProjectEntry.ToString, which uses this value, does not throw.
			get { try { return _UniqueName.GetValue(this._project, null) as string; } catch { return null; } }
		}

		//-----------------------------------------------------------
		public object Object
		{
			get { return _Object.GetValue(this._project, null); }
		}

		//-----------------------------------------------------------
		public bool IsLangProject
		{
			get
			{
				// Compares the kind string to the constants read from the PrjKind and PrjKind2
				// fields; any other kind gives false.
				string kind = this.Kind;
				return kind == PrjKind.prjKindCSharpProject || kind == PrjKind.prjKindVBProject ||
					kind == PrjKind2.prjKindVJSharpProject;
			}
        }

        //-----------------------------------------------------------
        public string Kind
        {
            get { return _Kind.GetValue(this._project, null) as string; }
        }

		//-----------------------------------------------------------
		public References References
		{
			// On any failure while reading, it returns a default References, whose Count is 0 and
			// whose IsValid is false.
			get { try { return new References(_References.GetValue(this.Object, null)); } catch { return new References(); } }
		}

        //-----------------------------------------------------------
        public string FileName
        {
            get { return _FileName.GetValue(this._project, null) as string; }
        }
		
		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._project != null; }
		}

		#endregion
	}


	/// <summary>
	/// Wraps an automation item collection. Item is invoked with the index boxed as int, and the
	/// callers in this document pass indices from 1 to Count.
	/// </summary>
	public struct ProjectItems
	{
		#region Private Fields

		private static Type _ProjectItems;
		private static PropertyInfo _Count;
		private static MethodInfo _Item;
		private static MethodInfo _AddFolder;
		private static MethodInfo _AddFromFileCopy;
		private object _projectItems;

		#endregion

		#region Ctors and Destructors

		public ProjectItems(object obj)
		{
			this._projectItems = obj;
		}

		#endregion

		#region Public Methods

		public static bool Initialize()
		{
			_ProjectItems = DTE.GetType(DTE.EnvDTE, "EnvDTE.ProjectItems");
			if (_ProjectItems == null)
				return false;

			_Count = DTE.GetPropertyInfo(_ProjectItems, "Count");
			if (_Count == null)
				return false;

			_Item = DTE.GetMethodInfo(_ProjectItems, "Item");
			if (_Item == null)
				return false;

			_AddFolder = DTE.GetMethodInfo(_ProjectItems, "AddFolder");
			if (_AddFolder == null)
				return false;

			_AddFromFileCopy = DTE.GetMethodInfo(_ProjectItems, "AddFromFileCopy");
			if (_AddFromFileCopy == null)
				return false;

			return true;
		}

		#endregion

		#region Public Properties

		//-----------------------------------------------------------
		public int Count
		{
			// The boxed value is unboxed straight to int, so the automation property must return
			// an Int32.
			get { return (int)_Count.GetValue(this._projectItems, null); }
		}

		//-----------------------------------------------------------
		public ProjectItem this[int index]
		{
			get { return new ProjectItem(_Item.Invoke(this._projectItems, new object[] { index })); }
		}

		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._projectItems != null; }
		}

		#endregion

		#region Public Methods

		//-----------------------------------------------------------
		public ProjectItem AddFolder(string name, string kind)
		{
			// Errors from the automation call arrive as exceptions thrown by Invoke;
			// TryGetResourceFolder catches them.
			return new ProjectItem(_AddFolder.Invoke(this._projectItems, new object[] { name, kind }));
		}

		//-----------------------------------------------------------
		public ProjectItem AddFromFileCopy(string fileName)
		{
			// Adds a copy of the file to this collection and wraps the new item.
			return new ProjectItem(_AddFromFileCopy.Invoke(this._projectItems, new object[] { fileName }));
		}

		#endregion
	}

	/// <summary>
	/// Wraps the solution's project collection; it is indexed the same way as ProjectItems.
	/// </summary>
	public struct Projects
	{
		#region Private Fields

		private static Type _Projects;
		private static PropertyInfo _Count;
		private static MethodInfo _Item;
		private object _projects;

		#endregion

		#region Ctors and Destructors

		public Projects(object obj)
		{
			this._projects = obj;
		}

		#endregion

		#region Public Methods

		public static bool Initialize()
		{
			_Projects = DTE.GetType(DTE.EnvDTE, "EnvDTE.Projects");
			if (_Projects == null)
				return false;

			_Count = DTE.GetPropertyInfo(_Projects, "Count");
			if (_Count == null)
				return false;

			_Item = DTE.GetMethodInfo(_Projects, "Item");
			if (_Item == null)
				return false;

			return true;
		}

		#endregion

		#region Public Properties

		//-----------------------------------------------------------
		public int Count
		{
			get { return (int)_Count.GetValue(this._projects, null); }
		}

		//-----------------------------------------------------------
		public Project this[int index]
		{
			get { return new Project(_Item.Invoke(this._projects, new object[] { index })); }
		}
		
		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._projects != null; }
		}

		#endregion
	}

	/// <summary>
	/// Wraps one project item, such as a folder or a file.
	/// </summary>
	public struct ProjectItem
	{
		#region Private Fields

		private static Type _ProjectItem;
		private static PropertyInfo _ProjectItems;
		private static PropertyInfo _Name;
		private static PropertyInfo _FileCount;
		private static MethodInfo _FileNames;
		private static MethodInfo _Remove;
		private object _projectItem;

		#endregion

		#region Ctors and Destructors

		public ProjectItem(object obj)
		{
			this._projectItem = obj;
		}

		#endregion

		#region Public Methods

		//-----------------------------------------------------------
		public static bool Initialize()
		{
			_ProjectItem = DTE.GetType(DTE.EnvDTE, "EnvDTE.ProjectItem");
			if (_ProjectItem == null)
				return false;

			_ProjectItems = DTE.GetPropertyInfo(_ProjectItem, "ProjectItems");
			if (_ProjectItems == null)
				return false;
			_Name = DTE.GetPropertyInfo(_ProjectItem, "Name");
			if (_Name == null)
				return false;
			_FileCount = DTE.GetPropertyInfo(_ProjectItem, "FileCount");
			if (_FileCount == null)
				return false;

			// FileNames is an indexed property, so its getter method get_FileNames is looked up
			// and invoked with an index instead of being read through a PropertyInfo.
			_FileNames = DTE.GetMethodInfo(_ProjectItem, "get_FileNames");
			if (_FileNames == null)
				return false;
			_Remove = DTE.GetMethodInfo(_ProjectItem, "Remove");
			if (_Remove == null)
				return false;

			return true;
		}
		
		//-----------------------------------------------------------
		public void Dispose()
		{
			this._projectItem = null;
		}

		//-----------------------------------------------------------
		public void Remove()
		{
			_Remove.Invoke(this._projectItem, null);
			// Clearing the field after removal makes IsValid and Initialized false for this copy,
			// so it is not used again on the removed item.
			this._projectItem = null;
		}

		#endregion

		#region Public Properties
		
		//-----------------------------------------------------------
		public bool Initialized
		{
			get { return this._projectItem != null; }
		}

		//-----------------------------------------------------------
		public ProjectItems ProjectItems
		{
			get { return new ProjectItems(_ProjectItems.GetValue(this._projectItem, null)); }
		}

		//-----------------------------------------------------------
		public string Name
		{
			get { return _Name.GetValue(this._projectItem, null) as string; }
		}

		//-----------------------------------------------------------
		public int FileCount
		{
			// The value is a boxed short and must be unboxed as short before it is widened to int;
			// unboxing it directly to int would throw InvalidCastException.
			get { return (short)_FileCount.GetValue(this._projectItem, null); }
		}
		
		//-----------------------------------------------------------
		public string FileName
		{
			get
			{
				if (FileCount <= 0)
					return null;
				// Returns the first file's path, passing index 0 as a short to match the getter's
				// parameter type; an item with no files gives null without calling the getter.
				return _FileNames.Invoke(this._projectItem, new object[] { (short)0 }) as string;
			}
		}
		
		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._projectItem != null; }
		}

		#endregion
	}

	/// <summary>
	/// Wraps one project reference read from a References collection.
	/// </summary>
	public struct Reference
	{
		#region Private Fields

		private static Type _Reference;
		private static PropertyInfo _Type;
		private static PropertyInfo _Path;
		private object _reference;

		#endregion

		#region Ctors and Destructors
		
		//-----------------------------------------------------------
		public Reference(object obj)
		{
			this._reference = obj;
		}

		#endregion

		#region Public Methods

		//-----------------------------------------------------------
		public static bool Initialize()
		{
			_Reference = DTE.GetType(DTE.VSLangProj, "VSLangProj.Reference");
			if (_Reference == null)
				return false;

			_Type = DTE.GetPropertyInfo(_Reference, "Type");
			if (_Type == null)
				return false;

			_Path = DTE.GetPropertyInfo(_Reference, "Path");
			if (_Path == null)
				return false;

			return true;
		}

		//-----------------------------------------------------------
		public void Dispose()
		{
			this._reference = null;
		}

		#endregion

		#region Public Properties

		//-----------------------------------------------------------
		public object Type
		{
			// Returned as the raw boxed value; DTE.prjReferenceTypeAssembly provides a value of
			// the reflected enum to compare it with.
			get { return _Type.GetValue(this._reference, null); }
		}

		//-----------------------------------------------------------
		public string Path
		{
			get { return _Path.GetValue(this._reference, null) as string; }
		}

		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._reference != null; }
		}

		#endregion
	}

	/// <summary>
	/// Exposes project kind strings read from the static fields of the reflected PrjKind type;
	/// Project.IsLangProject and ProjectEntry.ImageIndex compare Project.Kind against them.
	/// </summary>
	public struct PrjKind
	{
		#region Private Types
		
		private static Type type;

		#endregion

		#region Public Methods

		//-----------------------------------------------------------
		public static bool Initialize()
		{
			type = DTE.GetType(DTE.VSLangProj, "VSLangProj.PrjKind");
			if (type == null)
				return false;

			_prjKindCSharpProject = DTE.GetFieldInfo(type, "prjKindCSharpProject");
			if (_prjKindCSharpProject == null)
				return false;
			_prjKindVBProject = DTE.GetFieldInfo(type, "prjKindVBProject");
			if (_prjKindVBProject == null)
				return false;
			_prjKindVSAProject = DTE.GetFieldInfo(type, "prjKindVSAProject");
			if (_prjKindVSAProject == null)
				return false;

			return true;
		}

		#endregion

		#region Fields and Properties

		private static FieldInfo _prjKindCSharpProject;
		//-----------------------------------------------------------
		public static string prjKindCSharpProject
		{
			// GetValue(null) reads the static field, and it does so again on every access.
			get { return _prjKindCSharpProject.GetValue(null) as string; }
		}

		private static FieldInfo _prjKindVBProject;
		//-----------------------------------------------------------
		public static string prjKindVBProject
		{
			get { return _prjKindVBProject.GetValue(null) as string; }
		}

		private static FieldInfo _prjKindVSAProject;
		//-----------------------------------------------------------
		public static string prjKindVSAProject
		{
			get { return _prjKindVSAProject.GetValue(null) as string; }
        }

        #endregion
    }

    /// <summary>
    /// Same pattern as PrjKind, for the kind defined in the VSLangProj2 assembly.
    /// </summary>
    public struct PrjKind2
    {
        #region Private Types
		
		private static Type type;

		#endregion

		#region Public Methods

		//-----------------------------------------------------------
		public static bool Initialize()
		{
			type = DTE.GetType(DTE.VSLangProj2, "VSLangProj2.PrjKind2");
			if (type == null)
				return false;

			_prjKindVJSharpProject = DTE.GetFieldInfo(type, "prjKindVJSharpProject");
			if (_prjKindVJSharpProject == null)
				return false;

			return true;
		}

		#endregion

        #region Fields and Properties

        private static FieldInfo _prjKindVJSharpProject;
        //-----------------------------------------------------------
        public static string prjKindVJSharpProject
        {
            get { return _prjKindVJSharpProject.GetValue(null) as string; }
        }

        #endregion
    }

	/// <summary>
	/// Wraps a project's reference collection; a default instance holds no object.
	/// </summary>
	public struct References
	{
		#region Private Fields

		private static Type _References;
		private static PropertyInfo _Count;
		private static MethodInfo _Item;
		private object _references;

		#endregion

		#region Ctors and Destructors
		
		//-----------------------------------------------------------
		public References(object obj)
		{
			this._references = obj;
		}

		#endregion

		#region Public Methods
		
		//-----------------------------------------------------------
		public static bool Initialize()
		{
			_References = DTE.GetType(DTE.VSLangProj, "VSLangProj.References");
			if (_References == null)
				return false;

			_Count = DTE.GetPropertyInfo(_References, "Count");
			if (_Count == null)
				return false;

			_Item = DTE.GetMethodInfo(_References, "Item");
			if (_Item == null)
				return false;

			return true;
		}

		#endregion

		#region Public Properties

		//-----------------------------------------------------------
		public int Count
		{
			get
			{
                // A default References, as returned when Project.References fails, holds no
                // object, so Count reports 0 and loops over it do nothing.
                if (_references != null)
                    return (int)_Count.GetValue(this._references, null);
                else
				    return 0;
			}
		}

		//-----------------------------------------------------------
		public Reference this[int index]
		{
			get { return new Reference(_Item.Invoke(this._references, new object[] { index })); }
		}

		//-----------------------------------------------------------
		public bool IsValid
		{
			get { return this._references != null; }
		}

		#endregion
	}
}
