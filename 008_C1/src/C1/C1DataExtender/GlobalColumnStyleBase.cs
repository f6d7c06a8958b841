/*
 * Named column style that can belong to a GlobalColumnStyleCollectionBase. Renaming while attached
 * first goes through the collection's CheckRenameStyle, which keeps the collection's name index in
 * step. SetCollection stores the back-reference and also sets the inherited Owner, so both stay
 * the same object.
 */
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.Common;

namespace C1.C1DataExtender
{
	public abstract class GlobalColumnStyleBase : ColumnStyleBase
	{
		#region Fields

		GlobalColumnStyleCollectionBase _collection;
		string _name = "";

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of a GlobalColumnStyleBase object.
		/// </summary>
		public GlobalColumnStyleBase()
		{
		}

		#endregion Constructors

		#region Public members

		public string Name
		{
			get { return _name; }
			set
			{
				string v = NullHelper.CanonString(value);
				if (_name != v)
				{
					// CheckRenameStyle runs before _name changes, so if it throws for an empty or
					// duplicate name the style keeps its old name.
					if (_collection != null)
						_collection.CheckRenameStyle(this, _name, v);
					_name = v;
				}
			}
		}

		#endregion Public members

		#region Private members

		internal bool IsNameDefined
		{
			// Compares with "" because the setter stores every value through
			// NullHelper.CanonString.
			get { return this.Name != ""; }
		}

		internal GlobalColumnStyleCollectionBase Collection
		{
			get { return _collection; }
		}

		internal void SetCollection(GlobalColumnStyleCollectionBase owner)
		{
			_collection = owner;
			// Owner is set alongside _collection; passing null detaches both at once.
			this.Owner = owner;
		}

		#endregion Private members

		#region Shadowing

		#region ShouldSerialize

		/// <summary>
		/// Name is written by the designer only when it is not "".
		/// </summary>
		private bool ShouldSerializeName()
		{
			return this.IsNameDefined;
		}

		#endregion ShouldSerialize

		#endregion Shadowing
	}
}
