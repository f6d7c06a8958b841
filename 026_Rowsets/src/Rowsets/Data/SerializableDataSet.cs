/*
 * Carries the exposed and internal DataSets from a fill, along with Bof and Eof flags, in one
 * object marked Serializable. The parameterless constructor leaves both sets null and both flags
 * false, so the caller fills them in afterwards through the setters.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace C1.Data
{
	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SerializableDataSet
	{
		private DataSet _exposedDataSet;
		private DataSet _internalDataSet;
		/// <summary>
		/// Both flags stay false unless a caller sets them.
		/// </summary>
		private bool _bof;
		private bool _eof;

		public SerializableDataSet(DataSet exposedDataSet, DataSet internalDataSet)
		{
			_exposedDataSet = exposedDataSet;
			_internalDataSet = internalDataSet;
		}

		public SerializableDataSet()
		{
		}

		public DataSet ExposedDataSet
		{
			get
			{
				return _exposedDataSet;
			}
			set
			{
				_exposedDataSet = value;
			}
		}

		public DataSet InternalDataSet
		{
			get
			{
				return _internalDataSet;
			}
			set
			{
				_internalDataSet = value;
			}
		}

		public bool Bof
		{
			get
			{
				return _bof;
			}
			set
			{
				_bof = value;
			}
		}

		public bool Eof
		{
			get
			{
				return _eof;
			}
			set
			{
				_eof = value;
			}
		}
	
	}
}
