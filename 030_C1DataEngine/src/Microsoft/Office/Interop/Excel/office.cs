#pragma warning disable 1591

namespace Microsoft.Office.Interop.Excel
{
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

	/// <summary>
	/// Provides properties for Excel XlMousePointer Enumeration.
	/// </summary>
	[TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlMousePointer")]
	public enum XlMousePointer
	{
		/// <summary>
		/// These values are fixed by the Excel type library; xlDefault is the negative constant
		/// -4143 while the others are small positives, so the members cannot be renumbered or
		/// reordered.
		/// </summary>
		xlIBeam = 3,
        xlDefault = -4143,
		xlNorthwestArrow = 1,
		xlWait = 2
	}

    /// <summary>
    /// Provides properties for Model interop.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("000244DB-0000-0000-C000-000000000046")]
    public interface Model
    {
        /// <summary>
        /// Gets a collection of ModelTable objects.
        /// </summary>
        /// <remarks>This property is read-only.</remarks>
        /// <returns>Returns a ModelTables collection object.</returns>
        ModelTables ModelTables {
            // PreserveSig keeps the native signature, so a failing HRESULT is not turned into an
            // exception here; DispId 3106 must match the Excel type library for the IDispatch call
            // to bind.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            [DispId(3106)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Gets a WorkbookConnection object that represents the Excel workbook connections.
        /// </summary>
        /// <remarks>This property is read-only.</remarks>
        /// <returns>Returns a WorkbookConnection collection object.</returns>
        WorkbookConnection DataModelConnection {
            // DISPID 3131 binds this getter to the model's workbook connection; the ADO connection
            // used for reading tables is reached through it and then through ModelConnection.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            [DispId(3131)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [DispId(3132)]
        void Initialize();
    }

    /// <summary>
    /// Provides properties for ModelTable interop.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [GuidAttribute("000244D7-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ModelTable
    {
        /// <summary>
        /// Gets a string value that represents the source table name in the Excel model.
        /// </summary>
        /// <remarks>This property is read-only.</remarks>
        /// <returns>A string value that represents the source table name.</returns>
        string Name {
            // The name is marshaled as a BSTR and is the table name used when querying the model
            // through its connection, so it must not be changed or trimmed before use.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            [DispId(110)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    /// <summary>
    /// Provides properties for ModelConnection interop.
    /// </summary>
    [ComImport]
    [GuidAttribute("000244D1-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ModelConnection
    {
        /// <summary>
        /// Gets the ADO connection of the model.
        /// </summary>
        /// <remarks>This property is read-only.</remarks>
        /// <returns>An object that represents the ADO connection.</returns>
        object ADOConnection {
            // The connection is returned as a bare IDispatch object, not a typed ADO interface, so
            // callers cast it to the ADO connection type before use.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            [DispId(2074)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }

    /// <summary>
    /// Provides properties for ModelTables interop.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [GuidAttribute("000244D8-0000-0000-C000-000000000046")]
    [DefaultMember("_Default")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ModelTables : System.Collections.IEnumerable
    {
        /// <summary>
        /// Gets the integer value that represents the number of ModelTable objects in the collection.
        /// </summary>
        /// <remarks>This property is read-only.</remarks>
        /// <returns>An integer value that represents the number of ModelTable objects in the collection.</returns>
        int Count {
            // DISPID 118 reads the number of tables in the model; it can be 0 for a workbook whose
            // data model holds no tables, so callers should handle an empty result.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            [DispId(118)]
            get;
        }

        /// <summary>
        /// Gets an enumerator to support for-each semantics.
        /// </summary>
        /// <returns>An enumerator to support for-each semantics.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler," +
           " CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d5" +
           "0a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Provides properties for WorkbookConnection interop.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("_Default")]
    [GuidAttribute("00024485-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface WorkbookConnection
    {
        /// <summary>
        /// Gets the ModelConnection object to establish the connection with the Model.
        /// </summary>
        /// <remarks>This property is read-only.</remarks>
        /// <returns>A ModelConnection object to establish the connection with the Model.</returns>
        ModelConnection ModelConnection {
            // DISPID 3100 reaches the model-specific connection from a workbook connection; it
            // applies to a data model connection, and other connection kinds may not supply one.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            [DispId(3100)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
