/*
 * Cancelled and Complected are aliases equal to Accepted, so all three are 1.
 */
namespace C1.TorveRex
{
	internal enum CommentState
	{
		None,
		Accepted,
		Rejected,
		Cancelled		= Accepted,
		Complected		= Accepted
	}
}
