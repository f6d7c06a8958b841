/*
 * Wraps an EnvDTE project object that is reached only through reflection, so the code needs no
 * compile-time reference to the automation assemblies. The static Initialize resolves the Project
 * and VSProject2 types from the assemblies that DTE.Initialize has already loaded, and caches
 * their properties and the Save method in static fields shared by every instance. Each instance
 * holds one raw project object, and every accessor reads from it through the cached PropertyInfo
 * or MethodInfo. Initialize must succeed before any accessor runs, because the accessors use those
 * static fields without checking them.
 */
using System;
using System.Reflection;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// Project
    /// </summary>
    public struct Project
    {

        /// <summary>
        /// Project type
        /// </summary>
        static Type Project_Type;

        /// <summary>
        /// Project.ProjectItems PropertyInfo
        /// </summary>
        static PropertyInfo Project_PropertyInfo_ProjectItems;

        /// <summary>
        /// Project.UniqueName PropertyInfo
        /// </summary>
        static PropertyInfo Project_PropertyInfo_UniqueName;

        /// <summary>
        /// Project.Object PropertyInfo
        /// </summary>
        static PropertyInfo Project_PropertyInfo_Object;

        /// <summary>
        /// VSProject2 type
        /// </summary>
        static Type VSProject2_Type;

        /// <summary>
        /// Project.Kind PropertyInfo
        /// </summary>
        static PropertyInfo Project_PropertyInfo_Kind;

        /// <summary>
        /// VSProject2.References PropertyInfo
        /// </summary>
        static PropertyInfo VSProject2_Type_PropertyInfo_References;

        /// <summary>
        /// Project.FileName PropertyInfo
        /// </summary>
        static PropertyInfo Project_PropertyInfo_FileName;

        /// <summary>
        /// Project.Save MethodInfo
        /// </summary>
        static MethodInfo Project_MethodInfo_Save;

        /// <summary>
        /// Project object 
        /// </summary>
        object _Project_;

        /// <summary>
        /// Constructor
        /// </summary>
        public Project(object obj)
        {
            // The object is stored as given, with no type check; a null shows up only through
            // IsValid, and a wrong object shows up only when an accessor runs.
            _Project_ = obj;
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        /// <returns>True if success</returns>
        public static bool Initialize()
        {
            // Load Project type
            Project_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.Project");
            // DTE.GetType asks for the type with throwOnError set to false, so a missing type
            // comes back as null. Each lookup is checked, and the first missing member makes
            // Initialize return false; members found before it stay assigned in the static fields.
            if (Project_Type == null)
            {
                return false;
            }

            // Load ProjectItems_PropertyInfo
            Project_PropertyInfo_ProjectItems = DTE.GetPropertyInfo(Project_Type, "ProjectItems");
            if (Project_PropertyInfo_ProjectItems == null)
            {
                return false;
            }

            // Load UniqueName_PropertyInfo
            Project_PropertyInfo_UniqueName = DTE.GetPropertyInfo(Project_Type, "UniqueName");
            if (Project_PropertyInfo_UniqueName == null)
            {
                return false;
            }

            // Load Project_Object_PropertyInfo
            Project_PropertyInfo_Object = DTE.GetPropertyInfo(Project_Type, "Object");
            if (Project_PropertyInfo_Object == null)
            {
                return false;
            }

            // Load VSProject2_Type
            VSProject2_Type = DTE.GetType(DTE.VSLangProj80, "VSLangProj80.VSProject2");
            // VSProject2 lives in the VSLangProj80 assembly, not in EnvDTE, so DTE.VSLangProj80
            // must already be loaded; the References lookup below depends on this type.
            if (VSProject2_Type == null)
            {
                return false;
            }

            // Load Project_Kind_PropertyInfo
            Project_PropertyInfo_Kind = DTE.GetPropertyInfo(Project_Type, "Kind");
            if (Project_PropertyInfo_Kind == null)
            {
                return false;
            }


            // Load _VSProject_References_PropertyInfo
            VSProject2_Type_PropertyInfo_References = DTE.GetPropertyInfo(VSProject2_Type, "References");
            // References is looked up on VSProject2 rather than on Project, because the References
            // getter reads it from the value of the Object property.
            if (VSProject2_Type_PropertyInfo_References == null)
            {
                return false;
            }


            // Load Project_FileName_PropertyInfo
            Project_PropertyInfo_FileName = DTE.GetPropertyInfo(Project_Type, "FileName");
            if (Project_PropertyInfo_FileName == null)
            {
                return false;
            }

            // Load Project_Save_MethodInfo
            Project_MethodInfo_Save = DTE.GetMethodInfo(Project_Type, "Save");
            // DTE.GetMethodInfo looks the method up by name alone, with no parameter types.
            if (Project_MethodInfo_Save == null)
            {
                return false;
            }

            // Reached only when both types and all seven members were found.
            return true;
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            // Only the reference is dropped; nothing here releases the COM object. Afterwards
            // IsValid reports false. Because this is a struct, other copies still hold the object.
            _Project_ = null;
        }

        /// <summary>
        /// Save method
        /// </summary>
        public void Save()
        {
            // The argument array has exactly one element, set to null, so the reflected Save is
            // invoked with one null argument; Invoke requires the array length to match the
            // method's parameter count.
            Project_MethodInfo_Save.Invoke(_Project_, new object[] { null });
        }

        #region ** ProjectItems


        /// <summary>
        /// ProjectItems property
        /// </summary>
        public ProjectItems ProjectItems
        {
            // Each read wraps a new ProjectItems struct around the value read now; nothing is
            // cached between reads.
            get { return new ProjectItems(Project_PropertyInfo_ProjectItems.GetValue(_Project_, null)); }
        }

        #endregion

        #region ** UniqueName

        /// <summary>
        /// UniqueName property
        /// </summary>
        public string UniqueName
        {
            get
            {
                try
                {
                    // Any exception from the reflected getter is swallowed and turned into null,
                    // so callers must accept a null name.
                    return (string)Project_PropertyInfo_UniqueName.GetValue(_Project_, null);
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion

        #region ** Object

        /// <summary>
        /// Object property
        /// </summary>
        public object Object
        {
            get
            {
                // Returns the raw automation object; the References getter reads
                // VSProject2.References from this value.
                return Project_PropertyInfo_Object.GetValue(_Project_, null);
            }
        }

        #endregion

        #region ** Kind

        /// <summary>
        /// IsLangProject property
        /// </summary>
        public bool IsLangProject
        {
            get
            {
                // Kind is read once into a local, so the three comparisons cost a single
                // reflection call; the result is true only when it equals one of the three kind
                // strings taken from PrjKind and PrjKind2.
                string Kind = this.Kind;
                return ((Kind == PrjKind.prjKindCSharpProject) || (Kind == PrjKind.prjKindVBProject) || (Kind == PrjKind2.prjKindVJSharpProject));
            }
        }

        /// <summary>
        /// Kind property
        /// </summary>
        public string Kind
        {
            get
            {
                // The direct cast throws InvalidCastException when the value is not a string; a
                // null value passes through as null.
                return (string)Project_PropertyInfo_Kind.GetValue(_Project_, null);
            }
        }
        #endregion

        #region ** References
        /// <summary>
        /// Define References interface by VSProject object.
        /// </summary>
        /// <returns>References interface</returns>
        public References References
        {
            get
            {
                // Two reflection reads happen here: first the Object property, then
                // VSProject2.References on that object; the result is wrapped in a new References
                // struct.
                return new References(VSProject2_Type_PropertyInfo_References.GetValue(this.Object, null));
            }
        }
        #endregion

        #region ** FileName

        /// <summary>
        /// FileName property
        /// </summary>
        public string FileName
        {
            get
            {
                // Unlike Kind, the as cast yields null for a non-string value instead of throwing.
                return Project_PropertyInfo_FileName.GetValue(_Project_, null) as string;
            }
        }

        #endregion

        /// <summary>
        /// Is valid
        /// </summary>
        public bool IsValid
        {
            // This checks only that a reference is held, not that the automation object behind it
            // is still usable.
            get { return (_Project_ != null); }
        }
    }
}
