#pragma warning disable 1591

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine {
#else
namespace C1.Xaml.FlexReport.ScriptEngine {
#endif
using System.Collections;

internal class ProcedureWrapper {
    public ProcedureStatement Statement;
    public bool CanReturnValue;
    public object ReturnValue;

    public ProcedureWrapper(ProcedureStatement functionStatement, bool canReturnValue) {
        this.Statement = functionStatement;
        this.CanReturnValue = canReturnValue;
    }

    public object Call(ScriptEngine scriptEngine, ArrayList parameters) {
        // Cleared before every call so that a value from an earlier call is never returned. The
        // called statement is expected to set ReturnValue.
        this.ReturnValue = null;
        this.Statement.Call(scriptEngine, parameters);
        // A procedure that cannot return a value always yields null, even if its body set
        // ReturnValue.
        if (!this.CanReturnValue)
            return null;
        return this.ReturnValue;
    }

    public override string ToString() {
        return Statement.Name;
    }
}
}
