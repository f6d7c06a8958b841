using System.ComponentModel;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// A file opened through a shell command. Only the file name is required. A command, parameters
	/// or directory left null fall back to defaults in their getters.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class C1LinkTargetFile : C1LinkTarget
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;

		/// <summary>
		/// The reader dispatches on these numbers. Renumbering one would stop existing documents
		/// from loading that property.
		/// </summary>
		private const int c_pidFileName = 1001;

		private const int c_pidCommand = 1002;

		private const int c_pidParameters = 1003;

		private const int c_pidDirectory = 1004;

		/// <summary>
		/// File name.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("FileName")]
		private string _fileName;

		/// <summary>
		/// Command for executing file.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("Command")]
		private string _command;

		/// <summary>
		/// Command parameters.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("Parameters")]
		private string _parameters;

		/// <summary>
		/// Directory.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("Directory")]
		private string _directory;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        /// </summary>
		public C1LinkTargetFile()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public C1LinkTargetFile(string fileName)
		{
			_fileName = fileName;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="command">The command.</param>
        public C1LinkTargetFile(string fileName, string command)
		{
			_fileName = fileName;
			_command = command;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="command">The command.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="directory">The directory.</param>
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
            // Null or empty strings are skipped, so they come back null after a reload and the
            // getters supply their defaults.
            writer.WriteStringPropIfNotEmpty(c_pidFileName, _fileName);
            writer.WriteStringPropIfNotEmpty(c_pidCommand, _command);
            // Directory is written before Parameters. The reader matches each value by id, so
            // write order does not affect reading.
            writer.WriteStringPropIfNotEmpty(c_pidDirectory, _directory);
            writer.WriteStringPropIfNotEmpty(c_pidParameters, _parameters);
        }
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidFileName:
                    _fileName = reader.ReadString();
                    break;
                case c_pidCommand:
                    _command = reader.ReadString();
                    break;
                case c_pidDirectory:
                    _directory = reader.ReadString();
                    break;
                case c_pidParameters:
                    _parameters = reader.ReadString();
                    break;
                // Any other id belongs to C1LinkTarget.
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }


		/// <summary>
		/// Gets the name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName
		{
			get
			{
                return this._fileName == null ? string.Empty : this._fileName;
			}
		}

		/// <summary>
		/// Gets the command.
		/// </summary>
		/// <value>The command.</value>
		public string Command
		{
			get
			{
                // A null command means the "open" verb. An empty command is returned as is but is
                // never written, so after a save and reload it becomes "open".
                return this._command == null ? "open" : this._command;
			}
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public string Parameters
		{
			get
			{
                // Never null; missing parameters give an empty string.
                return this._parameters == null ? string.Empty : this._parameters;
			}
		}

		/// <summary>
		/// Gets  the directory.
		/// </summary>
		/// <value>The directory.</value>
		public string Directory
		{
			get
			{
                return this._directory == null ? string.Empty : this._directory;
			}
		}
	}
}
