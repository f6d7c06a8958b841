#if WPF
using System.Windows.Controls;
#else
using System.Windows.Forms;
#endif

namespace C1.TalleRen.Util.ScriptEngine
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
