// Written from their callers: the interfaces through which the script engine reads and assigns the report's values
// (split from src/Core/Interfaces.cs, whose other interfaces belong to the report's layout).
#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>A value the script engine can read.</summary>
    public interface IReadonlyScriptValue
    {
        object GetValue();
    }

    /// <summary>A value a script can assign.</summary>
    internal interface IScriptValue
    {
        void SetValue(object value, ScriptEngine.ScriptEngine scriptEngine);
    }

    /// <summary>
    /// An object whose value is known only in the second pass (the page numbers and counts): in the first pass it
    /// gives a tag and the data the second pass evaluates it from.
    /// </summary>
    internal interface ITwoPassIdentifier
    {
        object GetTag();
        object GetFirstPassValue(ScriptEngine.ScriptEngine scriptEngine, object firstPassData, params object[] parameters);
    }

}
