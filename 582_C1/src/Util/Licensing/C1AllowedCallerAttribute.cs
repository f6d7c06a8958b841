/*
 * Decides whether the current call came through an assembly that may skip trial licensing. All
 * allowed entries sit in one static dictionary: a fixed list added with the flag true, plus tokens
 * from each instance of this attribute on the executing assembly, added with the flag false when
 * reflection builds those attributes. IsAllowedAssembly fills that dictionary and then walks the
 * current stack, returning true as soon as any frame's assembly full name matches any entry. Once
 * the dictionary is filled, _tokens keeps it and the setup steps are skipped on later calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
	internal sealed class C1AllowedCallerAttribute : Attribute
	{
        // list of assemblies trying to do logo hijacking easy
        // Spread teams expressed concern and asked to add these.
        private static readonly List<string> _allowedToSelfCheck = new List<string>
        {
            // spread.net v3
            "FarPoint.Win.Spread;PublicKeyToken=327c3516b1b18457",
            "FarPoint.Win.Spread;PublicKeyToken=a5fa960294d899e7",
            "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=327c3516b1b18457",
            "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=a5fa960294d899e7",

            // spread.net v4
            "GrapeCity.Win.Spread;PublicKeyToken=327c3516b1b18457",
            "GrapeCity.Win.Spread;PublicKeyToken=a5fa960294d899e7",

            // A designer stub package in an application that uses Spread causes a trial nag if the license file for Spread is missing
            "FarPoint.SpreadDesigner;PublicKeyToken=327c3516b1b18457",
            "FarPoint.SpreadDesigner;PublicKeyToken=a5fa960294d899e7"
        };

        /// <summary>
        /// Stays null until FillTokens finds at least one attribute and a non-empty dictionary;
        /// while it is null, setup runs again on every call and IsAllowedAssembly returns false.
        /// </summary>
        private static IDictionary<string, bool> _tokens = null;
        /// <summary>
        /// Each key is an entry of one or more ';'-separated parts; the value says whether that
        /// entry may match a frame from this assembly itself (true for the fixed list, false for
        /// attribute tokens).
        /// </summary>
        private static IDictionary<string, bool> AllowedAssemblies { get; } = new Dictionary<string, bool>();

        /// <summary>
        /// Runs when reflection materialises the attribute inside FillTokens; each token is written
        /// with false, which replaces a fixed-list entry of the same text, and a repeated token is
        /// kept only once.
        /// </summary>
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            foreach (string token in tokens)
            {
                AllowedAssemblies[token] = false;
            }
        }

        /// <summary>
        /// Order matters: AddSelfChecked must run before FillTokens so that attribute tokens,
        /// written last, win for a duplicate key. Returns false when there are no entries, when
        /// this assembly's full name has no PublicKeyToken part, or when no stack frame matches.
        /// </summary>
        internal static bool IsAllowedAssembly()
        {
            // initialize those who can self check
            AddSelfChecked();

            // initialize our list of tokens
            FillTokens();

            // early outs
            if (_tokens == null || _tokens.Count == 0)
                return false;

            string thisAssemblyQualifiedName = Assembly.GetExecutingAssembly().FullName;
            if (string.IsNullOrEmpty(thisAssemblyQualifiedName))
                return false;

            string thisAssemblyToken = GetTokenFromAssemblyQualifiedName(thisAssemblyQualifiedName);
            if (string.IsNullOrEmpty(thisAssemblyToken))
                return false;

            // processing
            StackTrace st = new StackTrace();
            // Frames start at this method and run upward, so the check sees this assembly's own
            // frames as well as those of every caller.
            StackFrame[] frames = st.GetFrames();
            if (frames == null || frames.Length == 0)
                return false;

            return frames.Any(stackFrame => IsStackFrameAllowed(stackFrame, thisAssemblyQualifiedName, thisAssemblyToken));
        }

        private static void AddSelfChecked()
        {
            // Skipped once _tokens is set; repeated runs before then only rewrite the same keys
            // with true.
            if (_tokens != null) // test once
                return;

            foreach (string token in _allowedToSelfCheck)
            {
                AllowedAssemblies[token] = true; // add or replace
            }
        }

        private static void FillTokens()
        {
            if (_tokens != null) // test once
                return;

            C1AllowedCallerAttribute[] tokenInfo = null; // for other products

            try
            {
                // Reading the attributes constructs them, which runs the constructor and adds
                // their tokens to AllowedAssemblies. An exception leaves tokenInfo null, and the
                // method then returns without caching.
                tokenInfo = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
            }
            catch { /* excepion in full trust */ }

            if (tokenInfo == null || tokenInfo.Length == 0)
                return;

            if (AllowedAssemblies.Count == 0)
                return;

            // _tokens refers to the same dictionary object, not a copy.
            _tokens = AllowedAssemblies;
        }

        /// <summary>
        /// A frame counts when its assembly has a non-empty token and at least one entry matches
        /// its full name; isThisAssembly needs both the full name and the token to equal this
        /// assembly's.
        /// </summary>
        private static bool IsStackFrameAllowed(StackFrame stackFrame, string thisAssemblyQualifiedName, string thisAssemblyToken)
        {
            string stackFrameAssemblyQualifiedName = GetStackframeAssemblyName(stackFrame);
            if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
                return false;
            string stackFrameToken = GetTokenFromAssemblyQualifiedName(stackFrameAssemblyQualifiedName);
            if (string.IsNullOrEmpty(stackFrameToken))
                return false;

            bool isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyQualifiedName) && string.Equals(stackFrameToken, thisAssemblyToken);

            return _tokens.Any(token => IsTokenAllowed(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));
        }

        private static string GetStackframeAssemblyName(StackFrame stackFrame)
        {
            try
            {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
                // Any null along the chain (no frame, method, reflected type or assembly) yields
                // null, and the frame is rejected.
                return stackFrame?.GetMethod()?.ReflectedType?.Assembly?.FullName;
#pragma warning restore CS8602 // Dereference of a possibly null reference.
            }
            catch { /* exception in full trust */ }

            return null;
        }

        private static string GetTokenFromAssemblyQualifiedName(string assemblyQualifiedName)
        {
            // ignore version and culture preceding the PublicKey acquired from .NET core 5
            const string PublicKeyTokenString = "PublicKeyToken=";
            int tokenIndex = assemblyQualifiedName.LastIndexOf(PublicKeyTokenString, StringComparison.OrdinalIgnoreCase);
            if (tokenIndex == -1)
                return null;

            string assemblyToken = assemblyQualifiedName.Substring(tokenIndex);
            return assemblyToken;
        }

        private static bool IsTokenAllowed(string tokenString, string assemblyQualifiedName, bool isThisAssembly, bool checkThisAssembly)
        {
            // protect from self-checked assemblies
            if (isThisAssembly && !checkThisAssembly)
                return false;

            string[] splitTokenTokens = tokenString.Split(';');
            if (splitTokenTokens == null && splitTokenTokens.Length == 0)
                return false;

            int assemblyQualifiedNameOffset = 0;
            foreach (string splitToken in splitTokenTokens)
            {
                assemblyQualifiedNameOffset = assemblyQualifiedName.IndexOf(splitToken, assemblyQualifiedNameOffset, StringComparison.OrdinalIgnoreCase);
                if (assemblyQualifiedNameOffset == -1)
                    break;
                assemblyQualifiedNameOffset += splitToken.Length; // move to the same position
            }

            return assemblyQualifiedNameOffset >= 0;
        }
    }
}
