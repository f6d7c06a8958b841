/*
 * Decides whether the current call stack passes through an assembly that may use the components
 * without a license. A static token table merges a built-in list, stored as true, with tokens
 * declared by instances of this attribute on the executing assembly, stored as false.
 * IsTrustedCaller fills the table, activates it only if the executing assembly carries at least
 * one such attribute, and then tests each stack frame's assembly name against the tokens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

/// <summary>
/// Lists assemblies that may use the components without a separate license.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
internal sealed class AssemblyTrustAttribute : Attribute
{
	/// <summary>
	/// Each entry is an assembly name and a public key token joined by ';'. The value true lets
	/// these entries also match frames from this assembly.
	/// </summary>
	private static readonly List<string> DefaultTrustedTokens = new List<string>()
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
	/// Stays null until LoadAssemblyTokens succeeds, then refers to the same dictionary as tokens;
	/// while it is null, both set-up steps rerun on every call.
	/// </summary>
	private static IDictionary<string, bool> activeTokens = null;
	private static readonly IDictionary<string, bool> tokens = new Dictionary<string, bool>();

	public AssemblyTrustAttribute(params string[] assemblyTokens)
	{
		// Runs when reflection creates the attribute during LoadAssemblyTokens, which is after the
		// defaults are registered, so a token that repeats a default ends up false.
		foreach (string token in assemblyTokens)
			Tokens[token] = false;
	}

	private static IDictionary<string, bool> Tokens
	{
		get
		{
			return tokens;
		}
	}

	internal static bool IsTrustedCaller()
	{
		RegisterDefaultTokens();
		LoadAssemblyTokens();
		if (activeTokens == null || activeTokens.Count == 0)
			return false;

		string thisAssemblyQualifiedName = Assembly.GetExecutingAssembly().FullName;
		if (string.IsNullOrEmpty(thisAssemblyQualifiedName))
			return false;

		string thisAssemblyToken = GetPublicKeyToken(thisAssemblyQualifiedName);
		if (string.IsNullOrEmpty(thisAssemblyToken))
			return false;

		StackFrame[] frames = new StackTrace().GetFrames();
		if (frames == null || frames.Length == 0)
			return false;

		return frames.Any(stackFrame => IsTrustedFrame(stackFrame, thisAssemblyQualifiedName, thisAssemblyToken));
	}

	private static void RegisterDefaultTokens()
	{
		if (activeTokens != null)
			return;

		foreach (string token in DefaultTrustedTokens)
			Tokens[token] = true;
	}

	private static void LoadAssemblyTokens()
	{
		if (activeTokens != null)
			return;

		AssemblyTrustAttribute[] attributes = null;
		try
		{
			attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTrustAttribute), false) as AssemblyTrustAttribute[];
		}
		catch
		{
		}

		// If the executing assembly has no such attribute, the table never activates and the
		// built-in tokens alone grant nothing.
		if (attributes == null || attributes.Length == 0)
			return;
		if (Tokens.Count == 0)
			return;

		activeTokens = Tokens;
	}

	private static bool IsTrustedFrame(StackFrame stackFrame, string thisAssemblyQualifiedName, string thisAssemblyToken)
	{
		string stackFrameAssemblyQualifiedName = GetFrameAssemblyName(stackFrame);
		if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
			return false;

		string frameToken = GetPublicKeyToken(stackFrameAssemblyQualifiedName);
		if (string.IsNullOrEmpty(frameToken))
			return false;

		// A frame counts as this assembly only when both its full name and token equal the
		// executing assembly's; such frames can match built-in tokens only.
		bool isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyQualifiedName) && string.Equals(frameToken, thisAssemblyToken);
		return activeTokens.Any(token => MatchesToken(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));
	}

	private static string GetFrameAssemblyName(StackFrame stackFrame)
	{
		try
		{
			MethodBase method = stackFrame.GetMethod();
			if (method == null)
				return null;

			Type reflectedType = method.ReflectedType;
			if (reflectedType == null)
				return null;

			Assembly assembly = reflectedType.Assembly;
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
		// Returns the tail of the name from the key onward, key included, e.g.
		// "PublicKeyToken=abc"; a name without the key gives null.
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
}
