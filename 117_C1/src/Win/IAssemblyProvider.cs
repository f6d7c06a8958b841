/*
 * Declares an eight-level Priority enum and three one-method internal interfaces: one returns an
 * assembly, one returns an identifier, one takes a calling-package string.
 */
using System;
using System.Reflection;

namespace C1.Win
{
	internal enum Priority
	{
		Level0 = 0,
		Level1 = 1,
		Level2 = 2,
		Level3 = 3,
		Level4 = 4,
		Level5 = 5,
		Level6 = 6,
		Level7 = 7
	}

	internal interface IAssemblyProvider
	{
		Assembly GetCallingAssembly();
	}

	internal interface INameProvider
	{
		String GetIdentifier();
	}

	internal interface IMessageSink
	{
		void SetCallingPackage(String callingPackage);
	}
}
