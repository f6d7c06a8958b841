using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;

/// <summary>
/// Each instance on this assembly adds entries whose callers count as licensed. Several may be
/// applied.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
internal sealed class LicenseCheckAttribute : Attribute
{
    /// <summary>
    /// Entries added here are stored as false, so they never approve frames from this assembly
    /// itself. This runs when the attributes are read, after the defaults, so it overwrites a
    /// default with the same key.
    /// </summary>
    public LicenseCheckAttribute(params string[] tokens)
    {
        foreach (var token in tokens)
        {
            PublicKeyTokenToAssemblyQualifiedNames[token] = false;
        }
    }

    private static IDictionary<string, bool> PublicKeyTokenToAssemblyQualifiedNames => tokenStore;

    /// <summary>
    /// Approves when any frame on the current call stack belongs to an assembly that matches an
    /// entry. Without at least one LicenseCheckAttribute on this assembly, approvedTokens stays
    /// null: the defaults alone never approve, and initialization runs again on every call.
    /// </summary>
    internal static bool IsCallerApproved()
    {
        InitializeWithDefaults();
        InitializeWithUserDefined();

        if (approvedTokens == null || approvedTokens.Count == 0)
            return false;

        var thisAssemblyQualifiedName = Assembly.GetExecutingAssembly().FullName;
        if (string.IsNullOrEmpty(thisAssemblyQualifiedName))
            return false;

        var thisAssemblyToken = GetPublicKeyToken(thisAssemblyQualifiedName);
        if (string.IsNullOrEmpty(thisAssemblyToken))
            return false;

        var stackTrace = new StackTrace();
        var stackFrames = stackTrace.GetFrames();
        if (stackFrames == null || stackFrames.Length == 0)
            return false;

        return stackFrames.Any(stackFrame => IsApprovedFrame(stackFrame, thisAssemblyQualifiedName, thisAssemblyToken));
    }

    private static void InitializeWithDefaults()
    {
        if (approvedTokens != null)
            return;

        foreach (var defaultToken in DefaultTokens)
        {
            PublicKeyTokenToAssemblyQualifiedNames[defaultToken] = true;
        }
    }

    /// <summary>
    /// Reading the attributes runs their constructors, which add to the same store the defaults
    /// went into.
    /// </summary>
    private static void InitializeWithUserDefined()
    {
        if (approvedTokens != null)
            return;

        LicenseCheckAttribute[] arr = null;
        try
        {
            arr = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(LicenseCheckAttribute), false) as LicenseCheckAttribute[];
        }
        catch { }

        if (arr == null || arr.Length == 0)
            return;

        if (PublicKeyTokenToAssemblyQualifiedNames.Count == 0)
            return;

        approvedTokens = PublicKeyTokenToAssemblyQualifiedNames;
    }

    private static bool IsApprovedFrame(StackFrame frame, string thisAssemblyQualifiedName, string thisAssemblyToken)
    {
        var stackFrameAssemblyQualifiedName = GetAssemblyQualifiedName(frame);
        if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
            return false;

        var stackFramePublicKeyToken = GetPublicKeyToken(stackFrameAssemblyQualifiedName);
        if (string.IsNullOrEmpty(stackFramePublicKeyToken))
            return false;

        var isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyQualifiedName) && string.Equals(stackFramePublicKeyToken, thisAssemblyToken);
        return approvedTokens.Any(token => MatchesToken(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));
    }

    /// <summary>
    /// Any reflection failure yields null, so that frame is simply skipped.
    /// </summary>
    private static string GetAssemblyQualifiedName(StackFrame frame)
    {
        try
        {
            var method = frame.GetMethod();
            if (method == null)
                return null;
            var declaringType = method.ReflectedType;
            if (declaringType == null)
                return null;
            var assembly = declaringType.Assembly;
            if (assembly == null)
                return null;

            return assembly.FullName;
        }
        catch { }

        return null;
    }

    private static string GetPublicKeyToken(string assemblyQualifiedName)
    {
        const string publicKeyPrefix = "PublicKeyToken=";

        var publicKeyTokenStart = assemblyQualifiedName.LastIndexOf(publicKeyPrefix, StringComparison.OrdinalIgnoreCase);
        if (publicKeyTokenStart == -1)
            return null;

        // Returns the text from the prefix to the end, prefix included: "X, Culture=neutral,
        // PublicKeyToken=abc" gives "PublicKeyToken=abc".
        return assemblyQualifiedName.Substring(publicKeyTokenStart);
    }

    /// <summary>
    /// Each ';'-separated part of tokenKey must occur in the assembly name, case-insensitively and
    /// in order. For example, "A.B;PublicKeyToken=abc" matches "A.B, Culture=neutral,
    /// PublicKeyToken=abc". Entries stored as false skip this assembly's own frames.
    /// </summary>
    private static bool MatchesToken(string tokenKey, string stackFrameAssemblyQualifiedName, bool isThisAssembly, bool bDisallowThisAssembly)
    {
        if (isThisAssembly && !bDisallowThisAssembly)
            return false;

        var tokenValues = tokenKey?.Split(new[] { ';' });
        if (tokenValues == null || tokenValues.Length == 0)
            return false;

        var tokenValueStart = 0;
        foreach (var tokenValue in tokenValues)
        {
            tokenValueStart = stackFrameAssemblyQualifiedName.IndexOf(tokenValue, startIndex: tokenValueStart, comparisonType: StringComparison.OrdinalIgnoreCase);
            if (tokenValueStart == -1)
                break;

            tokenValueStart += tokenValue.Length; // consume current match and continue searching remaining
        }
        return tokenValueStart >= 0;
    }

    private static readonly List<string> DefaultTokens = new List<string>
    {
        "FarPoint.Win.Spread;PublicKeyToken=327c3516b1b18457",
        "FarPoint.Win.Spread;PublicKeyToken=a5fa960294d899e7",
        "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=327c3516b1b18457",
        "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=a5fa960294d899e7",
        "GrapeCity.Win.Spread;PublicKeyToken=327c3516b1b18457",
        "GrapeCity.Win.Spread;PublicKeyToken=a5fa960294d899e7",
        "FarPoint.SpreadDesigner;PublicKeyToken=327c3516b1b18457",
        "FarPoint.SpreadDesigner;PublicKeyToken=a5fa960294d899e7",
    };

    private static IDictionary<string, bool> approvedTokens = null;

    private static readonly IDictionary<string, bool> tokenStore = new Dictionary<string, bool>();
}
