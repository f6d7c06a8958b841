/*
 * Reads the license state once, at construction, and exposes it through getters.
 */
namespace C1.MellaTro
{
    using C1.Util.Licensing;

    internal class LicenseChecker
    {
        private C1.Util.Licensing.b license;
        private bool expired;
        private bool nearExpiry;
        private int daysRemaining = -1;

        internal LicenseChecker()
        {
            this.license = C1.Util.Licensing.f.b(typeof(MellaTro), null);
            // When c() is false, daysRemaining is 60 minus a(): an a() of 45 leaves 15, which
            // counts as near expiry, and an a() of 61 leaves -1, which counts as expired.
            // Otherwise daysRemaining stays -1 and both flags stay false.
            if (!this.license.c())
            {
                this.daysRemaining = 60 - this.license.a();
                this.expired = this.daysRemaining < 0;
                this.nearExpiry = !this.expired && (this.daysRemaining < 30);
            }
        }

        internal bool IsExpired()
        {
            return this.expired;
        }

        internal int DaysRemaining()
        {
            return this.daysRemaining;
        }

        internal bool IsNearExpiry()
        {
            return this.nearExpiry;
        }

        internal C1.Util.Licensing.b License()
        {
            return this.license;
        }
    }
}
