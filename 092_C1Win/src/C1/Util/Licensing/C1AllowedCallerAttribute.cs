using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Names the assemblies that may use this assembly without license checking.
    /// Callers are matched by the patterns given to the attribute instances on this assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the C1AllowedCallerAttribute class.
        /// </summary>
        /// <param name="tokens">Provide patterns to match the full name of assemblies,
        /// seperates several tokens that must appear in order in a pattern with a semicolon (;)
        ///</param>
        public C1AllowedCallerAttribute(params string [] tokens)
        {
            AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        #region Static members

        /// <summary>
        /// Gets a string with the name of the assembly which has the stackframes MethodInfo.
        /// You can use this method to find out which external caller calls the component.
        /// </summary>
        /// <param name="sf">A Stackframe which can originate from a stacktrace.</param>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string assemblyname = null;
            try
            {
                MethodBase method = sf.GetMethod();
                if (method != null)
                {
                    Type t = method.ReflectedType;
                    if (t != null)
                    {
                        Assembly a = t.Assembly;
                        if (a != null)
                            assemblyname = a.FullName;
                    }
                }
            }
            catch { assemblyname = null; }
            return assemblyname;
        }

        /// <returns>True if a caller is allowed to to use the assembly.</returns>
        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute [] attributes = null;

            // Only attributes on this assembly are considered. If reading them fails, no caller is
            // allowed.
            try { attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
                typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[]; }
            catch { attributes = null; }

            if ((attributes != null)&&(attributes.Length > 0))
            {
                List<string> strAllowedAssemblies = new List<string>();
                foreach (C1AllowedCallerAttribute a in attributes)
                {
                    string [] attrs = a.AllowedAssemblies;
                    if ((attrs != null) && (attrs.Length > 0))
                        strAllowedAssemblies.AddRange(attrs);
                }

                if ((strAllowedAssemblies != null) && (strAllowedAssemblies.Count > 0))
                {
                    string executingassemblyname = Assembly.GetExecutingAssembly().FullName;
                    // The public key token part of this assembly's full name is used to skip
                    // frames from assemblies signed with the same key.
                    int tokenlength = executingassemblyname.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                    if (tokenlength > 0)
                    {
                        string component_token = executingassemblyname.Substring(tokenlength);
                        // Every frame on the current stack is checked, so one allowed assembly
                        // anywhere in the call chain is enough.
                        StackFrame[] frames = (new StackTrace()).GetFrames();
                        if ((frames != null) && (frames.Length > 0))
                        {
                            foreach (StackFrame frame in frames)
                            {
                                string assemblyname = GetStackframeAssemblyName(frame);
                                if ((assemblyname == executingassemblyname)||(assemblyname==null))
                                    continue;
                                int tokenlength2 = assemblyname.LastIndexOf("PublicKeyToken=",
                                    StringComparison.OrdinalIgnoreCase);
                                // If a name has no "PublicKeyToken=", the index is −1 and
                                // Substring throws. That exception is not caught here.
                                if (assemblyname.Substring(tokenlength2) == component_token) continue;
                                foreach (string strAllowedAssembly in strAllowedAssemblies)
                                {
                                    // A pattern is split on ';', and its tokens must appear in
                                    // order in the caller's full name, case-insensitively.
                                    // Example: "Foo;PublicKeyToken=ab" matches "Foo.Bar, …,
                                    // PublicKeyToken=ab12…".
                                    string[] tokens = strAllowedAssembly.Split(';');
                                    if ((tokens != null) && (tokens.Length > 0))
                                    {
                                        int i=0;
                                        foreach (string token in tokens)
                                        {
                                            i=assemblyname.IndexOf(token,i,StringComparison.OrdinalIgnoreCase);
                                            if (i < 0) break;
                                            i += token.Length;
                                        }
                                        // An empty token matches anywhere, so an empty pattern
                                        // allows every caller.
                                        if (i >= 0)
                                            return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        #endregion Static members


    }
}
