/*
 * Assembly-level attribute that records three support addresses for a product assembly. At most
 * one may be applied per assembly, and the read-only getters return the values given to the
 * constructor.
 */
using System;

namespace C1.Win
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    internal class C1ProductSupportAttribute : Attribute
    {
        public C1ProductSupportAttribute(string supportURL, string newsgroupURL, string updatesURL)
        {
            // A null argument is stored as an empty string, so none of the three getters ever
            // returns null.
            _SupportURL = (supportURL != null) ? supportURL : "";
            _NewsgroupURL = (newsgroupURL != null) ? newsgroupURL : "";
            _UpdatesURL = (updatesURL != null) ? updatesURL : "";
        }

        internal string SupportURL
        {
            get { return _SupportURL; }
        }

        internal string NewsgroupURL
        {
            get { return _NewsgroupURL; }
        }

        internal string UpdatesURL
        {
            get { return _UpdatesURL; }
        }

        private string _SupportURL;
        private string _NewsgroupURL;
        private string _UpdatesURL;
    }
}
