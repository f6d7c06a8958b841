/*
 * Holds four pieces of usage data: when the document was generated and printed, and the last
 * printer and file names. They are persisted through the native serializer as tagged values 1 to
 * 4. The explicit IC1NativeSerializable members forward to the virtual NS_Serialize and
 * NS_Deserialize, and the reader dispatches each tagged property to NS_DeserializeProp.
 * AssignFrom, Clone and Clear copy or reset the same four fields, and the string properties turn a
 * stored null into an empty string.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Resources;
using Microsoft.Win32;

using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
    /// <summary>
    /// The usage information for <see cref="C1PrintDocument"/>.
    /// </summary>
    [C1ClassSerialization(true)]
    public class UsageInfo : IC1NativeSerializable
    {
        [XmlAttribute("GeneratedDateTime")]
        DateTime _generatedDateTime;
        [XmlAttribute("PrintedDateTime")]
        DateTime _printedDateTime;
        [XmlAttribute("LastPrinterName")]
        string _lastPrinterName;
        [XmlAttribute("LastFileName")]
        string _lastFileName;

        //---------------------------------------------------------------------
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int UsageTagBase = 1;
        /// <summary>
        /// These tag numbers are written by NS_Serialize and matched in NS_DeserializeProp; they
        /// must stay matched with data already written.
        /// </summary>
        const int NSP_GeneratedDateTime = 1;
        const int NSP_PrintedDateTime = 2;
        const int NSP_LastPrinterName = 3;
        const int NSP_LastFileName = 4;
        //---------------------------------------------------------------------
        /// <summary>
        /// Creates the UsageInfo.
        /// </summary>
        public UsageInfo()
        {
        }
        //---------------------------------------------------------------------
        internal virtual void NS_Serialize(NativeWriter s)
        {
            // The string fields are written as stored, so a null name reaches SerializeV as null,
            // not as the empty string the properties return.
            s.SerializeV(NSP_GeneratedDateTime, _generatedDateTime);
            s.SerializeV(NSP_PrintedDateTime, _printedDateTime);
            s.SerializeV(NSP_LastPrinterName, _lastPrinterName);
            s.SerializeV(NSP_LastFileName, _lastFileName);
        }
        //---------------------------------------------------------------------
        internal virtual void NS_Deserialize(NativeReader s)
        {
            // Reads properties while s.Enter() returns true, handing each one to
            // NS_DeserializeProp.
            while (s.Enter())
            {
                NS_DeserializeProp(s);
            }
        }
        //---------------------------------------------------------------------
        internal virtual void NS_DeserializeProp(NativeReader s)
        {
            switch (s.Prop)
            {
                case NSP_GeneratedDateTime:
                    _generatedDateTime = s.DeserializeDateTime();
                    break;
                case NSP_PrintedDateTime:
                    _printedDateTime = s.DeserializeDateTime();
                    break;
                case NSP_LastPrinterName:
                    _lastPrinterName = s.DeserializeString();
                    break;
                case NSP_LastFileName:
                    _lastFileName = s.DeserializeString();
                    break;
                // Unknown tags are ignored, with no base class to pass them to. A field whose tag
                // is not in the stream keeps its current value.
                default:
                    break;
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Copies the usage information from the specified source.
        /// </summary>
		public void AssignFrom(UsageInfo source)
		{
            // Copies field by field, so source must not be null.
            _generatedDateTime = source._generatedDateTime;
            _printedDateTime = source._printedDateTime;
            _lastPrinterName = source._lastPrinterName;
            _lastFileName = source._lastFileName;
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// Creates a new UsageInfo that is a copy of the current UsageInfo
        /// </summary>
        /// <returns>A new UsageInfo that is a copy of the current UsageInfo</returns>
        public UsageInfo Clone()
        {
            // The copy is made through AssignFrom, so it matches this instance in all four fields.
            UsageInfo clone = new UsageInfo();
            clone.AssignFrom(this);
            return clone;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Clear usage information.
        /// </summary>
        public void Clear()
        {
            // The names go back to null, which the properties read as empty. Both times are set to
            // the current local time by two separate DateTime.Now reads, so they may differ
            // slightly.
            _lastFileName = null;
            _lastPrinterName = null;
            _printedDateTime = DateTime.Now;
            _generatedDateTime = DateTime.Now;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Gets or sets generated date time
        /// </summary>
        public DateTime GeneratedDateTime
        {
            get { return _generatedDateTime; }
            set { _generatedDateTime = value; }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Gets or sets printed date time
        /// </summary>
        public DateTime PrintedDateTime
        {
            get { return _printedDateTime; }
            set { _printedDateTime = value; }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Gets or sets last printer name
        /// </summary>
        public string LastPrinterName
        {
            get
            {
                // A stored null reads as String.Empty, while the setter stores null as given.
                if (null != _lastPrinterName)
                {
                    return _lastPrinterName;
                }
                else
                {
					return String.Empty;
                }
            }
            set
            {
                _lastPrinterName = value;
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Gets or sets last file name
        /// </summary>
        public string LastFileName
        {
            get
            {
                if (null != _lastFileName)
                {
                    return _lastFileName;
                }
                else
                {
					return String.Empty;
                }
            }
            set
            {
                _lastFileName = value;
            }
        }
        //---------------------------------------------------------------------
        #region IC1NativeSerializable
        void IC1NativeSerializable.Serialize(NativeWriter s)
        {
            NS_Serialize(s);
        }
        void IC1NativeSerializable.Deserialize(NativeReader s)
        {
            NS_Deserialize(s);
        }
        #endregion
    }
}
