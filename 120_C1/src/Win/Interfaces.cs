/*
 * Declares internal contracts to set text, get a name and get an assembly, plus a bit-flag set and
 * an eight-value mode enumeration.
 */
using System;
using System.Reflection;

namespace C1.Win
{
	internal interface IStringSink
	{
		void SetText(string text);
	}

	[Flags]
	internal enum FeatureFlags
	{
		None = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 4,
		Option4 = 8,
		HighBit = 1073741824,
	}

	internal enum ModeEnum
	{
		Mode0 = 0,
		Mode1 = 1,
		Mode2 = 2,
		Mode3 = 3,
		Mode4 = 4,
		Mode5 = 5,
		Mode6 = 6,
		Mode7 = 7,
	}

	internal interface INameProvider
	{
		string GetName();
	}

	internal interface IAssemblyProvider
	{
		Assembly GetAssembly();
	}
}
