/*
 * Decrypts a runtime key into three tab-separated fields. A two-character first field marks a full
 * license, checked against the assembly version. EVAL marks a trial whose start time is in the
 * second field.
 */
using System;
using C1.Util.Licensing;

namespace C1Licensing
{
    internal class StandardLicenseProcessor
    {
        const int EVAL_DURATION = 30;   // day

        internal static LicenseHandler.LicenseStatus ValidateRunTimeKey(string key, string assemblyVersion, out int daysRemaining)
        {            
            var decrypted = ProductLicense.Decrypt(key);
            daysRemaining = -1;

            if (decrypted != null)
            {
                // A null result, a field count other than three, an unknown first field or an
                // unparsable time all fall through to Unknown.
                var pieces = decrypted.Split(new [] { '\t' });
                if (pieces.Length == 3)
                {
                    if (pieces[0].Length == 2)
                    {
                        ProductLicense pl = new ProductLicense { Key = pieces[1] };
                        pl.CheckExpirationDate(assemblyVersion);
                        if (pl.IsExpired)
                        {
                            return LicenseHandler.LicenseStatus.ExpiredFull;
                        }

                        // A full key that has not expired always reports 365 days, whatever its
                        // real expiry.
                        daysRemaining = 365;
                        return LicenseHandler.LicenseStatus.FullValid;
                    }
                    else if (pieces[0] == "EVAL")
                    {
                        var t = pieces[1];
                        long lastTime = 0;
                        if (Int64.TryParse(t, out lastTime))
                        {
                            var curTime = DateTime.UtcNow;
                            // The start time is stored in DateTime.ToBinary form. Duration makes
                            // the gap positive, so a future start counts like a past one. A 12-day
                            // gap leaves 18 days, and a 31-day gap gives -1 and so ExpiredEval.
                            var dateDiff = curTime.Subtract(DateTime.FromBinary(lastTime));
                            int diffDays = dateDiff.Duration().Days;
                            daysRemaining = EVAL_DURATION - diffDays;
                            if (daysRemaining < 0)
                            {
                                return LicenseHandler.LicenseStatus.ExpiredEval;
                            }
                            return LicenseHandler.LicenseStatus.EvalValid;
                        }                        
                    }
                }
            }
            return LicenseHandler.LicenseStatus.Unknown;
        }        
    }
}
