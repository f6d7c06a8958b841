/*
 * Declares the callback through which a remote query hands back its result, and the result states,
 * with Pending as 0.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace C1.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void QueryCallback<T>(IQueryResult<T> result);

	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum QueryResultState
	{
		Pending = 0,
		Success = 1,
		Failed = 2,
		Canceled = 3,
	}
}
