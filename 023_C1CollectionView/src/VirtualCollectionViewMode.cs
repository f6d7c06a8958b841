/*
 * Defines VirtualCollectionViewMode, which is either Automatic or Manual.
 */
namespace C1.CollectionView
{
    public enum VirtualCollectionViewMode
    {
        /// <summary>
        /// First member, so a default-initialized value is Automatic.
        /// </summary>
        Automatic,

        Manual
    }
}
