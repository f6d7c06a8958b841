using System;
using System.Reflection;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;



namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// DTE 
    /// </summary>
    public struct DTE
    {
        /// <summary>
        /// EnvDTE module
        /// </summary>
        public static Assembly EnvDTE;

        /// <summary>
        /// EnvDTE80 module
        /// </summary>
        public static Assembly EnvDTE80;

        /// <summary>
        /// VSLangProj module
        /// </summary>
        public static Assembly VSLangProj;

        /// <summary>
        /// VSLangProj2 module
        /// </summary>
        public static Assembly VSLangProj2;

        /// <summary>
        /// VSLangProj80 module
        /// </summary>
        public static Assembly VSLangProj80;

        /// <summary>
        /// _DTE type
        /// </summary>
        static Type _DTE_Type;

        /// <summary>
        /// prjReferenceType type
        /// </summary>
        static Type prjReferenceType_Type;

        /// <summary>
        /// _DTE.Solution PropertyInfo
        /// </summary>
        static PropertyInfo _DTE_Solution_PropertyInfo;

        /// <summary>
        /// _DTE object
        /// </summary>
        object _DTE_;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="obj">_DTE object</param>
        public DTE(object obj)
        {
            // Other methods expect a _DTE object here; Initialize fills it through the ref
            // parameter.
            _DTE_ = obj;
        }

        /// <summary>
        /// Load assembly from name (!without version)
        /// </summary>
        /// <param name="name">Assembly name</param>
        /// <returns>_Assembly</returns>
        static Assembly LoadAssembly(string name)
        {
            try
            {
                // Loads by simple name, so whatever version the runtime resolves is used. Any
                // failure gives null.
                return Assembly.Load(name);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Find all required components
        /// </summary>
        /// <param name="dte">Destinatoin struct</param>
        /// <returns>True if success</returns>
        public static bool Initialize(ComponentDesigner componentDesigner, ref DTE dte)
        {
            // Load EnvDTE assembly
            EnvDTE = LoadAssembly("EnvDTE");
            // Every step returns false at the first thing missing, and the statics set so far
            // remain as they are.
            if (EnvDTE == null)
            {
                return false;
            }

            // Load EnvDTE80 assembly
            EnvDTE80 = LoadAssembly("EnvDTE80");
            if (EnvDTE80 == null)
            {
                return false;
            }

            // Load VSLangProj assembly
            VSLangProj = LoadAssembly("VSLangProj");
            if (VSLangProj == null)
            {
                return false;
            }

            // Load VSLangProj2 assembly
            VSLangProj2 = LoadAssembly("VSLangProj2");
            if (VSLangProj2 == null)
            {
                return false;
            }
            
            // Load VSLangProj80 assembly
            VSLangProj80 = LoadAssembly("VSLangProj80");
            if (VSLangProj80 == null)
            {
                return false;
            }

            // Load _DTE type
            _DTE_Type = GetType(EnvDTE, "EnvDTE._DTE");
            if (_DTE_Type == null)
            {
                return false;
            }

            // Load prjReferenceType type
            prjReferenceType_Type = GetType(VSLangProj, "VSLangProj.prjReferenceType");
            if (prjReferenceType_Type == null)
            {
                return false;
            }

            // Load _DTE.Solution PropertyInfo
            _DTE_Solution_PropertyInfo = GetPropertyInfo(_DTE_Type, "Solution");
            if (_DTE_Solution_PropertyInfo == null)
            {
                return false;
            }

            // Load Project type
            if (!Project.Initialize())
            {
                return false;
            }

            // Load Solution type
            if (!Solution.Initialize())
            {
                return false;
            }

            // Load ProjectItems type
            if (!ProjectItems.Initialize())
            {
                return false;
            }

            // Load ProjectItem type
            if (!ProjectItem.Initialize())
            {
                return false;
            }

            // Load Reference type
            if (!Reference.Initialize())
            {
                return false;
            }

            // Load PrjKind type
            if (!PrjKind.Initialize())
            {
                return false;
            }

            // Load PrjKind2 type
            if (!PrjKind2.Initialize())
            {
                return false;
            }

            // Load Projects type
            if (!Projects.Initialize())
            {
                return false;
            }

            // Load References type
            if (!References.Initialize())
            {
                return false;
            }

            // Load SolutionBuild type
            if (!SolutionBuild.Initialize())
            {
                return false;
            }


            // Load _DTE object
            MethodInfo getService = componentDesigner.GetType().GetMethod("GetService", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (getService == null)
            {
                return false;
            }
            // The _DTE type is the service key; a null result means the designer is not hosted in
            // an IDE that gives it.
            dte._DTE_ = getService.Invoke(componentDesigner, new object[] { _DTE_Type });
            if (dte._DTE_ == null)
            {
                return false;
            }

            return true;
        }

        #region ** Helpers
        /// <summary>
        /// Get Type from resirces and text
        /// </summary>
        /// <param name="assembly">Destinatoin assembly</param>
        /// <param name="typeName">Type name</param>
        /// <returns>Type</returns>
        public static Type GetType(Assembly assembly, string typeName)
        {

            // Gives null rather than throwing when the type is missing.
            Type res = assembly.GetType(typeName, false);
            return res;
        }

        /// <summary>
        /// Get PropertyInfo from type and name
        /// </summary>
        /// <param name="type">Desintation type</param>
        /// <param name="propertyName">Property name</param>
        /// <returns>PropertyInfo</returns>
        public static PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {

            // Only public instance or static members are found; a missing name gives null.
            PropertyInfo res = type.GetProperty(propertyName);
            return res;
        }

        /// <summary>
        /// Get FieldInfo from type and name
        /// </summary>
        /// <param name="type">Desintation type</param>
        /// <param name="fieldName">Property name</param>
        /// <returns>FieldInfo</returns>
        public static FieldInfo GetFieldInfo(Type type, string fieldName)
        {
            FieldInfo res = type.GetField(fieldName);
            return res;
        }

        /// <summary>
        /// Get MethodInfo from type and name
        /// </summary>
        /// <param name="type">Desintation type</param>
        /// <param name="methodName">Property name</param>
        /// <returns>MethodInfo</returns>
        public static MethodInfo GetMethodInfo(Type type, string methodName)
        {
            MethodInfo res = type.GetMethod(methodName);
            return res;
        }
        #endregion

        #region ** prjReferenceType

        /// <summary>
        /// Get prjReferenceType.prjReferenceTypeAssembly property
        /// </summary>
        public static object prjReferenceTypeAssembly
        {
            get
            {
                // Needs a prior successful Initialize; before that, the enum type is null and
                // Parse throws.
                return Enum.Parse(prjReferenceType_Type, "prjReferenceTypeAssembly");
            }
        }

        #endregion

        #region ** Solution

        /// <summary>
        /// Get Solution interface by _DTE object
        /// </summary>
        public Solution Solution
        {
            get
            {
                // Each read wraps a fresh property value; a null DTE object gives an exception
                // from reflection.
                return new Solution(_DTE_Solution_PropertyInfo.GetValue(_DTE_, null));
            }
        }


        #endregion


        /// <summary>
        /// Is valid
        /// </summary>
        public bool IsValid
        {
            // True only once Initialize has filled the DTE object.
            get { return (_DTE_ != null); }
        }
    }
}
