using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using SmartAssembly.Attributes;
using C1.FenleVelClient.Scripting;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Handles changes of an event collection.
	/// </summary>
	[DoNotObfuscate]
	[Obfuscation(ApplyToMembers=false)]
	internal delegate void EventCollectionChangeEventHandler(object sender, EventCollectionChangeEventArgs e);
}
