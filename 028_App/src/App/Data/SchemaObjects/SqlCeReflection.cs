/*
 * Loads the SQL Server Compact assembly by partial name at run time. It caches, in static fields,
 * its connection, adapter, command, parameter, data reader and SqlCeType types, plus the
 * constructors and properties that are used through reflection. Every getter checks _initialized
 * and calls Initialize on first use, so no compile-time reference to that assembly is needed. If
 * the assembly or any of the six types is missing, Initialize throws DbAccessException and leaves
 * _initialized false, so the next getter call tries the whole load again.
 */
namespace C1.Data.SchemaObjects
{
	using System;
    using System.Data;
    using System.Reflection;

    internal static class SqlCeReflection
    {
        private static System.Reflection.Assembly _assembly;
        private static System.Type _connectionType;
        private static System.Type _dataAdapterType;
        private static System.Type _commandType;
        private static System.Type _parameterType;
        private static System.Type _dataReaderType;
        private static System.Type _sqlCeType;
        private static ConstructorInfo _connectionConstructor;
        private static ConstructorInfo _paramConstructor;
        /// <summary>
        /// This is the (string, SqlDbType, int) overload. It is null when no public constructor has
        /// that signature, and its getter then returns null.
        /// </summary>
        private static ConstructorInfo _paramConstructor2;
        private static PropertyInfo _paramInfo_DbType;
        private static PropertyInfo _paramInfo_SqlDbType;
        /// <summary>
        /// Read from SqlCeType rather than from the parameter class.
        /// </summary>
        private static PropertyInfo _sqlTypeInfo;
        private static bool _initialized;

        private static void Initialize()
        {
            // LoadWithPartialName returns null when no matching assembly is found, and that case
            // falls through to the check below.
            _assembly = Assembly.LoadWithPartialName("System.Data.SqlServerCe");
            if (_assembly != null)
            {
                // Because throwOnError is false, a type that is absent comes back as null instead
                // of raising an exception, and the name must match exactly in case.
                _connectionType = _assembly.GetType("System.Data.SqlServerCe.SqlCeConnection", false, false);
                _dataAdapterType = _assembly.GetType("System.Data.SqlServerCe.SqlCeDataAdapter", false, false);
                _commandType = _assembly.GetType("System.Data.SqlServerCe.SqlCeCommand", false, false);
                _parameterType = _assembly.GetType("System.Data.SqlServerCe.SqlCeParameter", false, false);
                _dataReaderType = _assembly.GetType("System.Data.SqlServerCe.SqlCeDataReader", false, false);
                _sqlCeType = _assembly.GetType("System.Data.SqlServerCe.SqlCeType", false, false);
            }
            // One check covers both a missing assembly and any missing type, since every type
            // field stays null when _assembly is null.
            if (((_connectionType == null) || (_dataAdapterType == null)) || (((_commandType == null) || (_parameterType == null)) || (_dataReaderType == null)) || (_sqlCeType == null))
            {
                throw new DbAccessException(Messages.SqlServerCeConnectionError);
            }
            // These lookups run only after the check, so the types they use are non-null, though
            // each result can still be null if a member is absent.
            _connectionConstructor = _connectionType.GetConstructor(Type.EmptyTypes);
            _paramConstructor = _parameterType.GetConstructor(Type.EmptyTypes);
            _paramConstructor2 = _parameterType.GetConstructor(new Type[] { typeof(string), typeof(SqlDbType), typeof(int) });
            _paramInfo_DbType = _parameterType.GetProperty("DbType");
            _paramInfo_SqlDbType = _parameterType.GetProperty("SqlDbType");
            _sqlTypeInfo = _sqlCeType.GetProperty("SqlDbType");
            // Set last, so a throw anywhere above leaves the flag false and a later call retries.
            _initialized = true;
        }

        internal static System.Reflection.Assembly GetSqlCeAssembly()
        {
            // Same lazy guard as every getter below: whichever getter is called first triggers the
            // assembly load.
            if (!_initialized)
            {
                Initialize();
            }
            return _assembly;
        }

        internal static System.Type GetSqlCeConnectionType()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _connectionType;
        }

        internal static Type GetSqlCeDataAdapterType()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _dataAdapterType;
        }

        internal static Type GetSqlCeCommandType()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _commandType;
        }

        internal static Type GetSqlCeParameterType()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _parameterType;
        }

        internal static Type GetSqlCeDataReaderType()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _dataReaderType;
        }

        internal static Type GetSqlCeTypeClass()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _sqlCeType;
        }

        internal static ConstructorInfo GetSqlCeConnectionConstructor()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _connectionConstructor;
        }

        internal static ConstructorInfo GetSqlCeParameterConstructor()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _paramConstructor;
        }

        internal static ConstructorInfo GetSqlCeParameterFullConstructor()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _paramConstructor2;
        }

        internal static PropertyInfo GetSqlCeDbTypeProperty()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _paramInfo_DbType;
        }

        internal static PropertyInfo GetSqlCeSqlDbTypeProperty()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _paramInfo_SqlDbType;
        }

        internal static PropertyInfo GetSqlCeTypeSqlDbTypeProperty()
        {
            if (!_initialized)
            {
                Initialize();
            }
            return _sqlTypeInfo;
        }
    }
}
