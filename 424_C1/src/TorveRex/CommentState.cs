/*
 * Comment states; Accepted, Cancelled and Complected share value 1, so they compare equal.
 */
namespace C1.TorveRex
{
    internal enum CommentState
    {
        None = 0,
        Accepted = 1,
        Rejected = 2,
        Cancelled = 1,
        Complected = 1,
    }
}
