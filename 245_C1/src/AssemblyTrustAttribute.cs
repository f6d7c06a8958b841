/*
 * Decides whether the current call stack contains a method from an assembly on a token allow-list.
 * IsCallerAllowed first adds the built-in entries as true. It then reads this attribute from the
 * executing assembly; building each instance adds its constructor tokens as false. When at least
 * one instance exists, the shared dictionary becomes the active list, and every stack frame's
 * assembly full name is matched against each entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
internal sealed class AssemblyTrustAttribute : Attribute
{
    /// <summary>
    /// Each entry is an assembly simple name and a PublicKeyToken part, separated by ';', which
    /// MatchesToken finds in order.
    /// </summary>
    private static readonly List<string> builtInTokens = new List<string>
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
    /// Null until ActivateTokens succeeds; after that it is the same dictionary object as
    /// registeredTokens, and both setup steps return early.
    /// </summary>
    private static IDictionary<string, bool> activeTokens = null;

    private static readonly IDictionary<string, bool> registeredTokens = new Dictionary<string, bool>();
    /// <summary>
    /// A token equal to a built-in entry ends up false, because instances are built after
    /// AddBuiltInTokens has run, so it loses its built-in standing.
    /// </summary>
    public AssemblyTrustAttribute(params string[] tokens)
    {
        foreach (string key in tokens)
        {
            AssemblyTrustAttribute.RegisteredTokens[key] = false;
        }
    }

    private static IDictionary<string, bool> RegisteredTokens
    {
        get
        {
            return registeredTokens;
        }
    }

    /// <summary>
    /// Returns false when no attribute is applied, when the executing assembly's name has no token,
    /// or when no frame matches. Every frame is checked, including the frames of this class's own
    /// methods.
    /// </summary>
    internal static bool IsCallerAllowed()
    {
        AssemblyTrustAttribute.AddBuiltInTokens();
        AssemblyTrustAttribute.ActivateTokens();
        if (AssemblyTrustAttribute.activeTokens == null || AssemblyTrustAttribute.activeTokens.Count == 0)
        {
            return false;
        }

        string thisAssemblyQualifiedName = Assembly.GetExecutingAssembly().FullName;
        if (string.IsNullOrEmpty(thisAssemblyQualifiedName))
        {
            return false;
        }

        string thisAssemblyToken = AssemblyTrustAttribute.GetPublicKeyToken(thisAssemblyQualifiedName);
        if (string.IsNullOrEmpty(thisAssemblyToken))
        {
            return false;
        }

        StackFrame[] frames = new StackTrace().GetFrames();
        if (frames == null || frames.Length == 0)
        {
            return false;
        }

        return frames.Any(stackFrame => AssemblyTrustAttribute.IsTrustedFrame(stackFrame, thisAssemblyQualifiedName, thisAssemblyToken));
    }

    private static void AddBuiltInTokens()
    {
        if (AssemblyTrustAttribute.activeTokens != null)
        {
            return;
        }

        foreach (string item in AssemblyTrustAttribute.builtInTokens)
        {
            AssemblyTrustAttribute.RegisteredTokens[item] = true;
        }
    }

    private static void ActivateTokens()
    {
        if (AssemblyTrustAttribute.activeTokens != null)
        {
            return;
        }

        AssemblyTrustAttribute[] array = null;
        try
        {
            array = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTrustAttribute), inherit: false) as AssemblyTrustAttribute[];
        }
        catch
        {
        }

        if (array == null || array.Length == 0)
        {
            return;
        }

        if (AssemblyTrustAttribute.RegisteredTokens.Count == 0)
        {
            return;
        }

        AssemblyTrustAttribute.activeTokens = AssemblyTrustAttribute.RegisteredTokens;
    }

    private static bool IsTrustedFrame(
      StackFrame frame,
      string thisAssemblyName,
      string thisAssemblyToken)
    {
        string stackFrameAssemblyQualifiedName = AssemblyTrustAttribute.GetFrameAssemblyName(frame);
        if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
        {
            return false;
        }
        string frameToken = AssemblyTrustAttribute.GetPublicKeyToken(stackFrameAssemblyQualifiedName);
        if (string.IsNullOrEmpty(frameToken))
        {
            return false;
        }
        // True only for frames whose assembly full name and token both equal the executing
        // assembly's.
        bool isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyName) && string.Equals(frameToken, thisAssemblyToken);
        return AssemblyTrustAttribute.activeTokens.Any((token) => AssemblyTrustAttribute.MatchesToken(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));
    }

    private static string GetFrameAssemblyName(StackFrame frame)
    {
        try
        {
            return frame.GetMethod()?.ReflectedType?.Assembly?.FullName;
        }
        catch
        {
        }
        return (string)null;
    }

    /// <summary>
    /// Returns the text from the last "PublicKeyToken=" to the end, such as "PublicKeyToken=null"
    /// for an unsigned assembly, rather than the bare token; a name without that text gives null.
    /// </summary>
    private static string GetPublicKeyToken(string assemblyName)
    {
        int num = assemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
        if (num == -1)
        {
            return null;
        }

        return assemblyName.Substring(num);
    }

    private static bool MatchesToken(
      string token,
      string assemblyName,
      bool isThisAssembly,
      bool isBuiltIn)
    {
        // Frames from this assembly can match only built-in entries.
        if (isThisAssembly && !isBuiltIn)
        {
            return false;
        }
        string[] array = token?.Split(new char[1] { ';' });
        if (array == null || array.Length == 0)
        {
            return false;
        }

        // Each ';' part must occur, ignoring case, after the end of the previous part. Example:
        // "Name;PublicKeyToken=abc" matches "Name, Culture=neutral, PublicKeyToken=abc".
        int startIndex = 0;
        foreach (string value in array)
        {
            startIndex = assemblyName.IndexOf(value, startIndex, StringComparison.OrdinalIgnoreCase);
            if (startIndex == -1)
            {
                break;
            }

            startIndex += value.Length;
        }

        // startIndex is -1 only when a part was not found, so a full pass over the parts returns
        // true.
        return startIndex >= 0;
    }
}
