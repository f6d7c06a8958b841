/*
 * A pair of ints laid out in sequence and passed by value to IStorageProvider.
 */
namespace C1.Win.C1DynamicHelp.Providers
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal struct IntPair
    {
        public int First;
        public int Second;
    }
}
