/*
 * Declares assembly-level attributes for the licensing code, together with a check that lets a
 * license validation pass when certain assemblies are on the call stack. TrustedAssemblyAttribute
 * keeps a shared map from token pattern to a flag: true marks a built-in pattern and false marks
 * one registered through the attribute's constructor. IsCallerTrusted fills that map on first use,
 * publishes it once at least one attribute instance is found on this assembly, then tests the
 * assembly full name of every stack frame against each pattern. C1ProductInfoAttribute carries a
 * product code and identifier, and other code recognises a product assembly by that attribute's
 * type name.
 */
using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

#region LicenseHelper types
[assembly: C1.Util.Licensing.C1ProductInfo("DADL", "{1B9A18CE-88B6-466A-A564-5EC6FD7559BD}")]

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    internal sealed class C1AboutNameAttribute : Attribute
    {
        string _aboutName;

        public C1AboutNameAttribute(string aboutName)
        {
            _aboutName = aboutName;
        }

        public string AboutName { get { return _aboutName; } }
    }
}

#endregion

/// <summary>
/// Lists the assemblies whose calls are accepted without a license check.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
internal sealed class TrustedAssemblyAttribute : Attribute
{
    /// <summary>
    /// Runs when reflection materialises the attribute, so reading the attributes in
    /// LoadTrustedTokens is what registers these tokens. Each is stored as false, which overwrites
    /// the true flag if a built-in pattern is repeated here.
    /// </summary>
    public TrustedAssemblyAttribute(params string[] tokens)
    {
        foreach (string token in tokens)
            RegisteredTokens[token] = false;
    }

    static IDictionary<string, bool> RegisteredTokens
    {
        get { return _registeredTokens; }
    }

    internal static bool IsCallerTrusted()
    {
        // Defaults are added before the attributes are read, which is what lets the constructor's
        // false override them; both steps do nothing once the map has been published.
        AddDefaultTokens();
        LoadTrustedTokens();
        // While this assembly carries no TrustedAssemblyAttribute instance the map is never
        // published, so every call reruns both setup steps and returns false.
        if (_trustedTokens == null || _trustedTokens.Count == 0)
            return false;

        string thisAssemblyName = Assembly.GetExecutingAssembly().FullName;
        if (string.IsNullOrEmpty(thisAssemblyName))
            return false;

        // The "token" here is the tail of the full name from "PublicKeyToken=" onward, not the
        // bare key.
        string thisAssemblyToken = GetPublicKeyToken(thisAssemblyName);
        if (string.IsNullOrEmpty(thisAssemblyToken))
            return false;

        StackFrame[] frames = new StackTrace().GetFrames();
        if (frames == null || frames.Length == 0)
            return false;

        // Trust is granted if any single frame matches, and frames of this assembly are included
        // in the search.
        return frames.Any(frame => IsTrustedFrame(frame, thisAssemblyName, thisAssemblyToken));
    }

    static void AddDefaultTokens()
    {
        if (_trustedTokens != null)
            return;
        foreach (string token in _defaultTokens)
            RegisteredTokens[token] = true;
    }

    static void LoadTrustedTokens()
    {
        if (_trustedTokens != null)
            return;

        TrustedAssemblyAttribute[] attributes = null;
        try
        {
            // The as-cast yields null if the returned array is not of this element type, and any
            // reflection failure is swallowed and treated as no attributes.
            attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(TrustedAssemblyAttribute), false) as TrustedAssemblyAttribute[];
        }
        catch
        {
        }

        if (attributes == null || attributes.Length == 0)
            return;
        if (RegisteredTokens.Count == 0)
            return;

