/*
 * Holds the connection settings of a data source (provider, connect string, integrated security
 * flag and prompt) as XML elements for serialization. ShouldSerialize tells whether any setting
 * differs from its default, and AssignFrom copies all four settings from another instance.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
    #region serialization helpers
    [C1ClassSerialization(true)]
    public class ConnectionProperties
    {
        const bool c_DefIntegratedSecurity = true;

        [XmlElement("DataProvider")]
        string _dataProvider;
        [XmlElement("ConnectString")]
        string _connectString;
        [XmlElement("IntegratedSecurity")]
        [DefaultValue(c_DefIntegratedSecurity)]
        bool _integratedSecurity = c_DefIntegratedSecurity;
        [XmlElement("Prompt")]
        string _prompt;

        /// <summary>
        /// True when either string or the prompt is non-empty, or integrated security is off. For
        /// example, with all strings null and IntegratedSecurity true it returns false, while
        /// clearing IntegratedSecurity alone makes it true.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return !String.IsNullOrEmpty(_dataProvider) || !String.IsNullOrEmpty(_connectString) || !_integratedSecurity || !String.IsNullOrEmpty(_prompt);
        }

        /// <summary>
        /// Copies field by field, so source must not be null.
        /// </summary>
        public void AssignFrom(ConnectionProperties source)
        {
            _dataProvider = source._dataProvider;
            _connectString = source._connectString;
            _integratedSecurity = source._integratedSecurity;
            _prompt = source._prompt;
        }
        public String DataProvider
        {
            get { return _dataProvider; }
            set { _dataProvider = value; }
        }
        public String ConnectString
        {
            get { return _connectString; }
            set { _connectString = value; }
        }
        public bool IntegratedSecurity
        {
            get { return _integratedSecurity; }
            set { _integratedSecurity = value; }
        }
        public String Prompt
        {
            get { return _prompt; }
            set { _prompt = value; }
        }

    }
    #endregion
}
