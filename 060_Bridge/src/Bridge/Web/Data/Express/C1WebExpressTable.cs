using System.Drawing.Design;
using System.Web.UI;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Data.Express;
using C1.Data;
using C1.Data.SchemaObjects;
using System.Web;
using C1.Data.Express.Designers;
using C1.Web;
using C1.Web.Data;
using Bridge.Win;
using C1.Util.Localization;
using System.Data.Common;
using System.Reflection;

namespace Bridge.Web.Data.Express
{
	/// <summary>
	/// Represents a database table that provides data to data-bound web controls.
	/// </summary>
	[LicenseProvider(typeof(ProviderInfo))]
	public class C1WebExpressTable : C1ExpressTable, IAssemblyProvider
	{
		private const string ProviderKey = "XwG4AYMB+ACVATQAIAHOADMB";

		private bool _memoryResident;
		private License license;
		/// <summary>
		/// Captured when the field initializer runs during construction, so it records the assembly
		/// that called into this one to create the table, not this class's own assembly.
		/// </summary>
		private Assembly _callingAssembly = Assembly.GetCallingAssembly();

		/// <summary>
		/// C1WebExpressTable constructor.
		/// </summary>
		public C1WebExpressTable() : 
			base(ProviderKey)
		{
			// Throws LicenseException if the licence provider rejects this type, so an unlicensed
			// table is never fully constructed; the returned licence is kept so Dispose can
			// release it.
			license = LicenseManager.Validate(
				typeof(C1WebExpressTable), 
				this
				);
		}

		/// <summary>
		/// Displays the standard About box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Releases the license held by this component.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (license != null)
					license.Dispose();
				// Cleared even when already null, so a repeated Dispose call never disposes the
				// licence twice.
				license = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Hands back the assembly captured at construction, so anything using IAssemblyProvider
		/// sees the creator's assembly rather than this library.
		/// </summary>
		Assembly IAssemblyProvider.GetAssembly()
		{
			return _callingAssembly;
		}

		#region Web customization

		/// <summary>
		/// Returning false suppresses the base class's handling of position changes.
		/// </summary>
		protected override bool HandlePositionChanged()
		{
			return false;
		}

		/// <summary>
		/// The stored MemoryResident value only reaches the table view here, just before each fill,
		/// so changing the property affects the next fill rather than data already loaded.
		/// </summary>
		protected override void OnBeforeFill(FillEventArgs e)
		{
			TableView view = base.TableView;
			// With no table view the setting is skipped and the fill still goes ahead.
			if (view != null)
				view.MemoryResident = _memoryResident;
			base.OnBeforeFill(e);
		}

		#region External interface

		/// <summary>
		/// Connection string used to open database.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), 
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string ConnectionString
		{
			get
			{
				return base.ConnectionString;
			}
			set
			{
				base.ConnectionString = value;
			}
		}

		/// <summary>
		/// Returns amount of time in seconds to wait while trying to execute a command before terminating. 
		/// </summary>
		/// <remarks>
		/// By default ConnectionTimeout is a value of default system timeout.
		/// </remarks>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), 
		Browsable(false)]
		public new int ConnectionTimeout
		{
			get
			{
				return base.ConnectionTimeout;
			}
		}

		/// <summary>
		/// Gets or sets the connection type.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), 
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ConnectionTypeEnum ConnectionType
		{
			get
			{
				return base.ConnectionType;
			}
			set
			{
				base.ConnectionType = value;
			}
		}

		/// <summary>
		/// Data access mode; always the default mode.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), 
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new DataAccessModeEnum DataAccessMode
		{
			get
			{
				// The getter always reports the default mode and the setter discards its value, so
				// this table never switches access mode on the web.
				return default(DataAccessModeEnum);
			}
			set
			{}
		}

