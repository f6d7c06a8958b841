// Written from its callers (the generated proxy beside it: the service contract ReportingService2005Soap and its client
// ReportingService2005SoapClient; and ServerConnection), as the proxy's generated types stand in no part: the channel
// that ServerConnection opens, the catalog item that ListChildren returns (the service's CatalogItem, with the fields a
// listing reads), and the message contracts and data types the contract names, each with the members the client sets.
// Types no caller reads are declared without members. The namespace is the report server's SOAP namespace.
#pragma warning disable 1591
using System.ServiceModel;
using System.Xml.Serialization;

namespace C1.Xaml.ImportServices.ReportingServiceXaml
{
    static class ServiceNamespace
    {
        internal const string Ns = ReportExecutionXaml.ExecutionHeader.Namespace;
    }

    public interface ReportingService2005SoapChannel : ReportingService2005Soap, IClientChannel
    {
    }

    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class CatalogItem
    {
        public string ID;
        public string Name;
        public string Path;
        public ItemTypeEnum Type;
        public string Description;
    }

    [XmlType(Namespace = ServiceNamespace.Ns)]
    public enum BooleanOperatorEnum { And, Or }
    [MessageContract(WrapperName = "CreateModel", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class CreateModelRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Model;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public string Parent;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 2)] public byte[] Definition;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 3)] public Property[] Properties;
    }
    [MessageContract(WrapperName = "CreateModelResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class CreateModelResponse { }
    [MessageContract(WrapperName = "CreateReportHistorySnapshot", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class CreateReportHistorySnapshotRequest { }
    [MessageContract(WrapperName = "CreateReportHistorySnapshotResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class CreateReportHistorySnapshotResponse { }
    [MessageContract(WrapperName = "CreateReport", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class CreateReportRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Report;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public string Parent;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 2)] public bool Overwrite;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 3)] public byte[] Definition;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 4)] public Property[] Properties;
    }
    [MessageContract(WrapperName = "CreateReportResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class CreateReportResponse { }
    [MessageContract(WrapperName = "CreateResource", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class CreateResourceRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Resource;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public string Parent;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 2)] public bool Overwrite;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 3)] public byte[] Contents;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 4)] public string MimeType;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 5)] public Property[] Properties;
    }
    [MessageContract(WrapperName = "CreateResourceResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class CreateResourceResponse { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class DataRetrievalPlan { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class DataSource { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class DataSourceCredentials { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class DataSourceDefinition { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class DataSourceDefinitionOrReference { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class DataSourcePrompt { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Event { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public enum ExecutionSettingEnum { Live, Snapshot }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ExpirationDefinition { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Extension { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ExtensionParameter { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ExtensionSettings { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public enum ExtensionTypeEnum { Delivery, Render, Data, All }
    [MessageContract(WrapperName = "GetCacheOptions", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetCacheOptionsRequest { }
    [MessageContract(WrapperName = "GetCacheOptionsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetCacheOptionsResponse { }
    [MessageContract(WrapperName = "GetDataDrivenSubscriptionProperties", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetDataDrivenSubscriptionPropertiesRequest { }
    [MessageContract(WrapperName = "GetDataDrivenSubscriptionPropertiesResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetDataDrivenSubscriptionPropertiesResponse { }
    [MessageContract(WrapperName = "GetExecutionOptions", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetExecutionOptionsRequest { }
    [MessageContract(WrapperName = "GetExecutionOptionsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetExecutionOptionsResponse { }
    [MessageContract(WrapperName = "GetModelDefinition", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetModelDefinitionRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Model;
    }
    [MessageContract(WrapperName = "GetModelDefinitionResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetModelDefinitionResponse { }
    [MessageContract(WrapperName = "GetModelItemPolicies", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetModelItemPoliciesRequest { }
    [MessageContract(WrapperName = "GetModelItemPoliciesResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetModelItemPoliciesResponse { }
    [MessageContract(WrapperName = "GetPermissions", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetPermissionsRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Item;
    }
    [MessageContract(WrapperName = "GetPermissionsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetPermissionsResponse { }
    [MessageContract(WrapperName = "GetPolicies", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetPoliciesRequest { }
    [MessageContract(WrapperName = "GetPoliciesResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetPoliciesResponse { }
    [MessageContract(WrapperName = "GetRenderResource", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetRenderResourceRequest { }
    [MessageContract(WrapperName = "GetRenderResourceResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetRenderResourceResponse { }
    [MessageContract(WrapperName = "GetReportDefinition", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetReportDefinitionRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Report;
    }
    [MessageContract(WrapperName = "GetReportDefinitionResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetReportDefinitionResponse { }
    [MessageContract(WrapperName = "GetReportHistoryLimit", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetReportHistoryLimitRequest { }
    [MessageContract(WrapperName = "GetReportHistoryLimitResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetReportHistoryLimitResponse { }
    [MessageContract(WrapperName = "GetReportHistoryOptions", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetReportHistoryOptionsRequest { }
    [MessageContract(WrapperName = "GetReportHistoryOptionsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetReportHistoryOptionsResponse { }
    [MessageContract(WrapperName = "GetResourceContents", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetResourceContentsRequest { }
    [MessageContract(WrapperName = "GetResourceContentsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetResourceContentsResponse { }
    [MessageContract(WrapperName = "GetRoleProperties", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetRolePropertiesRequest { }
    [MessageContract(WrapperName = "GetRolePropertiesResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetRolePropertiesResponse { }
    [MessageContract(WrapperName = "GetSubscriptionProperties", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetSubscriptionPropertiesRequest { }
    [MessageContract(WrapperName = "GetSubscriptionPropertiesResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetSubscriptionPropertiesResponse { }
    [MessageContract(WrapperName = "GetSystemPermissions", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetSystemPermissionsRequest { }
    [MessageContract(WrapperName = "GetSystemPermissionsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetSystemPermissionsResponse { }
    [MessageContract(WrapperName = "GetUserModel", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetUserModelRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Model;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public string Perspective;
    }
    [MessageContract(WrapperName = "GetUserModelResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class GetUserModelResponse { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public enum ItemTypeEnum { Unknown, Folder, Report, Resource, LinkedReport, DataSource, Model }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Job { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ModelCatalogItem { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ModelDrillthroughReport { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ModelItem { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ParameterValue : ParameterValueOrFieldReference { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ParameterValueOrFieldReference { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Policy { }
    [MessageContract(WrapperName = "PrepareQuery", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class PrepareQueryRequest { }
    [MessageContract(WrapperName = "PrepareQueryResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class PrepareQueryResponse { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Property { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class RecurrencePattern { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ReportHistorySnapshot { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ReportParameter { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Role { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Schedule { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ScheduleDefinition { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class ScheduleDefinitionOrReference { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class SearchCondition { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public enum SecurityScopeEnum { System, Catalog, Model, All }
    [MessageContract(WrapperName = "SetCacheOptions", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetCacheOptionsRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Report;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public bool CacheReport;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 2)] public ExpirationDefinition Item;
    }
    [MessageContract(WrapperName = "SetCacheOptionsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetCacheOptionsResponse { }
    [MessageContract(WrapperName = "SetExecutionOptions", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetExecutionOptionsRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Report;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public ExecutionSettingEnum ExecutionSetting;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 2)] public ScheduleDefinitionOrReference Item;
    }
    [MessageContract(WrapperName = "SetExecutionOptionsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetExecutionOptionsResponse { }
    [MessageContract(WrapperName = "SetModelDefinition", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetModelDefinitionRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Model;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public byte[] Definition;
    }
    [MessageContract(WrapperName = "SetModelDefinitionResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetModelDefinitionResponse { }
    [MessageContract(WrapperName = "SetReportDefinition", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetReportDefinitionRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Report;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public byte[] Definition;
    }
    [MessageContract(WrapperName = "SetReportDefinitionResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetReportDefinitionResponse { }
    [MessageContract(WrapperName = "SetReportHistoryOptions", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetReportHistoryOptionsRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Report;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public bool EnableManualSnapshotCreation;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 2)] public bool KeepExecutionSnapshots;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 3)] public ScheduleDefinitionOrReference Item;
    }
    [MessageContract(WrapperName = "SetReportHistoryOptionsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetReportHistoryOptionsResponse { }
    [MessageContract(WrapperName = "SetResourceContents", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetResourceContentsRequest
    {
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 0)] public string Resource;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 1)] public byte[] Contents;
        [MessageBodyMember(Namespace = ServiceNamespace.Ns, Order = 2)] public string MimeType;
    }
    [MessageContract(WrapperName = "SetResourceContentsResponse", WrapperNamespace = ServiceNamespace.Ns, IsWrapped = true)]
    public partial class SetResourceContentsResponse { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Subscription { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Task { }
    [XmlType(Namespace = ServiceNamespace.Ns)]
    public partial class Warning { }
}
