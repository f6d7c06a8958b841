#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
#if !WINFORMS
using Windows.UI.Xaml;
using Windows.UI.Xaml.Interop;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// abstract base class for report data link completes the main work of reading, inserting, modifying,
    /// or deleting data in data source. BraneLia uses instances of <see cref="DataLinkBase"/> to access
    /// data sources with following purpose:
    /// <para><b>-</b> get DataObject which is used in data bindings of report datasections.</para>
    /// <para><b>-</b> retrieve data source info like table fields list</para>
    /// <para>Instances of two classes are derived from <see cref="DataLinkBase"/> - <see cref="ExternalObjectLink"/> and
    /// <see cref="SQLiteLink"/>.</para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public abstract class DataLinkBase
    {
        #region constants
        internal const string c_DefaultDateParamDelimiter = "'";
        internal const string c_StringParamDelimiter = "'";
        internal const string c_MultiValueParamOpenBracket = "(";
        internal const string c_MultiValueParamCloseBracket = ")";
        /// <summary>
        /// Delimiter used to split array parameter values.
        /// </summary>
        public const string c_MultiValueParamValueDelimiter = ",";
        /// <summary>
        /// Field name open bracket.
        /// </summary>
        public const char c_IdentOpenBracket = '[';
        /// <summary>
        /// Field name close bracket.
        /// </summary>
        public const char c_IdentCloseBracket = ']';
        #endregion

        #region abstract members
        /// <summary>
        /// Validates instanced data link params. It tries to open data source using data in <paramref name="dlp" />
        /// and if succeded returns true.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>true if all data link params are valid and data from data source cam be accessed; otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public abstract bool Validate(DataLinkParams dlp);

        /// <summary>
        /// Retrieves data object which is used by inner report logic instead of data source object.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>DataObject as <see cref="IBraneLiaRecordset"/> or IList.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public abstract object GetDataObject(DataLinkParams dlp);
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of <see cref="DataLinkBase"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected DataLinkBase()
        {
        }
        #endregion

        #region protected SqlParameter Editor support
        /// <summary>
        /// Gets info about data source like tables and fields.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <param name="dsi">Instance of <see cref="DataSourceInfo"/> class to be filled with data.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void GetDataSourceInfo(DataLinkParams dlp, DataSourceInfo dsi)
        {
            // The base link reports no fields. Clear is called with no exception.
            dsi.Clear(null);
        }

        /// <summary>
        /// Converts DateTime value to string.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <param name="value">DateTime value to be converted.</param>
        /// <returns>Converted value as string</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual string DateTimeToString(DataLinkParams dlp, DateTime value)
        {
            // The text depends on the current culture of the running process. Quotes inside the
            // value are not doubled, unlike strings.
            var s = value.ToString(CultureInfo.CurrentCulture);

            if (dlp.EncloseParameterValues)
            {
                s = c_DefaultDateParamDelimiter + s + c_DefaultDateParamDelimiter;
            }
            return s;
        }

        /// <summary>
        /// Converts parameter value to string.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <param name="value">Simple parameter value object (DateTime, string etc) to be converted.</param>
        /// <returns>Converted value as string</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual string ParameterValueToString(DataLinkParams dlp, object value)
        {
            // Numbers use the invariant culture so the decimal separator is always '.', for
            // example 1.5 rather than "1,5" under a culture that uses a comma. Numbers and
            // booleans are never enclosed in quotes.
            if (value is double)
            {
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is float)
            {
                return ((float)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is decimal)
            {
                return ((decimal)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is SByte)
            {
                return ((SByte)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is Byte)
            {
                return ((Byte)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is Int16)
            {
                return ((Int16)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is Int32)
            {
                return ((Int32)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is Int64)
            {
                return ((Int64)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is UInt16)
            {
                return ((UInt16)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is UInt32)
            {
                return ((UInt32)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is UInt64)
            {
                return ((UInt64)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is bool)
            {
                // Booleans become the lowercase literals true and false.
                return (bool)value ? "true" : "false";
            }
            else if (value is DateTime)
            {
                return DateTimeToString(dlp, (DateTime)value);
            }
            else
            {
                var s = value.ToString();

                if (dlp.EncloseParameterValues)
                {
                    // Quotes are doubled before the value is wrapped; reversing the order would
                    // double the wrapping quotes too. For example, O'Brien becomes 'O''Brien'.
                    s = s.Replace(c_StringParamDelimiter, c_StringParamDelimiter + c_StringParamDelimiter);
                    s = string.Format("{0}{1}{0}", c_StringParamDelimiter, s);
                }
                return s;
            }
        }

        /// <summary>
        /// Gets default value for parameter.
        /// </summary>
        /// <param name="parameter">Report <see cref="ReportParameter"/> which default value must be retrieved.</param>
        /// <returns>Default value for specified parameter</returns>
        protected virtual object GetDefParameterValue(ReportParameter parameter)
        {
            switch (parameter.DataType)
            {
                case ParameterType.Boolean:
                    return false;
                case ParameterType.DateTime:
#if !WINFORMS // the Windows Forms library's parameters have no time-only type
                case ParameterType.Time:
#endif
                    // DateTime.Now is read on every call, so each defaulted date can differ
                    // slightly.
                    return DateTime.Now;
                // The boxed type chosen here (double, int, string) decides which branch of
                // ParameterValueToString formats the default.
#if WINFORMS // the Windows Forms library names its number types
                case ParameterType.Double:
                    return 0.0;
                case ParameterType.Int32:
                    return 0;
#else
                case ParameterType.Float:
                    return 0.0;
                case ParameterType.Integer:
                    return 0;
#endif
                case ParameterType.String:
                    return string.Empty;
                default:
                    // which cannot happen
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Converts report parameter to string representing parameter value.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <param name="p">Parameter to convert value from.</param>
        /// <returns>Converted value.</returns>
        /// <remarks>If parameter is multivalued and open and close brackets must be placed around
        /// parameter value, they will be placed internally.</remarks>
        protected virtual string ParameterValueToString(DataLinkParams dlp, ReportParameter p)
        {
            string s;

            // A null value falls back to the default for the parameter's DataType. That method
            // throws InvalidOperationException for any other type.
            if (Utils.IsNull(p.Value))
            {
                s = ParameterValueToString(dlp, GetDefParameterValue(p));
                if (p.MultiValue && dlp.EncloseParameterValues)
                {
                    s = c_MultiValueParamOpenBracket + s + c_MultiValueParamCloseBracket;
                }
            }
            else
            {
                var arr = p.Value as Array;
                if (arr == null)
                {
                    s = ParameterValueToString(dlp, p.Value);
                    if (p.MultiValue && dlp.EncloseParameterValues)
                    {
                        s = c_MultiValueParamOpenBracket + s + c_MultiValueParamCloseBracket;
                    }
                }
                else
                {
                    // An empty array is treated like a single default value. For an Integer
                    // parameter that gives "0", or "(0)" when enclosed.
                    if (arr.Length == 0)
                    {
                        s = ParameterValueToString(dlp, GetDefParameterValue(p));
                    }
                    else
                    {
                        var sb = new StringBuilder();
                        // Only indexes of the first dimension are visited.
                        for (var i = 0; i < arr.GetLength(0); i++)
                        {
                            var v = arr.GetValue(i);
                            // A null element is replaced by the parameter type's default value, so
                            // the list keeps the same number of items.
                            if (Utils.IsNull(v))
                            {
                                sb.Append(ParameterValueToString(dlp, GetDefParameterValue(p)));
                            }
                            else
                            {
                                sb.Append(ParameterValueToString(dlp, v));
                            }
                            sb.Append(c_MultiValueParamValueDelimiter);
                        }
                        // Every element appends one delimiter, and the array here has at least one
                        // element, so the trailing delimiter always exists. For example, {1, 2}
                        // builds "1,2," and then "1,2", which becomes "(1,2)" when enclosed.
                        sb.Remove(sb.Length - c_MultiValueParamValueDelimiter.Length, c_MultiValueParamValueDelimiter.Length);
                        s = sb.ToString();
                    }
                    // An array value is always wrapped in brackets when enclosing is on, even if
                    // the parameter is not MultiValue. Scalar values are wrapped only for
                    // MultiValue parameters.
                    if (dlp.EncloseParameterValues)
                    {
                        s = c_MultiValueParamOpenBracket + s + c_MultiValueParamCloseBracket;
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Default <see cref="SqlParameter"/> replacement behaviour.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <param name="s">string to replace parameters in.</param>
        /// <returns>Original string with replaced parameters.</returns>
        protected string DefaultReplaceParameters(DataLinkParams dlp, string s)
        {
            // do nothing if s is empty or no parameters
            if (string.IsNullOrEmpty(s) || dlp.Parameters == null || dlp.Parameters.Count <= 0)
            {
                return s;
            }

            var result = new StringBuilder(s.Length);

            int i = 0;

            while (i < s.Length)
            {
                // if this is MSSQL IdentOpenBracket ([)
                if (s[i] == c_IdentOpenBracket)
                {
                    int s0 = i;

                    // skip until IdentCloseBracket
                    while (i < s.Length && s[i] != c_IdentCloseBracket)
                    {
                        i++;
                    }

                    // is there IdentCloseBracket? no
                    if (i >= s.Length)
                    {
                        // just copy until of s
                        result.Append(s, s0, i - s0);
                    }
                    else
                    {
                        // cut parameter name
                        var paramName = s.Substring(s0 + 1, i - s0 - 1);

                        // search for parameter
                        var p = dlp.Parameters.FindByName(paramName);

                        // parameter not found?
                        if (p == null)
                        {
                            // For an unknown name, the copied length i - s0 + 1 includes both
                            // brackets, so "[Other]" stays as "[Other]".
                            result.Append(s, s0, i - s0 + 1);
                        }
                        else
                        {
                            result.Append(ParameterValueToString(dlp, p));
                        }
                        // continue from next character
                        i++;
                    }
                }
                else
                {
                    // Bare names are matched case-insensitively and without regard to word
                    // boundaries, and the first parameter in list order that matches wins. So with
                    // parameters "Id" then "IdMax", the text "IdMax" becomes the value of "Id"
                    // followed by "Max".
                    int j = 0;
                    while (j < dlp.Parameters.Count)
                    {
                        var name = dlp.Parameters[j].Name;
                        if (!string.IsNullOrEmpty(name))
                        {
                            // This compares at most name.Length characters starting at i. If fewer
                            // characters remain in s, the shorter substring cannot compare equal,
                            // so a name never matches past the end of the text.
                            if (string.Compare(s, i, name, 0, name.Length, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                break;
                            }
                        }
                        j++;
                    }
                    // is there any parameter?
                    if (j < dlp.Parameters.Count)
                    {
                        result.Append(ParameterValueToString(dlp, dlp.Parameters[j]));
                        i += dlp.Parameters[j].Name.Length;
                    }
                    else
                    {
                        result.Append(s[i]);
                        i++;
                    }
                }
            }
            return result.ToString();
        }
        #endregion

        #region public helpers

        /// <summary>
        /// Determines whether field type is an image.
        /// </summary>
        /// <param name="fieldType">Type of field to be checked.</param>
        /// <returns>true if specified type is an image, otherwise returns false</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static bool IsImageField(Type fieldType)
        {
            // Only an exact byte[] counts as an image; every other type is listed as a text field.
            return fieldType == typeof(byte[]);
        }

        /// <summary>
        /// Extracts data source info from specified data object.
        /// </summary>
        /// <param name="dataObject">Data object to retrieve info from.</param>
        /// <param name="dsi">Instance of <see cref="DataSourceInfo"/> class to be filled with data.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static void GetDataSourceInfo(object dataObject, DataSourceInfo dsi)
        {
            // fieldNames and fieldTypes are paired by index. fieldTypes must have at least as many
            // entries as fieldNames.
            if (dataObject is IBraneLiaRecordset)
            {
                var r = (IBraneLiaRecordset)dataObject;
                var fieldNames = r.GetFieldNames();
                var fieldTypes = r.GetFieldTypes();

                // Each field is added to Fields and to exactly one of ImageFields or TextFields.
                for (var i = 0; i < fieldNames.Length; i++)
                {
                    var fieldInfo = new FieldInfo(fieldNames[i], fieldTypes[i]);
                    dsi.Fields.Add(fieldInfo);
                    if (IsImageField(fieldInfo.DataType))
                    {
                        dsi.ImageFields.Add(fieldInfo);
                    }
                    else
                    {
                        dsi.TextFields.Add(fieldInfo);
                    }
                }
            }
            else if (dataObject is IList)
            {
                var props = ListDataHandler.GetProperties((IList)dataObject);
                // A list that exposes no properties produces no fields and no error.
                if (props != null && props.Length > 0)
                {
                    for (var i = 0; i < props.Length; i++)
                    {
                        var fieldInfo = new FieldInfo(props[i].Name, props[i].PropertyType);
                        dsi.Fields.Add(fieldInfo);
                        if (IsImageField(fieldInfo.DataType))
                        {
                            dsi.ImageFields.Add(fieldInfo);
                        }
                        else
                        {
                            dsi.TextFields.Add(fieldInfo);
                        }
                    }
                }
            }
            else
            {
                // Any other object, including null, ends here. For null, dataObject.ToString()
                // throws before DataAccessException is built.
                throw new DataAccessException(string.Format(Strings.DataSourceObjectCannotUsed, dataObject.ToString()));
            }
        }

        /// <summary>
        /// Retrieves an instance of <see cref="DataLinkBase"/> class appropriate to specified data link params.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>An instance of <see cref="DataLinkBase"/> class.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static DataLinkBase GetDataLink(DataLinkParams dlp)
        {
            switch (dlp.DataProvider)
            {
                // Explicitly chosen providers are returned without checking Available or Validate.
                // For SQLite, a missing add-on surfaces only when GetDataObject throws.
                case DataProvider.ExternalObject:
                    return ExternalObjectLink.Instance;

                case DataProvider.SQLite:
                    return SQLiteLink.Instance;

                // Auto tries the external object link before SQLite, so when both accept the
                // connection string, the external object link is used. An empty connection string
                // never throws; it yields EmptyLink.
                case DataProvider.Auto:
                    if (string.IsNullOrEmpty(dlp.ConnectionString))
                    {
                        return EmptyLink.Instance;
                    }

                    if (ExternalObjectLink.Instance.Available && ExternalObjectLink.Instance.Validate(dlp))
                    {
                        return ExternalObjectLink.Instance;
                    }

                    // Reading SQLiteLink.Instance for the first time attempts to load the add-on
                    // assembly.
                    if (SQLiteLink.Instance.Available && SQLiteLink.Instance.Validate(dlp))
                    {
                        return SQLiteLink.Instance;
                    }

                    throw new NotSupportedException(string.Format(C1.Silverlight.FlexReport.Resources.C1_FlexReport_XamlStrings.UWPUnsupportedConnectionString, dlp.ConnectionString));

                default:
                    throw new NotSupportedException(string.Format(C1.Silverlight.FlexReport.Resources.C1_FlexReport_XamlStrings.UWPUnsupportedDataProvider, dlp.DataProvider));
            }
        }

        /// <summary>
        /// Retrieves appropriate <see cref="DataProvider"/> kind for specified connection string.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>Data provider kind for specified connection string</returns>
        /// <exception cref="NotSupportedException">throws if no appropriate provider is available.</exception>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static DataProvider GetDataProviderForConnectionString(DataLinkParams dlp)
        {
            if (ExternalObjectLink.Instance.Available && ExternalObjectLink.Instance.Validate(dlp))
            {
                return DataProvider.ExternalObject;
            }

            throw new NotSupportedException(string.Format(C1.Silverlight.FlexReport.Resources.C1_FlexReport_XamlStrings.UWPUnsupportedConnectionString, dlp.ConnectionString));
        }

        #endregion

        #region public API
        /// <summary>
        /// Gets data source info about tables, fields etc.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>Instance of <see cref="DataSourceInfo"/> class to be filled with data.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual DataSourceInfo GetDataSourceInfo(DataLinkParams dlp)
        {
            var dsi = new DataSourceInfo();
            try
            {
                GetDataSourceInfo(dlp, dsi);
            }
            catch (Exception ex)
            {
                // catch any exception there and fill DataSourceInfo with it.
                dsi.Clear(ex);
            }
            return dsi;
        }

        /// <summary>
        /// Gets a value indicating whether data link is available and can be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual bool Available { get { return true; } }
        #endregion
    }

    /// <summary>
    /// Extends <see cref="DataLinkBase"/> supporting data source objects using an external resources, e.g.
    /// dynamically created recordsets.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public partial class ExternalObjectLink : DataLinkBase
    {
        private static ExternalObjectLink _instance;

        #region instance constructors
        /// <summary>
        /// Gets an instance of <see cref="ExternalObjectLink"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ExternalObjectLink Instance
        {
            // Created on first access and then shared by every caller of Instance.
            get
            {
                if (_instance == null)
                {
                    _instance = new ExternalObjectLink();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ExternalObjectLink"/> class.
        /// It can be constructed only internally.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected ExternalObjectLink()
        {
        }
        #endregion

        #region private helpers

        // load external assembly dynamically
        // returns null if assembly can't be loaded or assembly version is wrong
        private IBraneLiaRecordset CreateRecordset(DataLinkParams dlp)
        {
            // replace parameters in RecordSource
            var s = DefaultReplaceParameters(dlp, dlp.RecordSource);

            // Only the first ';' splits. For example, "Ns.Orders;a=1;b=2" gives the type name
            // "Ns.Orders" and Params "a=1;b=2". Without a ';', Params is null.
            var index = s.IndexOf(';');

            string extRst, rstParams;

            if (index == -1)
            {
                extRst = s;
                rstParams = null;
            }
            else
            {
                extRst = s.Substring(0, index);
                rstParams = s.Substring(index + 1);
            }
            // get assembly

            var asm = GetExternalAssembly(dlp.ConnectionString, dlp.Report);
            if (asm == null)
            {
                return null;
            }
            // get recordset type
            var recordsetType = asm.GetType(extRst, false, false);
            if (recordsetType == null)
            {
                return null;
            }

            // get recordset type interface
            // does this class implements IBraneLiaExternalRecordset?
            var recordsetTypeInterface = Utils.GetInterface(recordsetType, "IBraneLiaExternalRecordset", false);
            if (recordsetTypeInterface == null)
            {
                return null;
            }

            // get recordset constructor
            var ci = Utils.GetParameterlessCtor(recordsetType);
            if (ci == null)
            {
                return null;
            }
            try
            {
                // create external recordset
                var rst = ci.Invoke(null) as IBraneLiaExternalRecordset;
                if (rst == null)
                {
                    return null;
                }

                // set parameters for report datasource
                rst.Params = rstParams;

                // return recordset
                return rst.GetRecordset();
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region public API
        /// <summary>
        /// Gets info about data source like tables and fields.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <param name="dsi">Instance of <see cref="DataSourceInfo"/> class to be filled with data.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void GetDataSourceInfo(DataLinkParams dlp, DataSourceInfo dsi)
        {
            // CreateRecordset may return null. The static overload then reaches its final branch,
            // where calling ToString on null throws. The public GetDataSourceInfo catches that
            // exception and stores it in the result.
            GetDataSourceInfo(CreateRecordset(dlp), dsi);
        }

        /// <summary>
        /// Retrieves data object which is used by inner report logic instead of data source object.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>DataObject as <see cref="IBraneLiaRecordset"/> or IList.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override object GetDataObject(DataLinkParams dlp)
        {
            return CreateRecordset(dlp);
        }

        /// <summary>
        /// Validates instanced data link params. It tries to open data source using data in <paramref name="dlp" />
        /// and if succeded returns true.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>true if all data link params are valid and data from data source cam be accessed; otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool Validate(DataLinkParams dlp)
        {
            return GetExternalAssembly(dlp.ConnectionString, dlp.Report) != null;
        }
        #endregion
    }

    /// <summary>
    /// Extends <see cref="DataLinkBase"/> to support remote data sources using SQLite queries.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class SQLiteLink : DataLinkBase
    {
        private const string c_AssemblyName = "FlexReport.SQLite";
        private const string c_DataLinkTypeName = "FlexReport.SQLite.SQLiteLink";
        private static SQLiteLink s_Instance;
        private DataLinkBase _realLink;

        #region instance constructors
        /// <summary>
        /// Gets an instance of <see cref="SQLiteLink"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static SQLiteLink Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new SQLiteLink();
                }

                return s_Instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SQLiteLink"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SQLiteLink()
        {
            try
            {
                var asm = Assembly.Load(new AssemblyName(c_AssemblyName));
                var t = asm.GetType(c_DataLinkTypeName);
                if (t != null)
                {
                    var ci = Utils.GetParameterlessCtor(t);
                    if (ci != null)
                    {
                        _realLink = (DataLinkBase)ci.Invoke(null);
                    }
                }
            }
            catch
            {
                _realLink = null;
            }
        }
        #endregion

        #region public API
        /// <summary>
        /// Gets data source info about tables, fields etc.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>Instance of <see cref="DataSourceInfo"/> class to be filled with data.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override DataSourceInfo GetDataSourceInfo(DataLinkParams dlp)
        {
            // Without the add-on, this returns an empty DataSourceInfo with no stored exception,
            // while GetDataObject throws instead.
            if (_realLink == null)
            {
                return new DataSourceInfo();
            }

            return _realLink.GetDataSourceInfo(dlp);
        }

        /// <summary>
        /// Validates instanced data link params. It tries to open data source using data in <paramref name="dlp" />
        /// and if succeded returns true.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>true if all data link params are valid and data from data source cam be accessed; otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool Validate(DataLinkParams dlp)
        {
            // Returning false here lets GetDataLink in Auto mode fall through to its
            // NotSupportedException.
            if (_realLink == null)
            {
                return false;
            }

            return _realLink.Validate(dlp);
        }

        /// <summary>
        /// Retrieves data object which is used by inner report logic instead of data source object.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/> class.</param>
        /// <returns>DataObject as <see cref="IBraneLiaRecordset"/> or IList.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override object GetDataObject(DataLinkParams dlp)
        {
            if (_realLink == null)
            {
                throw new Exception(string.Format(C1.Silverlight.FlexReport.Resources.C1_FlexReport_XamlStrings.UWPSQLiteNotAvailable, c_AssemblyName));
            }

            return _realLink.GetDataObject(dlp);
        }

        /// <summary>
        /// Gets a value indicating whether data link is available and can be used
        /// (returns false if the SQLite data link assembly cannot be loaded).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool Available { get { return _realLink != null; } }
        #endregion
    }
}