		/// <summary>
		/// Returns the name of the current database.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), 
		Browsable(false)]
		public new string Database
		{
			get
			{
				return base.Database;
			}
		}

		/// <summary>
		/// Returns the name of the data source.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), 
		Browsable(false)]
		public new string DataSource
		{
			get
			{
				return base.DataSource;
			}
		}

		/// <summary>
		/// Returns currently used OLE DB Provider.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), 
		Browsable(false)]
		public new  string Provider
		{
			get
			{
				return base.Provider;
			}
		}

		#region Properties not available

		/// <summary>
		/// <b>Obsolete</b>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), 
		Browsable(false)]
		public new bool UpdateLeavingRow
		{
			get
			{
				// Always false, and assignments are ignored.
				return false;
			}
			set
			{}
		}

		#endregion

		/// <summary>
		/// Turns off filling data on request.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public new bool FillOnRequest
		{
			get
			{
				return base.FillOnRequest;
			}
			// The setter ignores its value, so FillOnRequest always reads whatever the base class
			// holds.
			set
			{}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this table data must be kept in its entirety in memory at all times, to optimize performance (can only be used in read-only mode). 
		/// </summary>
		[C1Description("C1WebExpressTable.MemoryResident", "Gets or sets a value indicating whether this table data must be kept in its entirety in memory at all times, to optimize performance (can only be used in read-only mode).")]
		[DefaultValue(false)]
		public bool MemoryResident
		{
			get { return _memoryResident; }
			set { _memoryResident = value; }
		}


		#endregion		
	
		#region internal staff

		/// <summary>
		/// Event ocurs when this table position is changed.
		/// </summary>
		/// <remarks>
		/// This event is not available in the current version.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never), 
		Browsable(false)]
		public new event PositionChangeEventHandler PositionChanged
		{
			add
			{
				base.PositionChanged += value;
			}
			remove
			{
				base.PositionChanged -= value;
			}
		}

		/// <summary>
		/// Event ocurs when table row becomes current.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), 
		Browsable(false)]
		public new event CurrentRowChangedEventHandler CurrentRowChanged
		{
			add
			{
				base.CurrentRowChanged += value;
			}
			remove
			{
				base.CurrentRowChanged -= value;
			}
		}

		#endregion 

		#endregion
	}

	#region ExpressTableDataSet
	internal class ExpressTableDataSet : C1WebDataSet
	{
		private const string ProviderKey = "SQG1ATkBLwAdAQkAbwB6AHEA";

		internal ExpressTableDataSet(System.ComponentModel.IComponent owner):
			base(ProviderKey, owner)
		{ }

		protected override void RefreshStructure()
		{
			// Checked before SetSchema and the base refresh, because those calls may assign a
			// schema component; data is refreshed only when none existed before this call.
			bool needRefreshData = base.SchemaDefComp == null;
			// SetSchema and the data refresh both take OwnerConnection, which may be null when the
			// owner is neither a connection nor a table.
			SetSchema(C1ExpressDesignTimeHelper.Schema(OwnerConnection));
			base.RefreshStructure();
			if (needRefreshData)
				C1ExpressDesignTimeHelper.RefreshDataSet(OwnerConnection);
		}

		internal C1ExpressConnection OwnerConnection
		{
			get
			{
				// A connection owner is used directly and a table owner gives its connection; any
				// other owner, or none, yields null.
				C1ExpressConnection connCO = Owner as C1ExpressConnection;
				if (connCO != null)
					return connCO;
				C1ExpressTable tableCO = Owner as C1ExpressTable;
				if (tableCO != null)
					return tableCO.ExpressConnection;
				return null;
			}
		}

		internal bool AppInfoEnabled
		{
			get{ return WAppInfoEnabled;}
			set{WAppInfoEnabled = value;}
		}

	}
	#endregion
}

namespace Bridge.Win
{
	internal enum SlotIndex
	{
	Slot0,
	Slot1,
	Slot2,
	Slot3,
	Slot4,
	Slot5,
	Slot6,
	Slot7,
	}

	internal interface IAssemblyProvider
	{
		System.Reflection.Assembly GetAssembly();
	}

	internal interface ITextProvider
	{
		string GetText();
	}

	internal interface IMessageSink
	{
		void Accept(string text);
	}
}
