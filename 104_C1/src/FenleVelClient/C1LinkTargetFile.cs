/*
 * Represents a link target that opens a file. It stores a file name, a command, parameters and a
 * working directory. Each of the four strings is saved through native serialization under its own
 * property id, and also as an XML attribute. Unset values read back as an empty string, except the
 * command, which reads as "open".
 */
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    internal class C1LinkTargetFile : C1LinkTarget
    {
        [XmlAttribute("FileName")]
        private string _fileName;
        [XmlAttribute("Command")]
        private string _command;
        [XmlAttribute("Parameters")]
        private string _parameters;
        [XmlAttribute("Directory")]
        private string _directory;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
        const int pidFileName = c_pidFirst;
        /// <summary>
        /// These ids are fixed values that follow c_pidFirst. Changing any of them would change
        /// which field a previously written id loads into.
        /// </summary>
        const int pidCommand = 1002;
        const int pidParameters = 1003;
        const int pidDirectory = 1004;

        public C1LinkTargetFile()
            : base()
        {
        }
        public C1LinkTargetFile(string fileName)
        {
            _fileName = fileName;
        }
        public C1LinkTargetFile(string fileName, string command)
        {
            _fileName = fileName;
            _command = command;
        }
        public C1LinkTargetFile(string fileName, string command, string parameters, string directory)
        {
            _fileName = fileName;
            _command = command;
            _parameters = parameters;
            _directory = directory;
        }

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteStringPropIfNotEmpty(pidFileName, _fileName);
            writer.WriteStringPropIfNotEmpty(pidCommand, _command);
            // Directory is written before parameters, against the id order. The reader matches by
            // id, not by position, so this is harmless.
            writer.WriteStringPropIfNotEmpty(pidDirectory, _directory);
            writer.WriteStringPropIfNotEmpty(pidParameters, _parameters);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            int pid = reader.PropId;
            // Each case matches one id written in NS_Serialize. Ids that are not recognised go to
            // the base class.
            switch (pid)
            {
                case pidFileName:
                    _fileName = reader.ReadString();
                    break;
                case pidCommand:
                    _command = reader.ReadString();
                    break;
                case pidDirectory:
                    _directory = reader.ReadString();
                    break;
                case pidParameters:
                    _parameters = reader.ReadString();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        public string FileName
        {
            get { return _fileName != null ? _fileName : string.Empty; }
        }

        public string Command
        {
            // An unset command falls back to "open". An explicitly empty command is returned as ""
            // because only null triggers the fallback.
            get { return _command != null ? _command : "open"; }
        }

        public string Parameters
        {
            get { return _parameters != null ? _parameters : string.Empty; }
        }

        public string Directory
        {
            get { return _directory != null ? _directory : string.Empty; }
        }
    }
}
