/*
 * Decides whether any method on the current call stack belongs to an assembly listed as trusted,
 * so licensing code can skip its check. Trusted entries come from a built-in default list and from
 * TrustedAssemblyAttribute instances on this assembly. All of them are kept in one static
 * dictionary keyed by token, with a flag marking defaults. HasTrustedCaller adds the defaults,
 * then reads the attributes, whose constructors register their tokens as a side effect, and marks
 * the dictionary active. Each stack frame's assembly name is then matched against every active
 * token.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

/// <summary>
/// Declares assemblies whose calls into this assembly are accepted without a license check.
/// Each token is a ';'-separated list of parts that must appear, in order, in the caller's assembly name.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
internal sealed class TrustedAssemblyAttribute : Attribute
{
    /// <summary>
    /// Runs when reflection instantiates the attribute. Each token is stored with false, marking it
    /// as not a default, and replaces a default entry with the same text.
    /// </summary>
    public TrustedAssemblyAttribute(params string[] tokens)
    {
        foreach (string token in tokens)
            Tokens[token] = false;
    }

    private static IDictionary<string, bool> Tokens
    {
        get { return _registeredTokens; }
    }

    internal static bool HasTrustedCaller()
    {
        // Defaults go in before the attributes are read, so both end up in the same dictionary.
        // Once activation has succeeded, both steps return at once.
        AddDefaultTokens();
        ActivateTokens();
        if (_activeTokens == null || _activeTokens.Count == 0)
            return false;

        string thisAssemblyName = Assembly.GetExecutingAssembly().FullName;
        if (string.IsNullOrEmpty(thisAssemblyName))
            return false;

        // For a full name this is the text from "PublicKeyToken=" to the end, so an unsigned
        // assembly still yields "PublicKeyToken=null" and passes this check.
        string thisAssemblyToken = GetPublicKeyToken(thisAssemblyName);
        if (string.IsNullOrEmpty(thisAssemblyToken))
            return false;

        StackFrame[] frames = new StackTrace().GetFrames();
        if (frames == null || frames.Length == 0)
            return false;

        return frames.Any(frame => IsTrustedFrame(frame, thisAssemblyName, thisAssemblyToken));
    }

    private static void AddDefaultTokens()
    {
        if (_activeTokens != null)
            return;
        foreach (string token in _defaultTokens)
            Tokens[token] = true;
    }

    private static void ActivateTokens()
    {
        if (_activeTokens != null)
            return;

        TrustedAssemblyAttribute[] attributes = null;
        try
        {
            // GetCustomAttributes constructs every TrustedAssemblyAttribute on this assembly,
            // which is what fills Tokens. Any exception leaves attributes null.
            attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(TrustedAssemblyAttribute), false) as TrustedAssemblyAttribute[];
        }
        catch
        {
        }
        // Without at least one attribute, _activeTokens stays null, so HasTrustedCaller answers
        // false and the next call repeats the attempt.
        if (attributes == null || attributes.Length == 0)
            return;
        if (Tokens.Count == 0)
            return;
        _activeTokens = Tokens;
    }

    private static bool IsTrustedFrame(StackFrame frame, string thisAssemblyName, string thisAssemblyToken)
    {
        string frameAssemblyName = GetAssemblyName(frame);
        if (string.IsNullOrEmpty(frameAssemblyName))
            return false;

        string frameToken = GetPublicKeyToken(frameAssemblyName);
        if (string.IsNullOrEmpty(frameToken))
            return false;

        // A frame from this very assembly can match only default tokens, those stored with true,
        // so registered tokens never make the assembly trust its own frames.
        bool isThisAssembly = string.Equals(frameAssemblyName, thisAssemblyName) && string.Equals(frameToken, thisAssemblyToken);
        return _activeTokens.Any(token => MatchesToken(token.Key, frameAssemblyName, isThisAssembly, token.Value));
    }

    private static string GetAssemblyName(StackFrame frame)
    {
        try
        {
            MethodBase method = frame.GetMethod();
            if (method == null)
                return null;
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

    private static string GetPublicKeyToken(string assemblyName)
    {
        int index = assemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
        if (index == -1)
            return null;
        return assemblyName.Substring(index);
    }

    private static bool MatchesToken(string token, string assemblyName, bool isThisAssembly, bool isDefault)
    {
        if (isThisAssembly && !isDefault)
            return false;

        string[] parts = token?.Split(new char[] { ';' });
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
    /// Tokens trusted without any attribute and registered with true; each pairs an assembly name
    /// part with a public key token.
    /// </summary>
    private static readonly List<string> _defaultTokens = new List<string>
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
    /// Null until activation succeeds; then it refers to the same dictionary as _registeredTokens,
    /// not a copy.
    /// </summary>
    private static IDictionary<string, bool> _activeTokens = null;
    private static readonly IDictionary<string, bool> _registeredTokens = new Dictionary<string, bool>();
}
