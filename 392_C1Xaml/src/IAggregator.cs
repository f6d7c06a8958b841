/*
 * Generic contract giving a zero value, pairwise sum and ordering comparison.
 */
namespace C1.Xaml
{
    #region enum

    internal interface IAggregator<T>
    {
        T Zero();
        T Sum(T left, T right);
        int Compare(T x, T y);
    }

    #endregion
}
