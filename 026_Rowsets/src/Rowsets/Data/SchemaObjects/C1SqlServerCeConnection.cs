/*
 * Connects the schema layer to SQL Server Compact without a compile-time reference. Connection,
 * parameter, adapter and command types all come from SqlDbTypeResolver through reflection. Both
 * constructors fill SqlInfo with identity settings read after the insert via @@IDENTITY.
 * Parameters use SqlDbType codes and '@'-prefixed names, and ConnectionStringDesc labels the
 * connection by its database.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Data;

namespace C1.Data.SchemaObjects
{
	public class C1SqlServerCeConnection : Connection
	{
		/// <summary>
		/// Connection string keywords for this provider; synonyms such as Password and Pwd appear
		/// as separate entries.
		/// </summary>
		internal static String[]				SqlServerCeKeywords = {
													"Autoshrink Threshold",
													"Data Source",
													"Default Lock Escalation",	
													"Encryption Mode",			
													"Locale Identifier",		
													"Max Database Size",			
													"Password",					
													"Pwd",						
													"Persist Security Info",
													"Temp File Directory"	
												};
		//-----------------------------------------------------------------
		public C1SqlServerCeConnection(Schema schema)
			: base(schema)
		{
			// Runs in both constructors, so every instance starts with these identity settings.
			SqlInfo_dfValues();
		}
		public C1SqlServerCeConnection()
			: base()
		{
			SqlInfo_dfValues();
		}
		//-----------------------------------------------------------------

#region Overrides ---------------------------------------------------------------------
		protected internal override IDbConnection InternalOpen()
		{
			IDbConnection ret=null;
			try
			{
				// Creation goes through reflection. Any exception while resolving or invoking is
				// shown in a message box and null is returned, so callers must check for null, as
				// ConnectionStringDesc does.
				ret = (IDbConnection)(SqlDbTypeResolver.CeConnReflexCrFunc()).Invoke(null);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Stop,MessageBoxDefaultButton.Button1,MessageBoxOptions.ServiceNotification);
			}
			return ret;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IDbConnection CreateDBConnection()
		{
			IDbConnection ret=null;
			try
			{
				// Same reflective creation and error handling as InternalOpen, including the null
				// result on failure.
				ret = (IDbConnection)(SqlDbTypeResolver.CeConnReflexCrFunc()).Invoke(null);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Stop,MessageBoxDefaultButton.Button1,MessageBoxOptions.ServiceNotification);
			}
			return ret;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IDbDataParameter CreateParameter()
		{
			// Unlike the connection factories this has no catch, so a resolver or invoke failure
			// propagates to the caller.
			return (IDbDataParameter)(SqlDbTypeResolver.CeCmdParReflexCrFunc()).Invoke(null);
		}

		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type NativeDBTypeEnum
		{
			get
			{
				return typeof(System.Data.SqlDbType);
			}
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void SetNativeDBType(IDbDataParameter param, int nativeDBType, System.Type type)
		{
			// A defined SqlDbType code is written through reflection to the parameter's SqlDbType
			// property. Otherwise the CLR type is mapped to a DbType, and DbType.Object leaves the
			// parameter untouched.
			bool setUp=false;
			System.Data.SqlDbType	sqlType = System.Data.SqlDbType.Variant;

			if ( Enum.IsDefined(typeof(System.Data.SqlDbType), nativeDBType) )
			{
				sqlType = (System.Data.SqlDbType) Enum.ToObject(typeof(System.Data.SqlDbType), nativeDBType);
				setUp = true;
			} 
			if (!setUp) 
			{
				DbType	dbType = FieldTypes.StdTypeToDBType(type);
				if (dbType != DbType.Object)
				{
					SqlDbTypeResolver.CeCmdParReflexDbTypeInfo().SetValue(param, dbType, null);
				}
			}
			else
			{
				SqlDbTypeResolver.CeCmdParReflexSqlDbTypeInfo().SetValue(param, sqlType, null);
			}
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override int GetNativeDBTypeFromInternalType(String internalTypeName)
		{
			try
			{
				// The parse ignores case, so 'nvarchar' gives SqlDbType.NVarChar, 12. An unknown
				// name throws and is reported as -1, which SetNativeDBType does not treat as a
				// defined code.
				object o = Enum.Parse(typeof(System.Data.SqlDbType),internalTypeName,true);
				return (int)o;
			}
			catch
			{
				return -1;
			}
		}
		//-----------------------------------------------------------------
		protected internal override String GetSqlParamName(int paramNum,String paramName)
		{
			// paramNum is ignored; 'CustomerID' becomes '@CustomerID'.
			return "@" + paramName;
		}
		//-----------------------------------------------------------------
		protected internal override String GetFullParamName(int paramNum,String paramName)
		{
			return "@" + paramName;
		}
#endregion

#region Private functions
		private void SqlInfo_dfValues()
		{
			// The new identity is read by a separate SELECT @@IDENTITY after the insert.
			// ChangedByUser is cleared so these assignments are not flagged as user changes.
			SqlInfo.IdentityColumnLastValueSelect = "SELECT @@IDENTITY";
			SqlInfo.IdentityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
			SqlInfo.DefaultInInsertValues = true;
			SqlInfo.ChangedByUser = false;
		}
#endregion

		public override ConnectionTypeEnum ConnectionType
		{
			get
			{
				return ConnectionTypeEnum.SqlServerCe;
			}
		}

		protected internal override String GetInitialOleDbConnectionString
		{
			get
			{
				return CommonConst.strSqlServerCeProvider;
			} 
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override String ConnectionTypeName
		{
			get { return ResourceStrings.SqlServerCeProviderName; }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type DataAdapterType
		{
			// Adapter, command and connection types are resolved at runtime, not referenced
			// directly.
			get { return SqlDbTypeResolver.CeDaRetFunc(); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type CommandCompType
		{
			get { return SqlDbTypeResolver.CeCmdCompRetFunc(); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type ConnectionCompType
		{
			get { return SqlDbTypeResolver.CeConnCompRetFunc(); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override String NewSelectCommandName
		{
			get{return "sqlCeSelectCommand";}
		}
		//-----------------------------------------------------------------
		protected internal override bool SupportsTimeout
		{
			// Reports that command timeouts are not supported for this provider.
			get {return false;}
		}
		//-----------------------------------------------------------------
		public override String ConnectionStringDesc
		{
			get
			{
				// If CreateDBConnection returns null after its message box, the raw
				// ConnectionString is returned. Otherwise the label is 'SQL Server Compact:' plus
				// the scratch connection's Database.
				IDbConnection	currCon = CreateDBConnection();
				if (currCon == null) return ConnectionString;
				currCon.ConnectionString = ConnectionString;
				String			ret = "SQL Server Compact:" + currCon.Database;
				// -----------
				currCon.Dispose();
				return ret;
			}
		}
	}
}
