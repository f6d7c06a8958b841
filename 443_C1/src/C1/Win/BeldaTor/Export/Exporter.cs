using System;
using System.IO;
using System.Threading.Tasks;

namespace C1.Win.BeldaTor.Export
{
	/// <summary>
	/// Abstract base class for all exporters.
	/// </summary>
	public abstract class Exporter : IDisposable
	{
#region ** fields
		/// <summary>
		/// Exports every page unless a range is set.
		/// </summary>
		private OutputRange _range = OutputRange.All;
		private DocumentInfo _documentInfo;
		///<summary>Identifies a MultiFile output.</summary>
		protected bool m_MultiFile;
#endregion

#region ** object model
		/// <summary>The range of pages to export.</summary>
		public OutputRange Range
		{
			get { return _range; }
			set { _range = value; }
		}

		/// <summary>Gets or sets the document information.</summary>
		public DocumentInfo DocumentInfo
		{
			get { return _documentInfo; }
			set { _documentInfo = value; }
		}

		/// <summary>Returns True if output is a MultiFile.</summary>
		public bool MultiFile
		{
			get { return m_MultiFile; }
		}
#endregion

#region ** events
		/// <summary>
		/// An explicit backing delegate lets OnLongOperation check for subscribers and invoke them
		/// directly.
		/// </summary>
		LongOperationEventHandler _longOperation;
		/// <summary>Occurs while a long operation is in progress.</summary>
		public event LongOperationEventHandler LongOperation
		{
			add { _longOperation += value; }
			remove { _longOperation -= value; }
		}
#endregion

#region ** ctor/dtor
		/// <summary>Initializes a new instance of a Exporter.</summary>
		protected Exporter() 
		{
		}

		///<summary>Releases unmanaged resources and performs other 
		///cleanup operations before the <see cref="Exporter"/> object is 
		///reclaimed by garbage collector.</summary>
		~Exporter()
		{
			// The finalizer calls the public Dispose, so an override runs on the finalizer thread
			// too and must cope with being called more than once.
			Dispose();
		}
#endregion

#region ** IDisposable
		/// <summary>Releases the resources used by the exporter.</summary>
		public virtual void Dispose()
		{
		}
#endregion

#region ** methods / AbstractExporter
		/// <summary>Raises the <see cref="LongOperation"/> event.</summary>
		/// <param name="complete">The completed part of the operation.</param>
		/// <param name="canCancel">Whether the operation can be cancelled.</param>
		/// <returns><b>false</b> if the operation was cancelled; otherwise <b>true</b>.</returns>
		protected virtual bool OnLongOperation(double complete, bool canCancel)
		{
			// With no subscribers the operation simply goes on.
			if(_longOperation == null)
				return true;

			LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
			_longOperation(this, e);

			// A handler sets Cancel to stop; the result is true to continue, false to stop.
			return !e.Cancel; 
		}
#endregion

#region ** implementation
		///<summary>Determines whether more than one file is produced for every page.</summary>
		protected virtual bool SingleFileForPage
		{
			get { return false; }
		}

		///<summary>Performs export, using specified stream.</summary>
		public abstract Task ExportAsync(Stream stream);

		///<summary>Gets the export provider of this exporter.</summary>
		public abstract ExportProvider ExportProvider { get; }
#endregion
	}
}
