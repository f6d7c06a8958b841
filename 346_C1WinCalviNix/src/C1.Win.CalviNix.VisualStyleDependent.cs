/*
 * Declares an attribute for properties that holds one boolean, set by its constructor and only
 * readable afterwards.
 */
namespace C1.Win.CalviNix
{
	/// <summary>
	/// Overriding properties don't inherit it, and each property may carry it once.
	/// </summary>
	[System.AttributeUsage(
		System.AttributeTargets.Property, Inherited=false, AllowMultiple=false)]
	public class VisualStyleDependent : System.Attribute
	{
		private bool __depend;

		public VisualStyleDependent(bool depend)
		{
            this.@__depend = depend; 
        }

		public bool Depend
		{
			get { return this.__depend; }
		}        
	}
}
