/*
 * Holds an expression with its module name and global flag, numbering unnamed scripts from a
 * shared static counter.
 */
namespace C1.TalleRen.Util.ScriptEngine
{
    internal class Script
    {
        public string ModuleName { get; private set; }
        public bool IsGlobal { get; private set; }
        public string Expression { get; private set; }

        public Script(string expression) : this(expression, null, false) { }

        public Script(string expression, string moduleName, bool isGlobal)
        {
            Expression = expression;
            // Post-increment means the first unnamed script gets "0", the next "1".
            ModuleName = moduleName ?? (AutoModuleName++).ToString();
            IsGlobal = isGlobal;
        }

        static int AutoModuleName = 0;
    }
}
