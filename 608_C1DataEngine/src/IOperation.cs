using System;
using System.Reflection;
#if !DEMO || CC
using SmartAssembly.Attributes;
#endif

namespace C1.DataEngine
{
	#region Refactored To Cancellable class

#if !DEMO || CC
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
#endif
	internal partial interface IOperation : ICancelable
	{
		string GetName();
		string GetResultColumn();
		string ResultColumnName { get; set; }
		string[] GetColumns();
		string GetProperties();
		string GetSource();
		Type GetResultDisplayType();
		string GetResultTable();
		Metadata Meta { get; }
	}
	#endregion
}
