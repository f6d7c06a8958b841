using System;
using Windows.System;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
    ///<summary>
    ///  Represents a target of a hyperlink that can open a file.
    ///</summary>
    public class C1LinkTargetFile : C1LinkTargetBase
    {
        private string _fileName;
        private string _command;
        private string _parameters;
        private string _directory;

        ///<summary>
        ///  Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        ///</summary>
        internal C1LinkTargetFile()
        { }

        ///<summary>
        ///  Initializes a new instance of the <see cref="C1LinkTargetFile"/> class using the specified file name.
        ///</summary>
        /// <param name="fileName">The path or name of the target file.</param>
        public C1LinkTargetFile(string fileName)
        {
            // The shorter constructors leave the remaining fields null, which the getters and
            // serializer treat as unset.
            _fileName = fileName;
        }

        ///<summary>
        ///  Initializes a new instance of the <see cref="C1LinkTargetFile"/> class using the specified file name and execution command.
        ///</summary>
        ///<param name="fileName">The path or name of the target file.</param>
        ///<param name="command">The execution command.</param>
        public C1LinkTargetFile(string fileName, string command)
        {
            _fileName = fileName;
            _command = command;
        }

        ///<summary>
        ///  Initializes a new instance of the <see cref="C1LinkTargetFile"/> class using the specified file name, execution command, parameters and working directory.
        ///</summary>
        ///<param name="fileName">The path or name of the target file.</param>
        ///<param name="command">The execution command.</param>
        ///<param name="parameters">The parameters to be specified when the target file is opened.</param>
        ///<param name="directory">The working directory.</param>
        public C1LinkTargetFile(string fileName, string command, string parameters, string directory)
        {
            _fileName = fileName;
            _command = command;
            _parameters = parameters;
            _directory = directory;
        }

        /// <summary>
        /// All instances share one static table, since the registered accessors take the target
        /// object as an argument.
        /// </summary>
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1LinkTargetBase.PropsTable<C1LinkTargetFile>
        {
            /// <summary>
            /// These one-letter keys are the names stored in serialized documents; changing one
            /// would stop older saved files from restoring that property.
            /// </summary>
            private const string c_FileName = "F";
            private const string c_Command = "C";
            private const string c_Parameters = "P";
            private const string c_Directory = "D";

            public PropsTable()
            {
                // Each property is written only when it is neither null nor empty, so after a
                // round trip an empty string comes back as null.
                RegisterProp(c_FileName,
                             (w, o) => w.WriteIfNotNullOrEmpty(c_FileName, o._fileName),
                             (r, o) => o._fileName = r.ReadString());
                RegisterProp(c_Command,
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Command, o._command),
                             (r, o) => o._command = r.ReadString());
                RegisterProp(c_Parameters,
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Parameters, o._parameters),
                             (r, o) => o._parameters = r.ReadString());
                RegisterProp(c_Directory,
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Directory, o._directory),
                             (r, o) => o._directory = r.ReadString());
            }
        }

        ///<summary>
        ///  Opens the target file.
        ///</summary>
        public void Open()
        {
            #region UWP
            Uri uri;
            // Only an absolute URI is launched; a relative path, a bare name, a null or an empty
            // FileName fails TryCreate, and Open then returns without doing anything or raising an
            // error.
            if (!Uri.TryCreate(FileName, UriKind.Absolute, out uri))
                return;
            // Blocks the caller until the launcher reports back, so Open behaves synchronously;
            // Command, Parameters and Directory play no part in the launch.
            Launcher.LaunchUriAsync(uri).WaitResult();
            #endregion
        }

        ///<summary>
        ///  Gets the name of the target file.
        ///</summary>
        public string FileName { get { return _fileName; } }
        ///<summary>
        ///  Gets the execution command.
        ///</summary>
        public string Command { get { return _command ?? "open"; } }
        ///<summary>
        ///  Gets the parameters to be specified when the target file is opened. 
        ///</summary>
        public string Parameters { get { return _parameters; } }
        ///<summary>
        ///  Gets the working directory.
        ///</summary>
        public string Directory { get { return _directory; } }
    }
}
