using System;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents the event arguments passed to the <see cref="BraneLia.GetScriptObject"/> event.
    /// </summary>
    public class ReportGetScriptObjectEventArgs : EventArgs
    {
        /// <summary>
        /// The name of the object.  This string can contain sub objects separated by '.'.
        /// </summary>
        /// <remarks>For example, if you defined a Constants object called 
        /// "Constants", then the Name string would contain "Constants.Constant1" when you 
        /// selected Constant1 in your designer.</remarks>
        private string _name;

        /// <summary>
        /// Null until a handler supplies the object for Name. If it is left null, no object was
        /// provided.
        /// </summary>
        private object _object;

        /// <summary>
        /// The name is fixed at construction, and only Object can be set by handlers.
        /// </summary>
        public ReportGetScriptObjectEventArgs(string name)
        {
            _name = name;
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public object Object
        {
            get
            {
                return _object;
            }
            set
            {
                _object = value;
            }
        }
    }

    /// <summary>
    /// Specifies the script that should be executed when the containing field(s) are executed.
    /// </summary>
    public class ExecuteScriptAction : BeldaTorAction
    {
        /// <summary>
        /// Creates the props table and registers the type under the key "FRESA". Both happen in the
        /// static constructor, so they are done before any instance is created or serialized.
        /// </summary>
        static ExecuteScriptAction()
        {
            s_PropsTable = new PropsTable();
            BeldaTorAction.RegisterType(typeof(ExecuteScriptAction), "FRESA", 100);
        }

        /// <summary>
        /// This parameterless constructor is used when the action is created for deserialization,
        /// with the script filled in by the reader.
        /// </summary>
        internal ExecuteScriptAction()
        {
        }

        public ExecuteScriptAction(string script)
        {
            _script = script;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        public override bool Equals(Object obj)
        {
            ExecuteScriptAction o = obj as ExecuteScriptAction;
            if(o == null) return false;
            // Two actions are equal when their scripts are equal as ordinal strings, including
            // both being null. Actions with a null script and with an empty script are not equal.
            return _script == o._script;
        }
        public override int GetHashCode()
        {
            // Hashing follows the same rule as Equals, so a null script hashes to 0.
            if(_script != null) return _script.GetHashCode();
            return 0;
        }

        public string Script
        {
            get { return _script; }
        }

        private string _script;

        #region serialization
        private static readonly PropsTable s_PropsTable;

        private const string c_Script = "S";

        private class PropsTable : BeldaTorAction.PropsTable<ExecuteScriptAction>
        {
            public PropsTable()
            {
                RegisterProp(c_Script,
                             delegate(C1WriterBase w, ExecuteScriptAction o)
                             {
                                 // A null or empty script is not written. Reading such an action
                                 // back leaves _script null, so an empty script does not
                                 // round-trip as empty.
                                 w.WriteIfNotNullOrEmpty(c_Script, o._script);
                             },
                             delegate(C1ReaderBase r, ExecuteScriptAction o)
                             {
                                 o._script = r.ReadString();
                             }
                          );
            }
        }
        #endregion
    }
}
