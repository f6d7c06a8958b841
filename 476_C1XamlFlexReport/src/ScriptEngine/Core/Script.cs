// A script's text with its module name. Taken from the older report engine's script engine (155_C1,
// C1.TalleRen.Util.ScriptEngine.Script).
#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal class Script
    {
        static int AutoModuleName;

        public string ModuleName
        {
            get;
            private set;
        }

        public bool IsGlobal { get; private set;}

        public string Expression
        {
            get;
            private set;
        }

        public Script(string expression) : this(expression, null, false)
        {
        }

        public Script(string expression, string moduleName, bool isGlobal)
        {
            Expression = expression;
            ModuleName = moduleName ?? AutoModuleName++.ToString();
            IsGlobal = isGlobal;
        }
    }
}
