using System;
using C1.Win.BeldaTor.Serialization;
#if (UseImports)
using C1.Win.ImportServices;
#endif
using PNTR = System.IntPtr;

namespace C1.Win.BeldaTor
{
	public class C1LinkTargetFile : C1LinkTargetBase
	{
		private string _fileName;
		private string _command;
		private string _parameters;
		private string _directory;

		internal C1LinkTargetFile()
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

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		// methods

		public void Open()
		{
			C1.Util.Win.Win32.ShellExecute(
					PNTR.Zero,
					this.Command,
					this.FileName,
					this.Parameters, 
					this.Directory,
					0x0A);			// SW_SHOWMAXIMIZED
		}

		// properties

		public string FileName { get { return _fileName; } }
		public string Command { get { return _command == null ? "open" : _command; } }
		public string Parameters { get { return _parameters; } }
		public string Directory { get { return _directory; } }

		// serialization

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : PropsTable<C1LinkTargetFile>
		{
			private const string c_FileName = "F";
			private const string c_Command = "C";
			private const string c_Parameters = "P";
			private const string c_Directory = "D";

			public PropsTable()
			{
				RegisterProp(c_FileName,
					delegate(C1WriterBase w, C1LinkTargetFile o) { w.WriteIfNotNullOrEmpty(c_FileName, o._fileName); },
					delegate(C1ReaderBase r, C1LinkTargetFile o) { o._fileName = r.ReadString(); });
				
				RegisterProp(c_Command,
					delegate(C1WriterBase w, C1LinkTargetFile o) { w.WriteIfNotNullOrEmpty(c_Command, o._command); },
					delegate(C1ReaderBase r, C1LinkTargetFile o) { o._command = r.ReadString(); });
				
				RegisterProp(c_Parameters,
					delegate(C1WriterBase w, C1LinkTargetFile o) { w.WriteIfNotNullOrEmpty(c_Parameters, o._parameters); },
					delegate(C1ReaderBase r, C1LinkTargetFile o) { o._parameters = r.ReadString(); });
				
				RegisterProp(c_Directory,
					delegate(C1WriterBase w, C1LinkTargetFile o) { w.WriteIfNotNullOrEmpty(c_Directory, o._directory); },
					delegate(C1ReaderBase r, C1LinkTargetFile o) { o._directory = r.ReadString(); });
			}
		}
	}
}