        // The shared dictionary itself is published rather than a copy, so attribute constructions
        // that run later still change it.
        _trustedTokens = RegisteredTokens;
    }

    static bool IsTrustedFrame(StackFrame frame, string thisAssemblyName, string thisAssemblyToken)
    {
        string frameAssemblyName = GetAssemblyName(frame);
        if (string.IsNullOrEmpty(frameAssemblyName))
            return false;

        string frameAssemblyToken = GetPublicKeyToken(frameAssemblyName);
        if (string.IsNullOrEmpty(frameAssemblyToken))
            return false;

        // A frame counts as this assembly only when both its name and its token are ordinally
        // equal to this assembly's.
        bool isThisAssembly = string.Equals(frameAssemblyName, thisAssemblyName) && string.Equals(frameAssemblyToken, thisAssemblyToken);
        return _trustedTokens.Any(token => MatchesToken(token.Key, frameAssemblyName, isThisAssembly, token.Value));
    }

    static string GetAssemblyName(StackFrame frame)
    {
        try
        {
            MethodBase method = frame.GetMethod();
            if (method == null)
                return null;
            // ReflectedType can be null, for example for global methods; any failure while reading
            // the frame yields null, and that frame is then not trusted.
            Type type = method.ReflectedType;
            if (type == null)
                return null;
            Assembly assembly = type.Assembly;
            if (assembly == null)
                return null;
            return assembly.FullName;
        }
        catch
        {
        }
        return null;
    }

    static string GetPublicKeyToken(string assemblyName)
    {
        int index = assemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
        if (index == -1)
            return null;
        return assemblyName.Substring(index);
    }

    static bool MatchesToken(string token, string assemblyName, bool isThisAssembly, bool isDefaultToken)
    {
        // Frames of this assembly can match only built-in patterns, so tokens registered through
        // the attribute never trust this assembly's own calls.
        if (isThisAssembly && !isDefaultToken)
            return false;

        // A pattern is a set of ';'-separated parts that must occur in order, case-insensitively,
        // in the full name. For "Lib;PublicKeyToken=abc" against "Lib, Culture=neutral,
        // PublicKeyToken=abc", "Lib" is found at 0, the search resumes at 3 and finds the token
        // part, so the pattern matches; any missing part leaves position at -1.
        string[] parts = token?.Split(';');
        if (parts == null || parts.Length == 0)
            return false;

        int position = 0;
        foreach (string part in parts)
        {
            position = assemblyName.IndexOf(part, position, StringComparison.OrdinalIgnoreCase);
            if (position == -1)
                break;
            position += part.Length;
        }
        return position >= 0;
    }

    /// <summary>
    /// Built-in patterns, stored in the map with the flag true and matched like any other pattern.
    /// </summary>
    static readonly List<string> _defaultTokens = new List<string>
    {
        "FarPoint.Win.Spread;PublicKeyToken=327c3516b1b18457",
        "FarPoint.Win.Spread;PublicKeyToken=a5fa960294d899e7",
        "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=327c3516b1b18457",
        "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=a5fa960294d899e7",
        "GrapeCity.Win.Spread;PublicKeyToken=327c3516b1b18457",
        "GrapeCity.Win.Spread;PublicKeyToken=a5fa960294d899e7",
        "FarPoint.SpreadDesigner;PublicKeyToken=327c3516b1b18457",
        "FarPoint.SpreadDesigner;PublicKeyToken=a5fa960294d899e7"
    };
    /// <summary>
    /// Stays null until LoadTrustedTokens publishes it, and also serves as the "setup done" flag
    /// for both setup steps.
    /// </summary>
    static IDictionary<string, bool> _trustedTokens = null;
    static readonly IDictionary<string, bool> _registeredTokens = new Dictionary<string, bool>();
}

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal sealed class C1ProductInfoAttribute : Attribute
    {
        string _productCode;
        string _productGUID;

        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public C1ProductInfoAttribute(string productCode, string productGUID, bool primary)
            : this(productCode, productGUID)
        {
        }

        public string ProductCode { get { return _productCode; } }
        public string ProductGUID { get { return _productGUID; } }
    }
}
