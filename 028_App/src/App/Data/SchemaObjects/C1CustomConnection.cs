using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using C1.Util.Localization;



namespace C1.Data.SchemaObjects
{
    /// <summary>
    /// Represents an open connection to a generic .NET data provider and a database. 
    /// </summary>
    /// <remarks>
    /// You can use custom connection if a native connection class is not available.
    /// 
    /// NOTE: You must specify the assembly name by assigning a valid assembly name to the CustomProviderInfo.AssemblyName property.
    /// </remarks>
    public class C1CustomConnection : Connection
    {
        /// <summary>
        /// These are filled by checkReflectionClasses from the names in CustomProviderInfo.
        /// customConnectionConstructor also serves as the loaded flag, and nothing resets it.
        /// Changing CustomProviderInfo after the first successful load therefore has no effect on
        /// these values.
        /// </summary>
        private ConstructorInfo customConnectionConstructor;
        private ConstructorInfo customParamConstructor;
        private PropertyInfo setNativeDbTypeMethod;
        private Type _nativeDBTypeEnum;
        private Type dataAdapterType;
        private Type commandType;
        private Type connectionType;
        private CustomProviderInfo _custProvInfo;

        /// <summary>
        /// Initializes a new instance of <see cref="C1.Data.SchemaObjects.C1CustomConnection"/>.
        /// </summary>
        /// <param name="schema">The <see cref="C1.Data.SchemaObjects.Schema"/> which owns the data connection.
        /// </param>
        public C1CustomConnection(Schema schema)
            : base(schema)
        {
            // The provider info is created with a back-reference to this connection, so it is
            // non-null until the property is set to null.
            _custProvInfo = new CustomProviderInfo(this);
        }
        /// <summary>
        /// Initializes a new instance of <see cref="C1.Data.SchemaObjects.C1CustomConnection"/>.
        /// </summary>
        public C1CustomConnection()
        {
            _custProvInfo = new CustomProviderInfo(this);
        }

        /// <summary>
        /// Opens a database connection using the Custom .NET Provider.
        /// </summary>
        /// <returns>an IDbConnection object representing a Custom .NET Provider connection.</returns>
        protected internal override System.Data.IDbConnection InternalOpen()
        {
            // All provider types come from the assembly named by CustomProviderInfo.AssemblyName.
            // A missing name or type raises DbAccessException, and the message carries the name
            // that failed.
            this.checkReflectionClasses();
            object custConnection = customConnectionConstructor.Invoke(null);
            // Checked with "as", so a configured connection type that does not implement
            // IDbConnection fails with a clear message.
            IDbConnection conn1 = custConnection as IDbConnection;
            if (conn1 == null)
                throw new InvalidCastException(Messages.DatabaseOpenFailedError);
            return conn1;
        }

        /// <summary>
        /// Creates a <see cref="System.Data.IDbConnection"/> instance corresponding
        /// to the Connection's type.
        /// </summary>
        /// <remarks>We use an empty (no parameter) constructor, so no string has to passed like in the Default implementation.
        /// Users usually don't need to use this method, which is to be used by derived classes 
        /// </remarks>
        /// <returns>the database connection object</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Data.IDbConnection CreateDBConnection()
        {
            this.checkReflectionClasses();
            object custConn = customConnectionConstructor.Invoke(null);
            IDbConnection conn1 = custConn as IDbConnection;
            if (conn1 == null)
                throw new InvalidCastException(Messages.DatabaseOpenFailedError);
            return conn1;
        }

        /// <summary>
        /// Creates a <see cref="System.Data.IDbDataParameter"/> instance corresponding
        /// to the Connection's type.
        /// </summary>
        /// <remarks>
        /// Users usually don't need to use this method, which is to be used by derived classes.
        /// 
        /// We use an empty (no parameter) constructor, so no string has to passed like 
        /// in the Default implementation.
        /// </remarks>
        /// <returns>the database data parameter object</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IDbDataParameter CreateParameter()
        {
            this.checkReflectionClasses();
            // Null if the configured parameter class does not implement IDbDataParameter.
            return customParamConstructor.Invoke(null) as IDbDataParameter;
        }

