using C1.Util.Win;

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// Represents a link target that references some file on hard drive.
    /// </summary>
    public class C1LinkTargetFile : C1LinkTargetBase
    {
        #region members

        private string _fileName;
        private string _operation;
        private string _parameters;
        private string _directory;
        #endregion
        #region constructors
        internal C1LinkTargetFile() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">Specifies the file on hard drive.</param>
        public C1LinkTargetFile(string fileName)
        {
            _fileName = fileName;
        }
        /// <summary>
        /// Creates new instance of <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">Specifies the document/application.</param>
        /// <param name="command">Specifies the operation to invoke on the target.</param>
        public C1LinkTargetFile(string fileName, string command)
        {
            _fileName = fileName;
            _operation = command;
        }
        /// <summary>
        /// Creates new instance of <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">Specifies the document/application.</param>
        /// <param name="command">Specifies the operation to invoke on the target.</param>
        /// <param name="parameters">Specifies command-line parameters for the application.</param>
        /// <param name="directory">Specifies the working directory.</param>
        public C1LinkTargetFile(string fileName, string command, string parameters, string directory)
        {
            _fileName = fileName;
            _operation = command;
            _parameters = parameters;
            _directory = directory;
        }
        #endregion
        #region ** fields embedded serialization
        #region * fields

        private static readonly PropsTableBase _rtt = new PropsTableBase();

        #endregion //* fields

        class PropsTableBase : PropsTableBase<C1LinkTargetFile>
        {
            #region ** constant fields

            private const string PROP_FILENAME = "F";
            private const string PROP_COMMAND = "C";
            private const string PROP_PARAMETERS = "P";
            private const string PROP_DIRECTORY = "D";

            #endregion //** constant fields

            public PropsTableBase()
            {
                RegisterProp(PROP_FILENAME,
                             (w, o) => w.WriteIfNotNullOrEmpty(PROP_FILENAME, o._fileName),
                             (r, o) => o._fileName = r.ReadString());

                RegisterProp(PROP_COMMAND,
                             (w, o) => w.WriteIfNotNullOrEmpty(PROP_COMMAND, o._operation),
                             (r, o) => o._operation = r.ReadString());

                RegisterProp(PROP_PARAMETERS,
                             (w, o) => w.WriteIfNotNullOrEmpty(PROP_PARAMETERS, o._parameters),
                             (r, o) => o._parameters = r.ReadString());

                RegisterProp(PROP_DIRECTORY,
                             (w, o) => w.WriteIfNotNullOrEmpty(PROP_DIRECTORY, o._directory),
                             (r, o) => o._directory = r.ReadString());
            }
        }

        #endregion //* fields embedded serialization

        #region properties
        /// <summary>
        /// Gets full path and name of the file.
        /// </summary>
        public string FileName
        {
            get{ return _fileName;}
        }

        /// <summary>
        /// Gets operation to invoke on the target.
        /// </summary>
        public string Command
        {
            get{ return _operation ?? "open";}
        }

        /// <summary>
        /// Gets command-line parameters for application, if file identified by the
        /// lpFile parameter is an executable file; otherwise, it's ignored.
        /// </summary>
        public string Parameters
        {
            get{ return _parameters;}
        }

        /// <summary>
        /// Gets full path and name of the directory.
        /// </summary>
        public string Directory
        {
            get{ return _directory;}
        }

        #endregion //properties

        #region methods
        internal override Serialization.IC1PropsTable GetPropsTable()
        {
            return _rtt;
        }

        /// <summary>
        /// Opens the target of specified link.
        /// </summary>
        public void Open()
        {
            Win32.ShellExecute(System.IntPtr.Zero, Command, FileName, Parameters,
                Directory, 10);
        }
        #endregion//methods
    }
}
