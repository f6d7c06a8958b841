using System;
using System.Diagnostics;
using System.Reflection;

namespace C1.DataEngine
{
    public static class LicenseManager
    {
        private static readonly string[] messages;
        private static readonly LicenseSource licenseSource;
        private static string features;
        private static bool validated;
        private static bool trialNoticeShown;
        private static int licenseLevel;
        private static bool? isTestHost;

        static LicenseManager()
        {
            messages = new string[]
            {
                "The VelteNor license key is invalid or missing.",
                "The VelteNor license key has expired. Please rebuild the app with a new key.",
                "Your VelteNor trial license has expired.",
                "Your VelteNor license is valid.",
                "This app was built using an evaluation copy of VelteNor license. You have {0} days remaining."
            };
            licenseSource = new LicenseSource();
            validated = false;
            licenseLevel = int.MinValue;
        }

        internal static string Features
        {
            get
            {
                if (features == null)
                {
                    features += "SE,DS";
                    features += ",SU,WD";
                }
                return features;
            }
            set
            {
                features = value;
            }
        }

        internal static bool IsTestHostProcess()
        {
            if (isTestHost.HasValue)
            {
                return isTestHost.Value;
            }
            bool result = false;
            string name = Assembly.GetEntryAssembly()?.FullName;
            if (name == null)
            {
                name = Process.GetCurrentProcess()?.MainModule?.ModuleName;
            }
            if (!string.IsNullOrEmpty(name))
            {
                result = MatchesAssemblyName(name, "testhost", "b03f5f7f11d50a3a")
                    || MatchesAssemblyName(name, "UserControlTestContainer", "b03f5f7f11d50a3a")
                    || "testhost.exe".Equals(name);
            }
            isTestHost = result;
            return result;
        }

        internal static void Validate()
        {
            if (validated)
            {
                return;
            }
            int? days = null;
            int level = 0;
            if (ShouldCheckDesignTime())
            {
                LicenseResult<LicenseKey> designTime = GetDesignTimeLicense();
                LicenseState designState = designTime.h;
                if (designState != LicenseState.c && designState == LicenseState.e)
                {
                    TrialExpiryThrower thrower = new TrialExpiryThrower();
                    days = designTime.j();
                    if (designState == default(LicenseState) || designState == LicenseState.b)
                    {
                        level = 1;
                    }
                    else if (designState == LicenseState.d)
                    {
                        level = 2;
                    }
                    else
                    {
                        level = 3;
                    }
                    thrower.Message = GetMessage(designState == default(LicenseState) ? 0 : level - 1, days);
                    ReportMessage(thrower.Message, thrower.Throw);
                }
            }
            if (licenseLevel != 4)
            {
                if (TrustedAssemblyAttribute.IsCalledFromTrustedAssembly())
                {
                    validated = true;
                    licenseLevel = level = 4;
                }
                else
                {
                    LicenseResult<LicenseKey> runtime = GetRuntimeLicense();
                    if (runtime != null)
                    {
                        LicenseState state = runtime.h;
                        if (state == LicenseState.c)
                        {
                            level = 4;
                        }
                        else if (level < 4 && state == LicenseState.e)
                        {
                            level = 5;
                            days = runtime.j();
                        }
                        else if (state == default(LicenseState) || state == LicenseState.b)
                        {
                            level = 1;
                        }
                        else if (state == LicenseState.d)
                        {
                            level = 2;
                        }
                        else
                        {
                            level = 3;
                        }
                        licenseLevel = level;
                    }
                }
            }
            else
            {
                level = licenseLevel;
            }
            if (level < 4 || level > 5)
            {
                LicenseErrorThrower thrower = new LicenseErrorThrower();
                thrower.Message = GetMessage(level - 1, days);
                ReportMessage(thrower.Message, thrower.Throw);
                return;
            }
            if (level == 5 && !trialNoticeShown)
            {
                trialNoticeShown = true;
                ReportMessage(GetMessage(level - 1, days), null);
            }
        }

        private static string GetMessage(int index, int? days)
        {
            string[] texts = messages;
            if (index < 0 || index > texts.Length)
            {
                index = 0;
            }
            string text = texts[index];
            if (text.IndexOf("{0}") > -1)
            {
                text = string.Format(text, (object)days);
            }
            return text;
        }

        private static void ReportMessage(string message, Action onReport = null)
        {
            if (onReport != null)
            {
                onReport();
            }
        }

        private static LicenseResult<LicenseKey> GetRuntimeLicense()
        {
            LicenseService.a_ = Features;
            return LicenseService.i(licenseSource);
        }

        private static LicenseResult<LicenseKey> GetDesignTimeLicense()
        {
            LicenseService.a_ = Features;
            LicenseResult<LicenseKey> result = LicenseService.g();
            if (result != null)
            {
                LicenseState state;
                string message;
                result.k(out state, out message);
            }
            else
            {
                result = LicenseService.c(licenseSource, false);
            }
            return result;
        }

        private static bool ShouldCheckDesignTime()
        {
            return false;
        }

        internal static bool MatchesAssemblyName(string name, string prefix, string suffix)
        {
            bool result = false;
            try
            {
                result = name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
            }
            return result;
        }

        private sealed class TrialExpiryThrower
        {
            internal string Message;

            internal void Throw()
            {
                throw new UnauthorizedAccessException(Message);
            }
        }

        private sealed class LicenseErrorThrower
        {
            internal string Message;

            internal void Throw()
            {
                throw new UnauthorizedAccessException(Message);
            }
        }
    }
}
