/*
 * Declares embedded COM interop views of ADO: the Fields collection, the lock type constants, and
 * a chain of recordset interfaces. In that chain Recordset15, Recordset20, Recordset21 and
 * _Recordset each inherit the one before and redeclare Open under dispatch identifier 1022 with
 * the same defaults, so an Open call that leaves out LockType and Options passes -1 for both. The
 * TypeIdentifier attributes let these local declarations be treated as the ADO types that carry
 * the same GUIDs. A recordset's rows are reached through Open, EOF, Fields, MoveNext and Close,
 * and NextRecordset moves on to a following result set. Fields works with foreach because
 * GetEnumerator, at dispatch identifier -4, is turned from an IEnumVARIANT into an IEnumerator by
 * the framework's custom marshaler.
 */
namespace ADODB
{
    /// <summary><para>Core.Interface: Fields</para></summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00000564-0000-0010-8000-00AA006D2EA4")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface Fields : Fields20, Fields15, _Collection, System.Collections.IEnumerable
    {
        /// <summary>Number of objects in a collection.</summary>
        int Count {
            // Count is read through dispatch identifier 1 and gives the number of Field entries.
            // ADO positions are zero-based, so valid integer indexes run from 0 to Count - 1; a
            // table of 3 columns accepts 0, 1 and 2.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            get;
        }

        /// <summary>Returns the enumerator of the collection to enable For Each semantics.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d" +
            "50a3a")]
        System.Collections.IEnumerator GetEnumerator();
        
        /// <summary><para>Gets a field by its index or name.</para></summary>
        Field this[[System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] {
            // Dispatch identifier 0 makes this indexer the collection's default value member, so
            // both fields["Name"] and fields[0] resolve here. Index is marshaled as a VARIANT,
            // which is how either an integer position or a string column name can be passed. The
            // result comes back as a Field interface pointer.
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary><para>Enum: LockTypeEnum</para></summary>
    [System.Runtime.InteropServices.GuidAttribute("0000051D-0000-0010-8000-00AA006D2EA4")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("ef53050b-882e-4776-b643-eda472e8e3f2", "ADODB.LockTypeEnum")]
    public enum LockTypeEnum
    {
        /// <summary>MS Constant: adLockUnspecified</summary>
        adLockUnspecified = -1,

        /// <summary>MS Constant: adLockReadOnly</summary>
        adLockReadOnly = 1,

        /// <summary>MS Constant: adLockPessimistic</summary>
        adLockPessimistic = 2,

        /// <summary>MS Constant: adLockOptimistic</summary>
        adLockOptimistic = 3,

        /// <summary>MS Constant: adLockBatchOptimistic</summary>
        adLockBatchOptimistic = 4,
    }

    /// <summary><para>Core.Interface: Recordset15</para></summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("0000050E-0000-0010-8000-00AA006D2EA4")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Fields")]
    public interface Recordset15 : _ADO
    {
        /// <summary>Opens a cursor.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1022)]
        void Open([System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Source, [System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ActiveConnection, [System.Runtime.InteropServices.InAttribute()] CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, [System.Runtime.InteropServices.InAttribute()] LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, [System.Runtime.InteropServices.InAttribute()] int Options = -1);
    }

    /// <summary><para>Core.Interface: Recordset20</para></summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("0000054F-0000-0010-8000-00AA006D2EA4")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Fields")]
    public interface Recordset20 : Recordset15, _ADO
    {
        /// <summary>Opens a cursor.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1022)]
        void Open([System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Source, [System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ActiveConnection, [System.Runtime.InteropServices.InAttribute()] CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, [System.Runtime.InteropServices.InAttribute()] LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, [System.Runtime.InteropServices.InAttribute()] int Options = -1);
    }

    /// <summary><para>Core.Interface: Recordset21</para></summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00000555-0000-0010-8000-00AA006D2EA4")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Fields")]
    public interface Recordset21 : Recordset20, Recordset15, _ADO
    {
        /// <summary>Opens a cursor.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1022)]
        void Open([System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Source, [System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ActiveConnection, [System.Runtime.InteropServices.InAttribute()] CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, [System.Runtime.InteropServices.InAttribute()] LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, [System.Runtime.InteropServices.InAttribute()] int Options = -1);
    }

    /// <summary><para>Core.Interface: _Recordset</para></summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00000556-0000-0010-8000-00AA006D2EA4")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Fields")]
    public interface _Recordset : Recordset21, Recordset20, Recordset15, _ADO
    {
        /// <summary>Determines whether or not the current record pointer is at the end of the Recordset.</summary>
        bool EOF {
            // In ADO, EOF becomes true once the current position has moved past the last record.
            // It is already true right after Open on an empty result, so a read loop tests it
            // before touching Fields and calls MoveNext at the end of each pass.
            [System.Runtime.InteropServices.DispIdAttribute(1006)]
            get;
        }

        /// <summary>Gets the collection of fields of the current record.</summary>
        Fields Fields {
            // Dispatch identifier 0 makes Fields the recordset's default member, which matches the
            // DefaultMember("Fields") attribute on the recordset interfaces. The returned COM
            // pointer is converted by a custom marshaler named only by the string
            // ADODB.FieldsToInternalFieldsMarshaler, and the runtime resolves that type by name.
            // If no such type can be loaded, the getter fails with an exception instead of
            // returning a value.
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "ADODB.FieldsToInternalFieldsMarshaler")]
            get;
        }

        /// <summary>Indicates the number of records in a Recordset object.</summary>
        int RecordCount {
            // ADO reports -1 here when the provider cannot count the records for the cursor in
            // use, for example a forward-only cursor. The value is a record total only when it is
            // zero or more, so it is not a safe loop bound without that check.
            [System.Runtime.InteropServices.DispIdAttribute(1010)]
            get;
        }

        /// <summary>Closes an open object and any dependent objects.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1014)]
        void Close();

        /// <summary>Moves to the next record in a Recordset.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1018)]
        void MoveNext();

        /// <summary>Opens a cursor.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1022)]
        void Open([System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Source, [System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ActiveConnection, [System.Runtime.InteropServices.InAttribute()] CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, [System.Runtime.InteropServices.InAttribute()] LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, [System.Runtime.InteropServices.InAttribute()] int Options = -1);

        /// <summary>Clears the current Recordset object and returns the next Recordset by advancing through a series of commands.</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1052)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Recordset NextRecordset([System.Runtime.InteropServices.OptionalAttribute(), System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object RecordsAffected);
    }
}
