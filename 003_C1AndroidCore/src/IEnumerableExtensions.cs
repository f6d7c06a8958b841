namespace C1.Android.Core
{
    /// <summary>
    /// Class IEnumerable extensions.
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Loops through the enumerated sequence and calls the specified action.
        /// </summary>
        /// <typeparam name="T">Generic class type</typeparam>
        /// <param name="enumeration">Enumeration<see cref="T:System.Collections.Generic.IEnumerable{T}" />.</param>
        /// <param name="action">Action<see cref="T:System.Action{T}" />.</param>
        public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> enumeration, System.Action<T> action)
        {
            // An empty sequence returns without calling the action; a null sequence throws
            // NullReferenceException here.
            foreach (T item in enumeration) {
                // An exception from the action ends the loop and skips later items.
                action(item);
            }
        }
    }
}
