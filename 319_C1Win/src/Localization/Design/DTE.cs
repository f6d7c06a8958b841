/*
 * Wraps EnvDTE automation objects (solution, projects, project items, references) in small structs
 * that reach them only through reflection. DTE.Initialize loads the automation assemblies by name,
 * then calls each wrapper's static Initialize to cache the Type, PropertyInfo, MethodInfo and
 * FieldInfo objects it needs. It stops with false at the first lookup that returns null. Last, it
 * obtains the environment object from the designer's GetService and stores it in the caller's DTE.
 * Each wrapper instance holds one underlying object, and navigation such as
 * Solution.Projects[i].ProjectItems returns fresh wrappers around values read through the cached
 * members. The static cache must therefore be filled before any instance member is used.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Localization.Design
{
	/// <summary>
	/// Static fields form the reflection cache that the other wrappers' Initialize methods read
	/// from. Instance state is only the environment object.
	/// </summary>
	public struct DTE
	{
		//------------------------------------------------------------------------------------

		public static Assembly EnvDTE;
		public static Assembly EnvDTE80;
		public static Assembly VSLangProj;
		public static Assembly VSLangProj2;
		public static Assembly VSLangProj80;

		/// <summary>
		/// Also serves as the service type passed to the designer's GetService at the end of
		/// Initialize.
		/// </summary>
		private static Type _DTE;

		/// <summary>
		/// Applied to the environment object by the Solution property.
		/// </summary>
		private static PropertyInfo DTE_Solution;
		/// <summary>
		/// Kept so prjReferenceTypeAssembly can parse an enum member by name at run time.
		/// </summary>
		private static Type prjReferenceType;

		//------------------------------------------------------------------------------------

		private object _application;

		//------------------------------------------------------------------------------------
		
		public DTE(object obj)
		{
			// A default DTE holds null here, so its IsValid is false.
			_application = obj;
		}

		//------------------------------------------------------------------------------------

		private static Assembly GetAssembly(string name)
		{
			// Any load failure becomes null, so Initialize reports false instead of throwing.
			try
			{
				return Assembly.Load(name);
			}
			catch
			{
				return null;
			}
		}

		//------------------------------------------------------------------------------------

		public static bool Initialize(System.ComponentModel.Design.ComponentDesigner componentDesigner, ref DTE dte)
		{
			// Assemblies are loaded first because every later type lookup reads these static
			// fields. A false return leaves the fields already set in place and later ones
			// unchanged.
			EnvDTE = GetAssembly("EnvDTE");
			if(EnvDTE == null)
				return false;

			EnvDTE80 = GetAssembly("EnvDTE80");
			if(EnvDTE80 == null)
				return false;

			VSLangProj = GetAssembly("VSLangProj");
			if(VSLangProj == null)
				return false;

			VSLangProj2 = GetAssembly("VSLangProj2");
			if(VSLangProj2 == null)
				return false;

			VSLangProj80 = GetAssembly("VSLangProj80");
			if(VSLangProj80 == null)
				return false;

			//------------------------------------------------------------------------------------

			_DTE = GetType(EnvDTE, "EnvDTE._DTE");
			// Type lookups pass throwOnError false, so a missing type surfaces as null and ends
			// initialization with false.
			if(_DTE == null)
				return false;

			// Resolved on DTE itself because prjReferenceTypeAssembly parses members of this enum.
			prjReferenceType = GetType(VSLangProj, "VSLangProj.prjReferenceType");
			if(prjReferenceType == null)
				return false;

			//------------------------------------------------------------------------------------

			DTE_Solution = GetPropertyInfo(_DTE, "Solution");
			// Looked up on the _DTE interface type and later applied to the object that GetService
			// returns.
			if(DTE_Solution == null)
				return false;

			//------------------------------------------------------------------------------------

			if(!Project.Initialize())
				return false;

			// Each wrapper's Initialize reads the assemblies loaded above. The chain stops at the
			// first wrapper whose type or members cannot be found.
			if(!Localization.Design.Solution.Initialize())
				return false;

			if(!ProjectItems.Initialize())
				return false;

			if(!ProjectItem.Initialize())
				return false;

			if(!Reference.Initialize())
				return false;

			if(!PrjKind.Initialize())
				return false;

			if(!PrjKind2.Initialize())
				return false;

			if(!Projects.Initialize())
				return false;

			if(!References.Initialize())
				return false;

			if(!SolutionBuild.Initialize())
				return false;

			//------------------------------------------------------------------------------------
			
			MethodInfo DTEgetService = componentDesigner.GetType().GetMethod("GetService", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			// ComponentDesigner.GetService is protected, hence the NonPublic flag. It is invoked
			// with the _DTE type as the requested service.
			if(DTEgetService == null)
				return false;

			// Assigning through the ref parameter updates the caller's struct. A null result from
			// GetService makes Initialize return false even though the static cache is complete.
			dte._application = DTEgetService.Invoke(componentDesigner, new object[]{_DTE});
			if(dte._application == null)
				return false;

			return true;
		}

		//------------------------------------------------------------------------------------

		#region Public Static Compose Methods

		public static Type GetType(Assembly assembly, string typeName)
		{
			// With throwOnError false, a missing type yields null rather than an exception.
			return assembly.GetType(typeName, false);
		}

		public static PropertyInfo GetPropertyInfo(Type type, string propertyName)
		{
			// Finds only public properties. A missing name yields null, which the Initialize
			// methods treat as failure.
			return type.GetProperty(propertyName);
		}

		public static FieldInfo GetFieldInfo(Type type, string fieldName)
		{
			return type.GetField(fieldName);
		}

		public static MethodInfo GetMethodInfo(Type type, string methodName)
		{
			return type.GetMethod(methodName);
		}

		#endregion

		//------------------------------------------------------------------------------------

		public static object prjReferenceTypeAssembly
		{
			// Returns a boxed enum value parsed from the reflected enum type, so it depends on
			// Initialize having set prjReferenceType.
			get { return Enum.Parse(prjReferenceType, "prjReferenceTypeAssembly"); }
		}

		//------------------------------------------------------------------------------------

		public Solution Solution
		{
			// Each read queries the environment again and returns a new wrapper; nothing is cached
			// per instance.
			get { return new Solution(DTE_Solution.GetValue(_application, null)); }
		}

		public bool IsValid
		{
			// Reports only whether an object is held, not whether that object still works.
			get { return (_application != null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct Solution
	{
		//------------------------------------------------------------------------------------

		private static Type _Solution;

		/// <summary>
		/// Filled from EnvDTE._Solution by Initialize and applied to whatever object an instance
		/// wraps.
		/// </summary>
		private static PropertyInfo _Solution_FullName;
		private static PropertyInfo _Solution_SolutionBuild;
		private static PropertyInfo _Solution_Projects;

		private object _application;

		//------------------------------------------------------------------------------------
		
		public Solution(object obj)
		{
			// No check is made. Wrapping null gives an instance whose IsValid is false and whose
			// property reads throw.
			_application = obj;
		}
		
		//------------------------------------------------------------------------------------

		#region Public Static Initialize Methods

		public static bool Initialize()
		{
			// Reads DTE.EnvDTE, so it works only after DTE.Initialize has loaded that assembly.
			_Solution = DTE.GetType(DTE.EnvDTE, "EnvDTE._Solution");
			if(_Solution == null)
				return false;

			_Solution_FullName = DTE.GetPropertyInfo(_Solution, "FullName");
			if(_Solution_FullName == null)
				return false;

			_Solution_SolutionBuild = DTE.GetPropertyInfo(_Solution, "SolutionBuild");
			if(_Solution_SolutionBuild == null)
				return false;

			_Solution_Projects = DTE.GetPropertyInfo(_Solution, "Projects");
			if(_Solution_Projects == null)
				return false;

			return true;
		}
		#endregion

		//------------------------------------------------------------------------------------

		public string FullName
		{
			// The as cast gives null for a non-string value instead of throwing.
			get { return _Solution_FullName.GetValue(_application, null) as string; }
		}

		public SolutionBuild SolutionBuild
		{
			get { return new SolutionBuild(_Solution_SolutionBuild.GetValue(_application, null)); }
		}

		public Projects Projects
		{
			// Returns a new Projects wrapper on every read.
			get { return new Projects(_Solution_Projects.GetValue(_application, null)); }
		}

		public bool IsValid
		{
			get { return (_application != null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct SolutionBuild
	{
		//------------------------------------------------------------------------------------

		private static Type _SolutionBuild;
		private static PropertyInfo _SolutionBuild_StartupProjects;
		
		private object _application;

		//------------------------------------------------------------------------------------
		
		public SolutionBuild(object obj)
		{
			_application = obj;
		}
		
		//------------------------------------------------------------------------------------

		#region Public Static Initialize Methods
		public static bool Initialize()
		{
			// Resolves the SolutionBuild type from the EnvDTE assembly loaded by DTE.Initialize.
			_SolutionBuild = DTE.GetType(DTE.EnvDTE, "EnvDTE.SolutionBuild");
			if(_SolutionBuild == null)
				return false;

			_SolutionBuild_StartupProjects = DTE.GetPropertyInfo(_SolutionBuild, "StartupProjects");
			if(_SolutionBuild_StartupProjects == null)
				return false;

			return true;
		}
		#endregion

		//------------------------------------------------------------------------------------

		public object StartupProjects
		{
			// The value is returned as-is, without conversion.
			get { return _SolutionBuild_StartupProjects.GetValue(_application, null); }
		}

		public bool IsValid
		{
			get { return (_application != null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct Project
	{
		//------------------------------------------------------------------------------------

		private static Type _Project;
		/// <summary>
		/// Resolved from VSLangProj80, not EnvDTE. Its References property is read from the
		/// project's Object value, not from the project itself.
		/// </summary>
		private static Type _IVsProject80;
		
		private static PropertyInfo _Project_ProjectItems;
		private static PropertyInfo _Project_UniqueName;
		private static PropertyInfo _Project_Object;
		private static PropertyInfo _Project_Kind;
		private static PropertyInfo _Project_FileName;
		private static PropertyInfo _IVsProject80_References;

		private static MethodInfo _Project_Save;
	
		private object _application;

		//------------------------------------------------------------------------------------
		
		public Project(object obj)
		{
			_application = obj;
		}
		
		//------------------------------------------------------------------------------------

		#region Public Static Initialize Methods
		public static bool Initialize()
		{
			_Project = DTE.GetType(DTE.EnvDTE, "EnvDTE.Project");
			if(_Project == null)
				return false;
			
			_Project_ProjectItems = DTE.GetPropertyInfo(_Project, "ProjectItems");
			if(_Project_ProjectItems == null)
				return false;

			_Project_UniqueName = DTE.GetPropertyInfo(_Project, "UniqueName");
			if(_Project_UniqueName == null)
				return false;

			_Project_Object = DTE.GetPropertyInfo(_Project, "Object");
			if(_Project_Object == null)
				return false;

			// This Initialize depends on two of the loaded assemblies: EnvDTE and VSLangProj80.
			_IVsProject80 = DTE.GetType(DTE.VSLangProj80, "VSLangProj80.VSProject2");
			if(_IVsProject80 == null)
				return false;

			_Project_Kind = DTE.GetPropertyInfo(_Project, "Kind");
			if(_Project_Kind == null)
				return false;

			_IVsProject80_References = DTE.GetPropertyInfo(_IVsProject80, "References");
			if(_IVsProject80_References == null)
				return false;

			_Project_FileName = DTE.GetPropertyInfo(_Project, "FileName");
			if(_Project_FileName == null)
				return false;

			_Project_Save = DTE.GetMethodInfo(_Project, "Save");
			if(_Project_Save == null)
				return false;
	
			return true;
		}
		#endregion

		//------------------------------------------------------------------------------------

		public void Dispose()
		{
			// Clears only this copy's reference; other copies of the struct still hold the object.
			_application = null;
		}

		public void Save()
		{
			// new object[1] passes a single null argument to Save.
			_Project_Save.Invoke(_application, new object[1]);
		}
		
		//------------------------------------------------------------------------------------

		public ProjectItems ProjectItems
		{
			get { return new ProjectItems(_Project_ProjectItems.GetValue(_application, null)); }
		}

		public string UniqueName
		{
			get
			{
				// Any exception from the read is swallowed and turned into null, which
				// ProjectRef.ToString passes on.
				try
				{
					return (string)_Project_UniqueName.GetValue(_application, null);					
				}
				catch
				{
					return null;
				}
			}
		}

		public object Object
		{
			// The project-specific object that References reads its collection from.
			get { return _Project_Object.GetValue(_application, null); }
		}
						
		public bool IsLangProject
		{
			get
			{
				// Kind is read once and compared with constants read from PrjKind and PrjKind2, so
				// both must be initialized. Any other kind gives false.
				string a = Kind;
				return (a == PrjKind.prjKindCSharpProject || a == PrjKind.prjKindVBProject || a == PrjKind2.prjKindVJSharpProject);
			}
		}
				
		public string Kind
		{
			get { return (string)_Project_Kind.GetValue(_application, null); }
		}

		public References References
		{
			get
			{
				// A failure anywhere along the chain yields a References wrapper around null,
				// whose Count is 0, instead of an exception.
				try
				{
					return new References(_IVsProject80_References.GetValue(Object, null));
				}
				catch
				{
					return new References(null);
				}
			}
		}

		public string FileName
		{
			get { return _Project_FileName.GetValue(_application, null) as string; }
		}

		public bool IsValid
		{
			get { return (_application != null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct ProjectItems
	{
		//------------------------------------------------------------------------------------
		
		private static Type _ProjectItems;

		private static PropertyInfo _ProjectItems_Count;
		
		private static MethodInfo _ProjectItems_Item;
		private static MethodInfo _ProjectItems_AddFolder;
		private static MethodInfo _ProjectItems_AddFromFileCopy;

		private object _application;

		//------------------------------------------------------------------------------------
		
		public ProjectItems(object obj)
		{
			_application = obj;
		}
		
		//------------------------------------------------------------------------------------

		#region Public Static Initialize Methods
		public static bool Initialize()
		{
			_ProjectItems = DTE.GetType(DTE.EnvDTE, "EnvDTE.ProjectItems");
			if(_ProjectItems == null)
				return false;

			_ProjectItems_Count = DTE.GetPropertyInfo(_ProjectItems, "Count");
			if(_ProjectItems_Count == null)
				return false;

			_ProjectItems_Item = DTE.GetMethodInfo(_ProjectItems, "Item");
			if(_ProjectItems_Item == null)
				return false;

			_ProjectItems_AddFolder = DTE.GetMethodInfo(_ProjectItems, "AddFolder");
			if(_ProjectItems_AddFolder == null)
				return false;

			_ProjectItems_AddFromFileCopy = DTE.GetMethodInfo(_ProjectItems, "AddFromFileCopy");
			if(_ProjectItems_AddFromFileCopy == null)
				return false;

			return true;
		}
		#endregion

		//------------------------------------------------------------------------------------

		public int Count
		{
			// Unboxes straight to int, so the underlying Count must return an int.
			get { return (int)_ProjectItems_Count.GetValue(_application, null); }
		}

		public ProjectItem this[int index]
		{
			// The index is boxed and passed to Item unchanged. Callers in this document use 1
			// through Count.
			get { return new ProjectItem((object)_ProjectItems_Item.Invoke(_application, new object[]{index})); }
		}

		public bool IsValid
		{
			get {  return (_application != null); }
		}
		//------------------------------------------------------------------------------------

		public ProjectItem AddFolder(string name, string kind)
		{
			// A failure in the underlying call arrives wrapped in TargetInvocationException;
			// ProjectRef.GetLocalizeFolder unwraps it for its message.
			return new ProjectItem((object)_ProjectItems_AddFolder.Invoke(_application, new object[]{name, kind}));
		}

		public ProjectItem AddFromFileCopy(string fileName)
		{
			// Wraps whatever item the environment returns for the added copy.
			return new ProjectItem((object)_ProjectItems_AddFromFileCopy.Invoke(_application, new object[]{fileName}));
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct Projects
	{
		//------------------------------------------------------------------------------------
		
		private static Type _Projects;

		private static PropertyInfo _Projects_Count;
		
		private static MethodInfo _Projects_Item;

		private object _application;

		//------------------------------------------------------------------------------------
		
		public Projects(object obj)
		{
			_application = obj;
		}
		
		//------------------------------------------------------------------------------------

		#region Public Static Initialize Methods
		public static bool Initialize()
		{
			_Projects = DTE.GetType(DTE.EnvDTE, "EnvDTE.Projects");
			if(_Projects == null)
				return false;

			_Projects_Count = DTE.GetPropertyInfo(_Projects, "Count");
			if(_Projects_Count == null)
				return false;

			_Projects_Item = DTE.GetMethodInfo(_Projects, "Item");
			if(_Projects_Item == null)
				return false;

			return true;
		}
		#endregion

		//------------------------------------------------------------------------------------

		public int Count
		{
			// Unlike References.Count, there is no null guard, so a wrapper around null throws
			// here.
			get { return (int)_Projects_Count.GetValue(_application, null); }
		}

		public Project this[int index]
		{
			// Same indexing convention as ProjectItems.
			get { return new Project((object)_Projects_Item.Invoke(_application, new object[]{index})); }
		}

		public bool IsValid
		{
			get {  return (_application != null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct ProjectItem
	{
		//------------------------------------------------------------------------------------
		
		private static Type _ProjectItem;

		/// <summary>
		/// The cached members below are applied to each wrapped item.
		/// </summary>
		private static PropertyInfo _ProjectItem_ProjectItems;
		private static PropertyInfo _ProjectItem_Name;
		private static PropertyInfo _ProjectItem_FileCount;
		
		private static MethodInfo _ProjectItem_get_FileNames;
		private static MethodInfo _ProjectItem_Remove;

		private object _application;

		//------------------------------------------------------------------------------------
		
		public ProjectItem(object obj)
		{
			_application = obj;
		}
		
		#region Public Static Initialize Methods
		public static bool Initialize()
		{
			_ProjectItem = DTE.GetType(DTE.EnvDTE, "EnvDTE.ProjectItem");
			if(_ProjectItem == null)
				return false;
			
			_ProjectItem_ProjectItems = DTE.GetPropertyInfo(_ProjectItem, "ProjectItems");
			if(_ProjectItem_ProjectItems == null)
				return false;

			_ProjectItem_Name = DTE.GetPropertyInfo(_ProjectItem, "Name");
			if(_ProjectItem_Name == null)
				return false;

			_ProjectItem_FileCount = DTE.GetPropertyInfo(_ProjectItem, "FileCount");
			if(_ProjectItem_FileCount == null)
				return false;

			// Looked up as the accessor method of the indexed FileNames property so that an index
			// argument can be passed.
			_ProjectItem_get_FileNames = DTE.GetMethodInfo(_ProjectItem, "get_FileNames");
			if(_ProjectItem_get_FileNames == null)
				return false;

			_ProjectItem_Remove = DTE.GetMethodInfo(_ProjectItem, "Remove");
			if(_ProjectItem_Remove == null)
				return false;
	
			return true;
		}
		#endregion

		//------------------------------------------------------------------------------------

		public void Dispose()
		{
			// Forgets the object without touching the project, whereas Remove deletes the item
			// first.
			_application = null;
		}

		public void Remove()
		{
			// After removal this copy drops the object, so its IsValid and Initialized become
			// false.
			_ProjectItem_Remove.Invoke(_application, null);
			_application = null;
		}

		// ------------------------------------------------------------------------------------
		public bool Initialized
		{
			// Performs the same test as IsValid.
			get { return (_application != null); }
		}

		public ProjectItems ProjectItems
		{
			// Child items of this item; ProjectRef uses it to list the contents of a folder.
			get { return new ProjectItems(_ProjectItem_ProjectItems.GetValue(_application, null)); }
		}

		public string Name
		{
			get { return (string)_ProjectItem_Name.GetValue(_application, null); }
		}

		public int FileCount
		{
			// The property yields a boxed short, so it is unboxed as short first and then widened;
			// unboxing straight to int would throw.
			get { return (int)((short)_ProjectItem_FileCount.GetValue(_application, null)); }
		}

		public string FileName
		{
			get
			{
				// Returns the name at index 0, passed as a short. An item with no files gives
				// null.
				if(FileCount > 0)
					return (string)_ProjectItem_get_FileNames.Invoke(_application, new object[]{(short)0});
				else
					return null;
			}
		}

		public bool IsValid
		{
			get { return (_application != null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct Reference
	{
		//------------------------------------------------------------------------------------

		private static Type _Reference;

		private static PropertyInfo _Reference_Type;
		private static PropertyInfo _Reference_Path;

		private object _application;

		//------------------------------------------------------------------------------------
		
		public Reference(object obj)
		{
			_application = obj;
		}

		//------------------------------------------------------------------------------------

		#region Public Static Initialize Methods
		public static bool Initialize()
		{
			// Resolved from the VSLangProj assembly loaded by DTE.Initialize.
			_Reference = DTE.GetType(DTE.VSLangProj, "VSLangProj.Reference");
			if(_Reference == null)
				return false;

			_Reference_Type = DTE.GetPropertyInfo(_Reference, "Type");
			if(_Reference_Type == null)
				return false;

			_Reference_Path = DTE.GetPropertyInfo(_Reference, "Path");
			if(_Reference_Path == null)
				return false;

			return true;
		}
		#endregion

		//------------------------------------------------------------------------------------

		public void Dispose()
		{
			_application = null;
		}

		public object Type
		{
			// A boxed enum value, so compare it with DTE.prjReferenceTypeAssembly using Equals; ==
			// on two objects compares references.
			get { return _Reference_Type.GetValue(_application, null); }
		}

		public string Path
		{
			// The direct cast accepts null but throws for any non-string value.
			get { return (string)_Reference_Path.GetValue(_application, null); }
		}

		public bool IsValid
		{
			get { return (_application != null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct PrjKind
	{
		//------------------------------------------------------------------------------------

		private static Type _PrjKind;
		
		/// <summary>
		/// Static string fields, read later with GetValue(null) because no instance is involved.
		/// </summary>
		private static FieldInfo _PrjKind_prjKindCSharpProject;
		private static FieldInfo _PrjKind_prjKindVBProject;
		private static FieldInfo _PrjKind_prjKindVSAProject;

		//------------------------------------------------------------------------------------

		public static bool Initialize()
		{
			_PrjKind = DTE.GetType(DTE.VSLangProj, "VSLangProj.PrjKind");
			if(_PrjKind == null)
				return false;

			_PrjKind_prjKindCSharpProject = DTE.GetFieldInfo(_PrjKind, "prjKindCSharpProject");
			if(_PrjKind_prjKindCSharpProject == null)
				return false;

			_PrjKind_prjKindVBProject = DTE.GetFieldInfo(_PrjKind, "prjKindVBProject");
			if(_PrjKind_prjKindVBProject == null)
				return false;

			_PrjKind_prjKindVSAProject = DTE.GetFieldInfo(_PrjKind, "prjKindVSAProject");
			if(_PrjKind_prjKindVSAProject == null)
				return false;

			return true;
		}

		//------------------------------------------------------------------------------------

		public static string prjKindCSharpProject
		{
			// The field is read again on every access.
			get { return (string)_PrjKind_prjKindCSharpProject.GetValue(null); }
		}

		public static string prjKindVBProject
		{
			get { return (string)_PrjKind_prjKindVBProject.GetValue(null); }
		}

		public static string prjKindVSAProject
		{
			get { return (string)_PrjKind_prjKindVSAProject.GetValue(null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct PrjKind2
	{
		//------------------------------------------------------------------------------------
		
		private static Type _PrjKind2;
		private static FieldInfo _PrjKind_prjKindVJSharpProject;

		//------------------------------------------------------------------------------------

		public static bool Initialize()
		{
			// The VJSharp kind lives in VSLangProj2, a separate assembly from the other kinds.
			_PrjKind2 = DTE.GetType(DTE.VSLangProj2, "VSLangProj2.PrjKind2");
			if(_PrjKind2 == null)
				return false;
			
			_PrjKind_prjKindVJSharpProject = DTE.GetFieldInfo(_PrjKind2, "prjKindVJSharpProject");
			if(_PrjKind_prjKindVJSharpProject == null)
				return false;

			return true;
		}

		//------------------------------------------------------------------------------------

		public static string prjKindVJSharpProject
		{
			get { return (string)_PrjKind_prjKindVJSharpProject.GetValue(null); }
		}
	}

	//--------------------------------------------------------------------------------------------------------------

	public struct References
	{
		//------------------------------------------------------------------------------------

		private static Type _References;
		
		private static PropertyInfo _References_Count;
		private static MethodInfo _References_Item;

		private object _application;

		//------------------------------------------------------------------------------------
		
		public References(object obj)
		{
			_application = obj;
		}

		//------------------------------------------------------------------------------------

		#region Public Static Initialize Methods
		public static bool Initialize()
		{
			_References = DTE.GetType(DTE.VSLangProj, "VSLangProj.References");
			if(_References == null)
				return false;

			_References_Count = DTE.GetPropertyInfo(_References, "Count");
			if(_References_Count == null)
				return false;

			_References_Item = DTE.GetMethodInfo(_References, "Item");
			if(_References_Item == null)
				return false;

			return true;
		}
		#endregion

		//------------------------------------------------------------------------------------

		public int Count
		{
			// The null guard lets a wrapper created after a failed lookup report 0. The indexer
			// below has no such guard.
			get { return (_application != null) ? (int)_References_Count.GetValue(_application, null) : 0 ; }
		}

		public Reference this[int index]
		{
			// Wraps the item at the given index, using the same numbering as ProjectItems.
			get { return new Reference(_References_Item.Invoke(_application, new object[]{index})); }
		}

		public bool IsValid
		{
			get { return (_application != null); }
		}
	}
}
