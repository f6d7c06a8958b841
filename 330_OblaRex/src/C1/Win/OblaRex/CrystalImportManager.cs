/*
 * Collects the warning and information messages produced during an import, and can save them to
 * XML and load them back. Save writes a Messages root with one Message element per entry, holding
 * the enum name in a type attribute and the text as content, and Load reads that same layout.
 * ImportException carries an ImportErrorCode and keeps it through serialization.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using C1.Win.FlexReport;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using System.Xml;
using System.Runtime.Serialization;

namespace C1.Win.OblaRex
{
    /// <summary>
    /// Represents a warning or information message generated during import.
    /// </summary>
    public class ImportMessage
    {
        public ImportMessage(ImportMessageType type, string text)
        {
            Type = type;
            Text = text;
        }

        public ImportMessageType Type { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Represents a collection of warnings or information messages generated during import.
    /// </summary>
    public class ImportMessages : List<ImportMessage>
    {
        /// <summary>
        /// Builds the message, appends it and returns it so the caller can keep a reference.
        /// Nothing is deduplicated, so repeated warnings pile up.
        /// </summary>
        public ImportMessage Add(ImportMessageType type, string text)
        {
            ImportMessage item = new ImportMessage(type, text);
            this.Add(item);

            return item;
        }

        /// <summary>
        /// Save messages into an XML file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public void Save(string fileName)
        {
            // An empty list returns before any XML is built, so no file is written and any
            // existing file at fileName is left unchanged.
            if (this.Count <= 0)
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            XmlElement messagesNode = (XmlElement)doc.AppendChild(doc.CreateElement("Messages"));
            foreach (ImportMessage msg in this)
            {
                XmlElement messageNode = (XmlElement)messagesNode.AppendChild(doc.CreateElement("Message"));
                ((XmlAttribute)messageNode.Attributes.Append(doc.CreateAttribute("type"))).Value = msg.Type.ToString();
                messageNode.InnerText = msg.Text;
            }
            doc.Save(fileName);
        }

        /// <summary>
        /// Load messages from an XML file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public void Load(string fileName)
        {
            // Clearing first means a missing file leaves the list empty instead of keeping the
            // entries from an earlier load.
            this.Clear();

            if (!File.Exists(fileName))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            XmlNodeList messageNodes = doc.SelectNodes("Messages/Message");
            if (messageNodes == null)
            {
                return;
            }

            foreach (XmlNode messageNode in messageNodes)
            {
                if (messageNode.Attributes == null || messageNode.Attributes.Count == 0)
                {
                    continue;
                }

                // Only the first attribute is read, whatever its name. Enum.Parse throws on a
                // value that is not an ImportMessageType name, which stops the load with the
                // earlier messages already added.
                this.Add((ImportMessageType)Enum.Parse(typeof(ImportMessageType), messageNode.Attributes[0].Value), messageNode.InnerText);
            }
        }
    }

    [Serializable]
    public class ImportException : Exception
    {
        /// <summary>
        /// The base message is an empty string, so callers identify the failure by ErrorCode, plus
        /// the inner exception when one is given.
        /// </summary>
        public ImportException(ImportErrorCode errorCode, Exception innerException) : base("", innerException)
        {
            this.ErrorCode = errorCode;
        }

        public ImportException(ImportErrorCode errorCode)
        {
            this.ErrorCode = errorCode;
        }

        protected ImportException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads back the int that GetObjectData stored under the ErrorCode key.
            this.ErrorCode = (ImportErrorCode)info.GetInt32("ErrorCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", (int)this.ErrorCode);
        }

        public ImportErrorCode ErrorCode { get; private set; }
    }
}
