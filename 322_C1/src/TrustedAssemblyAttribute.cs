/*
 * Decides whether the current call stack passes through a whitelisted assembly. Assembly-level
 * TrustedAssemblyAttribute instances add strong-name entries to one static dictionary flagged
 * false, and a built-in fallback list adds entries flagged true. IsCallerTrusted then compares
 * each stack frame's assembly full name against every entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
internal sealed class TrustedAssemblyAttribute : Attribute
{
    /// <summary>
    /// Keyed by entry string; the value is true for fallback entries and false for entries that
    /// come from attributes.
    /// </summary>
    private static readonly IDictionary<string, bool> _assemblyWhitelist = new Dictionary<string, bool>();
    /// <summary>
    /// Points at the same dictionary once attributes were found; while it is null, IsCallerTrusted
    /// returns false and both cache methods run again on each check.
    /// </summary>
    private static IDictionary<string, bool> __assemblyWhitelist = null;

    static readonly List<string> _fallbackValidationAssembly = new List<string>
    {
        { "FarPoint.Win.Spread;PublicKeyToken=327c3516b1b18457" },
        { "FarPoint.Win.Spread;PublicKeyToken=a5fa960294d899e7" },
        { "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=327c3516b1b18457" },
        { "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=a5fa960294d899e7" },
        { "GrapeCity.Win.Spread;PublicKeyToken=327c3516b1b18457" },
        { "GrapeCity.Win.Spread;PublicKeyToken=a5fa960294d899e7" },
        { "FarPoint.SpreadDesigner;PublicKeyToken=327c3516b1b18457" },
        { "FarPoint.SpreadDesigner;PublicKeyToken=a5fa960294d899e7" },
    };

    /// <summary>
    /// Runs when reflection instantiates the attribute in cacheAttribute, so these entries are
    /// added after the fallback entries, and an identical fallback string gets its flag overwritten
    /// with false.
    /// </summary>
    public TrustedAssemblyAttribute(params string[] strongNameStrings)
    {
        foreach (string strongNameString in strongNameStrings)
        {
            AssemblyWhitelist[strongNameString] = false;
        }
    }

    private static IDictionary<string, bool> AssemblyWhitelist
    {
        get { return _assemblyWhitelist; }
    }

    /// <summary>
    /// Checks whether the call stack contains a frame from a whitelisted assembly.
    /// </summary>
    internal static bool IsCallerTrusted()
    {
        // Order matters: the fallback entries must already be in the dictionary when
        // cacheAttribute publishes it.
        cacheFallbackValidation();
        cacheAttribute();
        if (__assemblyWhitelist == null || __assemblyWhitelist.Count == 0)
        {
            return false;
        }

        var _validationAssembly = Assembly.GetExecutingAssembly().FullName;
        if (String.IsNullOrEmpty(_validationAssembly))
        {
            return false;
        }

        // The token part of this assembly's full name, used together with the full name to
        // recognise this assembly's own frames.
        var _validationPublickToken = GetPublicKeyToken(_validationAssembly);
        if (String.IsNullOrEmpty(_validationPublickToken))
        {
            return false;
        }

        StackFrame[] stackFrames = new StackTrace().GetFrames();
        if (stackFrames == null || stackFrames.Length == 0)
        {
            return false;
        }

        return stackFrames.Any(stackFrame => isWhiteListString(stackFrame, _validationAssembly, _validationPublickToken));
    }

    /// <summary>
    /// Adds the fallback assemblies to the whitelist.
    /// </summary>
    private static void cacheFallbackValidation()
    {
        if (__assemblyWhitelist != null)
        {
            return;
        }

        foreach (var fallBackValidationAssembly in _fallbackValidationAssembly)
        {
            AssemblyWhitelist[fallBackValidationAssembly] = true;
        }
    }

    private static void cacheAttribute()
    {
        if (__assemblyWhitelist != null)
        {
            return;
        }

        TrustedAssemblyAttribute[] licenseValidators = null;
        try
        {
            licenseValidators = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(TrustedAssemblyAttribute), false) as TrustedAssemblyAttribute[];
        }
        catch { }

        if (licenseValidators == null || licenseValidators.Length == 0)
        {
            return;
        }

        if (AssemblyWhitelist.Count == 0) return;

        __assemblyWhitelist = AssemblyWhitelist;
    }

    private static bool isWhiteListString(StackFrame stackFrame, string isStandaloneValidationAssembly, string isStandaloneValidationPublickToken)
    {
        var stackFrameAssemblyQualifiedName = getAssemblyName(stackFrame);
        if (String.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
        {
            return false;
        }

        string stackFramePublickToken = GetPublicKeyToken(stackFrameAssemblyQualifiedName);
        if (String.IsNullOrEmpty(stackFramePublickToken))
        {
            return false;
        }

        // A frame counts as this assembly's only when both its full name and its token equal those
        // of the executing assembly.
        bool isThisAssembly = String.Equals(stackFrameAssemblyQualifiedName, isStandaloneValidationAssembly)
                              && String.Equals(stackFramePublickToken, isStandaloneValidationPublickToken);

        return __assemblyWhitelist.Any(token =>
                                      isWhitelistToken(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));

    }

    private static string getAssemblyName(StackFrame stackFrame)
    {
        try
        {
            var methodBase = stackFrame.GetMethod();
            if (methodBase == null)
                return null;

            // Takes the reflected type's assembly. Frames with no method or type, and any
            // reflection failure, give null and never match.
            var type = methodBase.ReflectedType;
            if (type == null)
                return null;

            var module = type.Assembly;
            if (module == null)
                return null;

            return module.FullName;
        }
        catch { }
        return null;
    }

    private static string GetPublicKeyToken(string qualifiedAssemblyName)
    {
        var publicKeyTokenIndex = qualifiedAssemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
        if (publicKeyTokenIndex == -1)
            return null;

        return qualifiedAssemblyName.Substring(publicKeyTokenIndex);
    }

    private static bool isWhitelistToken(string whiteListString, string stackAbsoluteAssemblyName, bool isThisAssembly, bool isStandaloneValidationAssembly)
    {
        // Frames of this assembly only match entries flagged as fallback entries
        if (isThisAssembly && !isStandaloneValidationAssembly)
        {
            return false;
        }

        var class1SpreadAssemblyNames = whiteListString?.Split(';');

        if (class1SpreadAssemblyNames == null || class1SpreadAssemblyNames.Length == 0)
        {
            return false;
        }

        var stringComparedEndIndex = 0;
        foreach (var class1SpreadAssemblyName in class1SpreadAssemblyNames)
        {
            stringComparedEndIndex = stackAbsoluteAssemblyName.IndexOf(
                class1SpreadAssemblyName, stringComparedEndIndex, StringComparison.OrdinalIgnoreCase);

            if (stringComparedEndIndex == -1)
            {
                break;
            }

            stringComparedEndIndex += class1SpreadAssemblyName.Length;
        }
        return stringComparedEndIndex >= 0;
    }
}
