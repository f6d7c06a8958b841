/*
 * Gives script code the document, page, hyperlink and link target as properties, and the active
 * data binding through a method.
 */
using System.ComponentModel;
using C1.FenleVel.DataBinding;

namespace C1.FenleVel.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IScriptContext
	{
		C1PrintDocument Document { get; }

		C1Page Page { get; }
		C1DataBinding GetActiveDataBinding();

		C1Hyperlink Hyperlink {
			get;
		}

		C1LinkTarget LinkTarget { get;
		}
	}
}
