/*
 * Declares small internal interfaces for supplying a calling assembly, reading text and applying a
 * string value, plus a three-valued visibility mode.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win
{
	internal interface ICallerAssemblyProvider
	{
		Assembly GetCallingAssembly();
	}

	internal interface ITextSource
	{
		string GetText();
	}

	internal interface IValueSink
	{
		void Apply(string value);
	}
}

namespace C1.Win.C1TrueDBGrid
{
	internal enum VisibilityMode
	{
		Auto,
		Always,
		Never
	}
}
