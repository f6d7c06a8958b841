#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal class Statement
    {
        internal Statement _next;

        /// <summary>
        /// Statements form a singly linked list; each override must call this to run the rest of
        /// the chain.
        /// </summary>
        public virtual void Execute(ScriptEngine scriptEngine)
        {
            if (_next != null)
                _next.Execute(scriptEngine);
        }
    }
}
