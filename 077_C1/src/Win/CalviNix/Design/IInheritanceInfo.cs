/*
 * Read-only access to the InheritanceAttribute that describes how a designed component was
 * inherited.
 */
using System.ComponentModel;

namespace C1.Win.CalviNix.Design
{
	public interface IInheritanceInfo
	{
		InheritanceAttribute InheritanceAttribute
		{
			get;
		}
	}
}
