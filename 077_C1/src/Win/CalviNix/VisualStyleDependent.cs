/*
 * Defines a property-only attribute holding one flag, fixed by the constructor and exposed
 * read-only through Depend.
 */
namespace C1.Win.CalviNix
{
    /// <summary>
    /// Overriding properties do not inherit it, and each property takes one at most.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class VisualStyleDependent : System.Attribute
    {
        private bool _depend;
        public VisualStyleDependent(bool depend) { _depend = depend; }
        public bool Depend { get { return _depend; } }
    }

}
