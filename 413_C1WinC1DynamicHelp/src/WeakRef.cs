/*
 * A weak reference whose hash and equality follow its live target. Two wrappers of one object, or
 * a wrapper and the object itself, compare equal while the target lives. Once the target is
 * collected, the base reference behaviour applies.
 */
using System;

namespace C1.Win.C1DynamicHelp
{
	internal class WeakRef : WeakReference
	{
		public WeakRef(object target) : base(target) { }

		public override int GetHashCode()
        {
            if (this.Target != null && this.IsAlive)
            {
                return this.Target.GetHashCode();
            }
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (this.Target != null && this.IsAlive)
            {
                if (obj is WeakReference)
                {
                    return this.Target.Equals(((WeakReference)obj).Target);
                }
                return this.Target.Equals(obj);
            }
            return base.Equals(obj);
        }
	}
}