        /// <summary>
        /// Returns the <see cref="System.Type"/> of the database-specific type 
        /// enumeration associated with the connection. The type will be an enumeration as well.
        /// </summary>
        /// <remarks>
        /// Users usually don't need to use this method, which is to be used by derived classes.
        /// </remarks>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type NativeDBTypeEnum
        {
            get
            {
                // This is System.Data.DbType when no native type name is configured.
                this.checkReflectionClasses();
                return this._nativeDBTypeEnum;
            }
        }

        /// <summary>
        /// Sets the native database type.
        /// </summary>
        /// <remarks>
        /// This method will look for the CustomProviderInfo.ParameterNativeTypeProperty in the .NET parameter class
        /// and assign the native type value to it.
        /// 
        /// This method will also map the passed parameter to one of 
        /// the DbType values if the nativeDBType parameter is not defined or if the property is not found.
        /// </remarks>
        /// <param name="param">the target database parameter</param>
        /// <param name="nativeDBType">the native type integer representation</param>
        /// <param name="type">Parameter native type</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNativeDBType(IDbDataParameter param, Int32 nativeDBType, Type type)
        {
            this.checkReflectionClasses();

            object nativeDbType = null;

            // The value is checked against whichever enum was resolved for the provider. Its
            // underlying type must be Int32, or Enum.IsDefined throws.
            if (Enum.IsDefined(this._nativeDBTypeEnum, nativeDBType))
            {
                nativeDbType = Enum.ToObject(this._nativeDBTypeEnum, nativeDBType);
            }

            // This also falls back to DbType when the parameter class has no property named by
            // ParameterNativeTypeProperty, since there is nowhere to store the native value.
            if (nativeDbType == null || setNativeDbTypeMethod == null)
            {
                DbType dt = FieldTypes.StdTypeToDBType(type);
                if (dt != DbType.Object)
                {
                    param.DbType = dt;
                    return;
                }
            }
            else
            {
                setNativeDbTypeMethod.SetValue(param, nativeDbType, null);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetNativeDBTypeFromInternalType(string internalTypeName)
        {
            // for a custom connection we can't really do database specific stuff, so return -1 (no conversion)
            return -1;
        }

        /// <summary>
        /// Empty, so the base SqlInfo setup does not run for custom providers.
        /// </summary>
        protected override void InitSqlInfo()
        {
        }

        protected internal override string GetSqlParamName(int paramNum, string paramName)
        {
            // The format receives the position as {0} and the name as {1}. For example, "@{1}"
            // with "Id" gives "@Id", ":{0}" with paramNum 2 gives ":2", and "?" gives "?" for
            // every parameter. An empty format defers to the base class. An index above {1} makes
            // String.Format throw FormatException.
            string paramNameFormat = this.CustomProviderInfo.SqlParameterNameFormat;
            if (paramNameFormat.Length > 0)
            {
                return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                    paramNameFormat, paramNum.ToString(System.Globalization.CultureInfo.InvariantCulture), paramName);
            }
            return base.GetSqlParamName(paramNum, paramName);
        }
        protected internal override string GetFullParamName(int paramNum, string paramName)
        {
            // Uses the same placeholders as GetSqlParamName but reads ParameterNameFormat, so the
            // name written in SQL and the name given to the parameter object can differ.
            string paramNameFormat = this.CustomProviderInfo.ParameterNameFormat;
            if (paramNameFormat.Length > 0)
            {
                return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                    paramNameFormat, paramNum.ToString(System.Globalization.CultureInfo.InvariantCulture), paramName);
            }
            return base.GetFullParamName(paramNum, paramName);
        }
        private void checkReflectionClasses()
        {
            if (this.customConnectionConstructor != null) return;
            CustomProviderInfo cust = this.CustomProviderInfo;
            // With no provider info nothing is loaded, and the cached members stay null.
            if (cust == null) return;
            // An empty AssemblyName is rejected before any load is attempted.
            if (cust.AssemblyName.Length == 0)
                throw new DbAccessException(Messages.ProviderAssemblyNameMissingError);

            // load the custom provider assembly
            Assembly assembly = Assembly.LoadWithPartialName(cust.AssemblyName);
            if (assembly == null)
                throw new DbAccessException(Messages.ProviderAssemblyNotFoundError + cust.AssemblyName);

            this.connectionType = assembly.GetType(cust.ConnectionTypeName, false);
            Type parameterType = assembly.GetType(cust.ParameterTypeName, false);
            // A null or empty native type name means the provider's types are expressed as
            // System.Data.DbType values.
            if (cust.NativeTypeTypeName == null || cust.NativeTypeTypeName.Length == 0)
            {
                // assume it's a System.Data.DbType
                _nativeDBTypeEnum = typeof(System.Data.DbType);
            }
            else
            {
                // The provider assembly is searched first. Type.GetType then covers types in other
                // assemblies, which for a type outside mscorlib needs an assembly-qualified name.
                _nativeDBTypeEnum = assembly.GetType(cust.NativeTypeTypeName, false);
                if (_nativeDBTypeEnum == null)
                {
                    _nativeDBTypeEnum = Type.GetType(cust.NativeTypeTypeName, false);
                }
            }
            // The adapter type is the only one not checked below, so DataAdapterType returns null
            // when it is missing.
            this.dataAdapterType = assembly.GetType(cust.DataAdapterTypeName, false);
            this.commandType = assembly.GetType(cust.CommandTypeName, false);

            // The checks run in this order, so the first missing type is the one reported.
            if (this.connectionType == null)
                throw new DbAccessException(Messages.ProviderConnectionTypeMissingError + cust.ConnectionTypeName);
            if (this.commandType == null)
                throw new DbAccessException(Messages.ProviderCommandTypeMissingError + cust.CommandTypeName);
            if (parameterType == null)
                throw new DbAccessException(Messages.ProviderParameterTypeMissingError + cust.ParameterTypeName);

            customConnectionConstructor = this.connectionType.GetConstructor(System.Type.EmptyTypes);
            customParamConstructor = parameterType.GetConstructor(System.Type.EmptyTypes);
            // This is null when the configured property name is not found, and SetNativeDBType
            // then uses the DbType fallback.
            setNativeDbTypeMethod = parameterType.GetProperty(cust.ParameterNativeTypeProperty);
        }
        /// <summary>
        /// Gets or sets the <see cref="C1.Data.SchemaObjects.CustomProviderInfo"/> object 
        /// containing information necessary to access a generic .NET data provider.
        /// </summary>
        [LocalizedDescription("C1CustomConnection.CustomProviderInfo", "Gets the CustomProviderInfo object containing information necessary to access a generic .NET data provider.")]
        [LocalizedCategory("Data")]
        public CustomProviderInfo CustomProviderInfo
        {
            get { return _custProvInfo; }
            set
            {
                _custProvInfo = value;
                // Points the new info's back-reference at this connection. Assigning null is
                // accepted.
                if (_custProvInfo != null) _custProvInfo.Connection = this;
            }
        }
        /// <summary>
        /// Gets the type of the data connection.
        /// </summary>
        public override ConnectionTypeEnum ConnectionType
        {
            get { return ConnectionTypeEnum.Custom; }
        }
        /// <summary>
        /// Gets the type name of the data connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ConnectionTypeName
        {
            get { return Messages.CustomProviderName; }
        }
        /// <summary>
        /// Gets the type which represents the data adapter of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type DataAdapterType
        {
            get { this.checkReflectionClasses(); return this.dataAdapterType; }
        }

        /// <summary>
        /// Gets the type which represents the command component of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type CommandCompType
        {
            get { this.checkReflectionClasses(); return this.commandType; }
        }

        /// <summary>
        /// Gets the type which represents the connection component of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type ConnectionCompType
        {
            get { this.checkReflectionClasses(); return this.connectionType; }
        }
    }
}
