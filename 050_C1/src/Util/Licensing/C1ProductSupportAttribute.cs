/*
 * Attribute holding three strings (support email, assistance email, trial link) set once in its
 * constructor; the error-level Obsolete flag makes applying it a compile error.
 */
namespace C1.Util.Licensing
{
    using System;

    [Obsolete("This is no longer used, just remove it.", true), AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple=true, Inherited=false)]
    internal class C1ProductSupportAttribute : Attribute
    {
        internal readonly string AssistanceEmail;
        internal readonly string SupportEmail;
        internal readonly string TrialLink;

        public C1ProductSupportAttribute(string supportEmail, string assistanceEmail, string trialLink)
        {
            // Null and empty inputs both become string.Empty, so none of the three fields is ever
            // null after construction.
            this.SupportEmail = string.IsNullOrEmpty(supportEmail) ? string.Empty : supportEmail;
            this.AssistanceEmail = string.IsNullOrEmpty(assistanceEmail) ? string.Empty : assistanceEmail;
            this.TrialLink = string.IsNullOrEmpty(trialLink) ? string.Empty : trialLink;
        }
    }
}
