using System;
using C1.Silverlight.FlexReport.Resources;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Contains parameters for TalleRen events.
    /// </summary>
    public class ReportEventArgs : EventArgs
    {
        /// <summary>
        /// Gets index of the page to handle. 
        /// </summary>
        public readonly int Page;

        /// <summary>
        /// Gets type of the current section (valid only for the layout processing events).
        /// </summary>
        public readonly SectionTypeEnum Section;

        internal ReportEventArgs(int page, SectionTypeEnum section)
        {
            Page = page;
            Section = section;
        }
        internal ReportEventArgs(int page)
        {
            Page = page;
            // Without a section argument, Section is Undefined, so handlers must not rely on it
            // outside layout processing events.
            Section = SectionTypeEnum.Undefined;
        }
    }

    /// <summary>
    /// Contains parameters for TalleRen error layout events.
    /// </summary>
    public class ReportErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets index of the page on which an error has occurred. 
        /// </summary>
        public readonly int Page;

        /// <summary>
        /// Gets exception thrown while processing layout. 
        /// </summary>
        public readonly Exception Exception;

        /// <summary>
        /// Gets or sets a value indicating whether an exception of the given page
        /// was resolved and the process of generating the report can be resumed.
        /// </summary>
        public bool Handled;

        internal ReportErrorEventArgs(int page, Exception e, bool fatal)
        {
            Page = page;
            Exception = e;
            // A fatal error starts with Handled false, so processing resumes only if a handler
            // sets it to true; a non-fatal error starts with Handled true and resumes unless a
            // handler clears it.
            Handled = !fatal;
        }
    }

    /// <summary>
    /// Contains parameters for TalleRen script object layout event.
    /// </summary>
    public class ReportGetScriptObjectEventArgs : EventArgs
    {
        private string _name;
        private object _object;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGetScriptObjectEventArgs"/>.
        /// </summary>
        /// <param name="name">Name of the script object representing the data in report script code.</param>
        public ReportGetScriptObjectEventArgs(string name)
        {
            // The name is stored as given and cannot change, so the handler's only output is
            // Object.
            _name = name;
        }

        /// <summary>
        /// Gets name of the script object representing the data in report script code.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Sets or gets object representing the data.
        /// </summary>
        public object Object
        {
            // Object stays null unless a handler sets it.
            get { return _object; }
            set { _object = value; }
        }
    }

    /// <summary>
    /// Defines an action that runs script code in .NET environment.
    /// </summary>
    public class ExecuteScriptAction : BeldaTorAction
    {
        static ExecuteScriptAction()
        {
            // The table is created before RegisterType so that the type is fully set up by the
            // time it is registered for serialization under "FRESA".
            s_PropsTable = new PropsTable();
            RegisterType(typeof(ExecuteScriptAction), "FRESA", 100);
        }

        /// <summary>
        /// The parameterless constructor leaves _script null until deserialization fills it through
        /// the props table.
        /// </summary>
        internal ExecuteScriptAction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteScriptAction"/> class.
        /// </summary>
        /// <param name="script">Script code to run.</param>
        public ExecuteScriptAction(string script)
        {
            _script = script;
        }

#if WINFORMS
        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
#else
        internal override Document.Serialization.IC1PropsTable GetPropsTable()
#endif
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">Another object to compare to.</param>
        /// <returns>true if this instance and <paramref name="obj"/> are equal; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            ExecuteScriptAction action = obj as ExecuteScriptAction;
            if (action == null) return false;

            // Equality depends only on the script text, so two actions with null scripts are
            // equal, and so are two with identical code.
            return _script == action._script;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // A null script hashes to 0, matching Equals, which treats any two null scripts as
            // equal.
            if (_script != null) return _script.GetHashCode();

            return 0;
        }

        /// <summary>
        /// Gets script code to run. 
        /// </summary>
        public string Script
        {
            get { return _script; }
        }
        private string _script;

        private static readonly PropsTable s_PropsTable;
        private class PropsTable : PropsTable<ExecuteScriptAction>
        {
            public PropsTable()
            {
                // A null or empty script writes no "S" entry, so reading it back leaves _script
                // null; an empty script therefore comes back as null and no longer equals the
                // original.
                RegisterProp(
                    "S",
                    (w, o) => w.WriteIfNotNullOrEmpty("S", o._script),
                    (r, o) => o._script = r.ReadString());
            }

            const string c_Script = "S";
        }
    }
}
