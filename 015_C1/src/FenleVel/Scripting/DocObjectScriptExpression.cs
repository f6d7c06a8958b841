/*
 * Gives script objects for document objects page-related values derived from an abstract Page: the
 * page number and count, and the page's horizontal and vertical position and counts.
 */
using System.ComponentModel;

namespace C1.FenleVel.Scripting
{
	/// <summary>
	/// Base class for script expresions representing doc objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DocObjectScriptExpression<TContext> : ScriptExpressionBase<TContext> where TContext : IScriptContext
	{
		/// <summary>
		/// Base class for script objects representing doc objects. 
		/// </summary>
		public abstract class ScriptObject : ScriptObjectBase
		{
			#region protected properties
			protected abstract C1PrintDocument Document {get; }
			protected abstract RenderObject RenderObject { get; }
			protected abstract C1Page Page { get; }

			protected int PageNo
			{
				get { return Page.PageNo; }
			}

			protected int PageCount
			{
				get { return Page.PageCount; }
			}
			
			protected int PageX
			{
				// Adds one to Page.X, so an X of 0 is reported as 1.
				get { return Page.X + 1; }
			}

			protected int PageY
			{
				get { return Page.Y + 1; }
			}

			protected int PageXCount
			{
				// This is one more than the highest X index, so a MaxPageX of 2 gives 3.
				get { return Page.Owner.MaxPageX + 1; }
			}

			protected int PageYCount
			{
				get { return Page.Owner.MaxPageY + 1; }
			}
			#endregion protected properties

		} // ScriptObject
	}

}
