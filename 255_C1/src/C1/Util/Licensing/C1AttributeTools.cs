/*
 * Two internal assembly-level attributes used for licensing checks. C1ProductInfoAttribute records
 * product code and GUID pairs, one of which can be marked primary. GetProductInfoAttributes reads
 * these pairs from the executing assembly, or from another assembly's own copy of the attribute
 * type, and GetPrimary picks the primary pair from the result. C1AllowedCallerAttribute holds
 * caller patterns, and IsAllowedAssembly walks the current call stack looking for a frame from a
 * differently signed assembly whose full name matches one of those patterns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace C1.Util.Licensing
{
    #region class C1ProductInfoAttribute
    /// <summary>
    /// AllowMultiple lets one assembly carry several product entries, and GetPrimary chooses among
    /// them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal sealed class C1ProductInfoAttribute : Attribute
    {
        /// <summary>
        /// Leaves _primary false, so an entry built this way is never returned by GetPrimary.
        /// </summary>
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public string ProductCode
        {
            get
            {
                return _productCode;
            }
        }

        public string ProductGUID
        {
            get { return _productGUID; }
        }

        private string _productCode;
        private string _productGUID;

        private bool _primary;

        public C1ProductInfoAttribute(string productCode, string productGUID, bool primary)
        {
            _productCode = productCode;
            _productGUID = productGUID;
            _primary = primary;
        }

        public bool Primary
        {
            get { return _primary; }
        }

        /// <summary>It is provided the attributes that are needed by the calling from other assemblies.</summary>
        public static C1ProductInfoAttribute[] GetProductInfoAttributes(System.Type type)
        {
            // Stays null when no branch fills it, for example for a foreign assembly whose public
            // key token differs from this one, so callers must handle null.
            C1ProductInfoAttribute[] cpis = null;
            Assembly asmExecuting = Assembly.GetExecutingAssembly();
            Assembly asm = type == null ? asmExecuting : type.Assembly;
            
            // A null type means the executing assembly, whose attributes are instances of this
            // exact type and can be cast directly.
            if (asm == asmExecuting)
            {
                cpis = asm.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
            }
            else
            {
                // Another assembly may compile its own internal copy of this type under the same
                // full name. That copy is a distinct Type, so casting its attributes to this class
                // would fail.
                Type atype = asm.GetType("C1.Util.Licensing.C1ProductInfoAttribute", false);
                // Without a local copy, the lookup uses this assembly's type, which finds only
                // entries declared with that type.
                if (atype == null)
                {
                    cpis = asm.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
                }
                else if (Convert.ToBase64String(asm.GetName().GetPublicKeyToken()) == Convert.ToBase64String(asmExecuting.GetName().GetPublicKeyToken()))
                {
                    // Reached only when both public key tokens match. The comparison uses Base64
                    // text because byte arrays compare by reference.
                    Attribute[] attrs = asm.GetCustomAttributes(atype, false) as Attribute[];
                    if (attrs != null && attrs.Length > 0)
                    {
                        // Any reflection failure, such as a missing property or a Primary value
                        // that is not a bool, is swallowed, and the partly filled array is
                        // returned.
                        try
                        {
                            cpis = new C1ProductInfoAttribute[attrs.Length];
                            cpis.Initialize();
                            for (int i = 0; i < cpis.Length; i++)
                            {
                                // Values are read by property name through reflection and copied
                                // into instances of this assembly's type.
                                string productCode = atype.GetProperty("ProductCode").GetValue(attrs[i], null) as string;
                                string productGUID = atype.GetProperty("ProductGUID").GetValue(attrs[i], null) as string;
                                if (productCode == null || productGUID == null) continue; // skip

                                bool primary = (bool)atype.GetProperty("Primary").GetValue(attrs[i], null);
                                cpis[i] = new C1ProductInfoAttribute(productCode, productGUID, primary);
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }    
            }
               
            return cpis;
        }

        /// <summary>It is provided the primary attribute about the used assembly.</summary>
        public static C1ProductInfoAttribute GetPrimary(System.Type type)
        {
            // Returns null when the attribute lookup yields nothing or no entry is marked primary.
            return GetPrimary(GetProductInfoAttributes(type));
        }

        public static C1ProductInfoAttribute GetPrimary(C1ProductInfoAttribute[] cpis)
        {
            C1ProductInfoAttribute cpi = null;
            // Returns the first entry with Primary set. For entries {A: false, B: true, C: true},
            // the result is B.
            if (cpis != null && cpis.Length > 0)
            {
                foreach (C1ProductInfoAttribute item in cpis)
                {
                    if (item.Primary)
                    {
                        cpi = item;
                        break;
                    }
                }
            }
            return cpi;
        }
    }
    #endregion

    #region C1AllowedCallerAttribute
    /// <summary>
    /// Each token string is a semicolon-separated sequence of fragments that must appear in order
    /// within a caller's assembly full name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Resolves the frame's method, then its reflected type, then that type's assembly. It
        /// returns null if any link is missing or the lookup throws.
        /// </summary>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string assemblyname = null;
            try
            {
                System.Reflection.MethodBase mb = sf.GetMethod();
                if (mb != null)
                {
                    Type t = mb.ReflectedType;
                    if (t != null)
                    {
                        Assembly a = t.Assembly;
                        if (a != null)
                        {
                            assemblyname = a.FullName;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                assemblyname = null;
            }
            return assemblyname;
        }

        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] cpis = null;
            try
            {
                // A failure while reading the attributes counts as having no attributes, so the
                // method returns false.
                cpis = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
            }
            catch (System.Exception)
            {
                cpis = null;
            }

            if (cpis != null && cpis.Length > 0)
            {
                // Tokens from every attribute instance are pooled into one list before matching.
                List<string> tokens = new List<string>();
                foreach (C1AllowedCallerAttribute item in cpis)
                {
                    string[] s = item.AllowedAssemblies;
                    if (s != null && s.Length > 0)
                    {
                        tokens.AddRange(s);
                    }
                }

                if (tokens != null && tokens.Count > 0)
                {
                    // Self PublicToken=xxx
                    string assemblyname = Assembly.GetExecutingAssembly().FullName;
                    // Assembly full names end with "PublicKeyToken=…", so the substring from that
                    // marker identifies the signing key.
                    int s1 = assemblyname.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                    if (s1 > 0)
                    {
                        string sPublic = assemblyname.Substring(s1);

                        // Calling
                        StackFrame[] sfs = new StackTrace().GetFrames();
                        if (sfs != null && sfs.Length != 0)
                        {
                            foreach (StackFrame sf in sfs)
                            {
                                string calleeAssemblyName = GetStackframeAssemblyName(sf);
                                // Frames running code from this same assembly are not checked.
                                if (calleeAssemblyName == assemblyname) continue;

                                if (calleeAssemblyName != null)
                                {
                                    int s2 = calleeAssemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                                    // Frames from any assembly signed with the same key as this
                                    // one are also skipped, so only differently signed callers are
                                    // matched against the tokens.
                                    if (calleeAssemblyName.Substring(s2) == sPublic)
                                    {
                                        continue;
                                    }

                                    foreach (string t in tokens)
                                    {
                                        string[] ss = t.Split(';');
                                        if (ss != null && ss.Length > 0)
                                        {
                                            int index = 0;
                                            foreach (string s in ss)
                                            {
                                                // Each fragment is searched for starting just past
                                                // the previous match. For the token "Foo;Bar" and
                                                // the name "Foo.Bar, …", Foo is found at 0, so index
                                                // becomes 3, and Bar is found at 4, so index becomes
                                                // 7, which means a match. A missing fragment sets
                                                // index to -1 and the next token is tried.
                                                index = calleeAssemblyName.IndexOf(s, index, StringComparison.OrdinalIgnoreCase);
                                                if (index < 0) break;
                                                index += s.Length;
                                            }

                                            if (index >= 0) 
                                                return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Also reached when there are no attributes or tokens, the name lacks the marker, or
            // no frame matches.
            return false;
        }
    }
    #endregion
}
