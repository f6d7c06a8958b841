/*
 * Decides whether the current call stack contains an assembly that may use this assembly's
 * licensed types without a license check. The allow list is one static dictionary shared by two
 * sources: hard-coded "name;PublicKeyToken=…" strings, added first with the value true, and
 * strings passed to instances of this assembly-level attribute, added with the value false.
 * IsCallerAllowed fills that list, caches it, and then checks every stack frame's assembly full
 * name against each entry.
 */
#define CODE_ANALYSIS
using System;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;

[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple = true)]
sealed class AllowedCallerAttribute : Attribute
{
	#region fields
	/// <summary>
	/// These entries are stored with the value true, which lets them match frames that belong to
	/// this assembly itself.
	/// </summary>
	static readonly List<string> thisAssemblyTokens = new List<string>
	{
		"FarPoint.Win.Spread;" + "PublicKeyToken=327c3516b1b18457",
		"FarPoint.Win.Spread;" + "PublicKeyToken=a5fa960294d899e7",
		"GrapeCity.Spreadsheet.WinForms;" + "PublicKeyToken=327c3516b1b18457",
		"GrapeCity.Spreadsheet.WinForms;" + "PublicKeyToken=a5fa960294d899e7",
		"GrapeCity.Win.Spread;" + "PublicKeyToken=327c3516b1b18457",
		"GrapeCity.Win.Spread;" + "PublicKeyToken=a5fa960294d899e7",
		"FarPoint.SpreadDesigner;" + "PublicKeyToken=327c3516b1b18457",
		"FarPoint.SpreadDesigner;" + "PublicKeyToken=a5fa960294d899e7",
	};

	/// <summary>
	/// Stays null until at least one attribute is found. It then points at the same dictionary as
	/// _assemblies, not a copy, and once set it stops both populate methods from running again.
	/// </summary>
	static IDictionary<string, bool> _cachedExcludedAssemblies = null;

	static readonly IDictionary<string, bool> _assemblies = new Dictionary<string, bool>();
	#endregion

	#region public

	/// <summary>
	/// Runs whenever the runtime builds the attribute, as GetCustomAttributes does. Entries stored
	/// as false never match this assembly's own frames, and a string that is also hard-coded
	/// overwrites its true value.
	/// </summary>
	public AllowedCallerAttribute(params string[] appDomainExcludedAssemblies)
	{
		foreach (string item in appDomainExcludedAssemblies)
		{
			_excludedAssemblies[item] = false;
		}
	}

	#endregion //public

	#region implementation

	static IDictionary<string, bool> _excludedAssemblies { get { return _assemblies; } }

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
	internal static bool IsCallerAllowed()
	{
		PopulateThisAssemblyTokens();
		PopulateExcludedAssemblies();
		if (_cachedExcludedAssemblies == null || _cachedExcludedAssemblies.Count == 0)
		{
			return false;
		}

		string thisAssemblyQualifiedName = Assembly.GetExecutingAssembly().FullName;
		if (string.IsNullOrEmpty(thisAssemblyQualifiedName))
		{
			return false;
		}

		string thisAssemblyToken = GetPublicKeyToken(thisAssemblyQualifiedName);
		if (string.IsNullOrEmpty(thisAssemblyToken))
		{
			return false;
		}

		StackFrame[] stackFrames = new StackTrace().GetFrames();
		if (stackFrames == null || stackFrames.Length == 0)
		{
			return false;
		}

		// The frames include IsCallerAllowed and its callers in this assembly, which is why the
		// per-frame check needs the isThisAssembly test.
		return stackFrames.Any(stackFrame => StackFrameMatchesAnExcludedToken(stackFrame, thisAssemblyQualifiedName, thisAssemblyToken));
	}

	private static void PopulateThisAssemblyTokens()
	{
		if (_cachedExcludedAssemblies != null)
		{
			return;
		}

		foreach (string thisAssemblyToken in thisAssemblyTokens)
		{
			_excludedAssemblies[thisAssemblyToken] = true;
		}
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
	private static void PopulateExcludedAssemblies()
	{
		if (_cachedExcludedAssemblies != null)
		{
			return;
		}

		// cache assembly attributes
		AllowedCallerAttribute[] attributes = null;
		try
		{
			attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AllowedCallerAttribute), false) as AllowedCallerAttribute[];
		}
		catch
		{
			// Don't throw
		}

		// With no attribute on the assembly the cache stays null, so IsCallerAllowed returns false
		// and both populate steps repeat on the next call.
		if (attributes == null || attributes.Length == 0)
		{
			return;
		}

		if (_excludedAssemblies.Count == 0)
		{
			return;
		}

		_cachedExcludedAssemblies = _excludedAssemblies;
	}

	private static bool StackFrameMatchesAnExcludedToken(StackFrame stackFrame, string thisAssemblyQualifiedName, string thisAssemblyToken)
	{
		string stackFrameAssemblyQualifiedName = GetStackFrameAssemblyQualifiedName(stackFrame);
		if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
		{
			return false;
		}

		string stackFrameAssemblyToken = GetPublicKeyToken(stackFrameAssemblyQualifiedName);
		if (string.IsNullOrEmpty(stackFrameAssemblyToken))
		{
			return false;
		}

		bool isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyQualifiedName) && string.Equals(stackFrameAssemblyToken, thisAssemblyToken);

		return _cachedExcludedAssemblies.Any(token => DoesExcludedTokenMatchThisAssemblyName(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
	private static string GetStackFrameAssemblyQualifiedName(StackFrame stackFrame)
	{
		try
		{
			MethodBase method = stackFrame.GetMethod();
			if (method == null)
			{
				return null;
			}

			Type type = method.ReflectedType;
			if (type == null)
			{
				return null;
			}

			Assembly assembly = type.Assembly;
			if (assembly == null)
			{
				return null;
			}

			return assembly.FullName;
		}
		catch
		{
			// Don't crash the app, but return null to show we couldn't find caller assembly
		}
		return null;
	}

	private static string GetPublicKeyToken(string assemblyQualifiedName)
	{
		int start = assemblyQualifiedName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
		if (start == -1)
		{
			return null;
		}

		return assemblyQualifiedName.Substring(start);
	}

	private static bool DoesExcludedTokenMatchThisAssemblyName(string excludedToken, string thisAssemblyName, bool isThisAssembly, bool isThisAssemblyHandled)
	{
		// Entries from attribute arguments (value false) are skipped for this assembly's own
		// frames, so only hard-coded entries can match them.
		if (isThisAssembly && !isThisAssemblyHandled)
		{
			return false;
		}

		string[] tokenComponents = excludedToken?.Split(new[] { ';' });
		if (tokenComponents == null || tokenComponents.Length == 0)
		{
			return false;
		}

		int index = 0;
		// Each ';' part must appear in order, case-insensitively, with each search starting just
		// past the previous match. For "Foo;PublicKeyToken=abc" against the name above, "Foo" is
		// found at 0, the search resumes at 3 and finds the token; a miss leaves -1 and the method
		// returns false.
		foreach (string tokenComponent in tokenComponents)
		{
			index = thisAssemblyName.IndexOf(tokenComponent, index, StringComparison.OrdinalIgnoreCase);
			if (index == -1)
			{
				break;
			}

			index += tokenComponent.Length;
		}

		return index >= 0;
	}
	#endregion
}
