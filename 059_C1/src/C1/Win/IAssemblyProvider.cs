/*
 * C1WebDataSet returns the calling assembly it captured when it was constructed.
 */
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win
{
	/// <exclude/>
	internal interface IAssemblyProvider
	{
		Assembly GetAssembly();
	}
}
