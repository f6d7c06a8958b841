/// <summary>
/// Extension method that creates an empty List&lt;T&gt; for a type known only at run time; for
/// example, typeof(int) yields a new List&lt;int&gt;.
/// </summary>
internal static class Utils {
    internal static object CreateListOfType(this System.Type type) {
        return System.Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(new System.Type[]{type}));
    }
}
