#if WINFORMS
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document.Serialization;
#endif
using System.Data;
#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents a data source of report.
    /// </summary>
    public partial class DataSource
    {
        const string c_propDataProvider = "DataProvider";
        const string c_propConnectionString = "ConnectionString";
        const string c_propRecordSource = "RecordSource";
        const string c_propRecordSourceType = "RecordSourceType";
        const string c_propFilter = "Filter";
        const string c_propFilterSyntax = "FilterSyntax";
        const string c_propMaxRecords = "MaxRecords";
        const string c_propCommandTimeOut = "CommandTimeout";
        const string c_propIsolationLevel = "IsolationLevel";
        const string c_propSorting = "Sorting";
        const string c_propSortDefinitions = "SortDefinitions";
        const string c_propCalculatedFields = "CalculatedFields";
        const string c_propEncloseParameterValues = "EncloseParameterValues";
        const string c_propParameterPassingMode = "ParameterPassingMode";
        const string c_propFactoryName = "FactoryName";
        private class PropsTable : ReportObject.PropsTable<DataSource>
        {
            public PropsTable()
            {
                // Each enum and number property is written only when it differs from its default,
                // so a reader falls back to the field's initial value.
                RegisterProp(c_propDataProvider, (w, o) => w.WriteEnum<DataProvider>(c_propDataProvider, o._dataProvider, c_DefDataProvider),
                            (r, o) => o._dataProvider = r.ReadEnum<DataProvider>());
                // Empty strings are not written, so an empty value loads back as the field's
                // initial null.
                RegisterProp(c_propConnectionString, (w, o) => w.WriteIfNotNullOrEmpty(c_propConnectionString, o._connectionString),
                            (r, o) => o._connectionString = r.ReadString());
                RegisterProp(c_propFactoryName, (w, o) => w.WriteIfNotNullOrEmpty(c_propFactoryName, o._factoryName),
                            (r, o) => o._factoryName = r.ReadString());
                RegisterProp(c_propRecordSource, (w, o) => w.WriteIfNotNullOrEmpty(c_propRecordSource, o._recordSource),
                            (r, o) => o._recordSource = r.ReadString());
                RegisterProp(c_propRecordSourceType, (w, o) => w.WriteEnum<RecordSourceType>(c_propRecordSourceType, o._recordSourceType, c_DefRecordSourceType),
                            (r, o) => o._recordSourceType = r.ReadEnum<RecordSourceType>());
                RegisterProp(c_propFilter, (w, o) => w.WriteIfNotNullOrEmpty(c_propFilter, o._filter),
                            (r, o) => o._filter = r.ReadString());
                RegisterProp(c_propFilterSyntax, (w, o) => w.WriteEnum<FilterExpressionSyntax>(c_propFilterSyntax, o._filterSyntax, c_DefFilterSyntax),
                            (r, o) => o._filterSyntax = r.ReadEnum<FilterExpressionSyntax>());
                RegisterProp(c_propMaxRecords, (w, o) => w.WriteInt(c_propMaxRecords, o._maxRecords, DataSource.c_DefMaxRecords),
                            (r, o) => o._maxRecords = r.ReadInt());                
                RegisterProp(c_propCommandTimeOut, (w, o) => w.WriteInt(c_propCommandTimeOut, o._commandTimeOut, DataSource.c_DefCommandTimeout),
                            (r, o) => o._commandTimeOut = r.ReadInt());
				RegisterProp(c_propIsolationLevel, (w, o) => w.WriteEnum<IsolationLevel>(c_propIsolationLevel, o._isolationLevel, DataSource.c_DefIsolationLevel),
                            (r, o) => o._isolationLevel = r.ReadEnum<IsolationLevel>());
                // An empty sort collection is not written at all; on load the collection keeps
                // whatever items it already has.
                RegisterProp(c_propSortDefinitions, (w, o) => { if (o._sortDefinitions.Count > 0) w.WriteCollection(c_propSortDefinitions, o._sortDefinitions, false/*c_DefAssignName*/, false/*c_DefNullValue*/, false/*c_DefEmptyCollection*/, true/*c_DefAssignProps*/); },
                            (r, o) => r.ReadCollection(o._sortDefinitions, null));
                RegisterProp(c_propCalculatedFields, (w, o) => { if (o._calculatedFields.Count > 0) w.WriteCollection(c_propCalculatedFields, o._calculatedFields, false/*c_DefAssignName*/, false/*c_DefNullValue*/, false/*c_DefEmptyCollection*/, true/*c_DefAssignProps*/); },
                            (r, o) => r.ReadCollection(o._calculatedFields, null));
                RegisterProp(c_propEncloseParameterValues, (w, o) => w.WriteBool(c_propEncloseParameterValues, o._encloseParameterValues, DataSource.c_DefEncloseParameterValues),
                            (r, o) => o._encloseParameterValues = r.ReadBool());
                // The default here must match c_DefParameterPassingMode, otherwise a value could
                // be left out on save and then load differently.
                RegisterProp(c_propParameterPassingMode, (w, o) => w.WriteEnum<ParameterPassingMode>(c_propParameterPassingMode, o._parameterPassingMode, ParameterPassingMode.Default),
                            (r, o) => o._parameterPassingMode = r.ReadEnum<ParameterPassingMode>());

                /* the "Sorting" property is only read, so that older templates
                   can still be loaded into the sort definitions */
                RegisterProp(c_propSorting, (w, o) => { /* don't write this property */ },
                             (r, o) => r.ReadCollection(o._sortDefinitions, null));
            }
        }
    }
}
