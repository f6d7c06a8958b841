// Written for 008_C1: the identity retrieval modes of the connection extenders are 028_App's public enum
// (C1.Data.SchemaObjects, assembly C1.Data.Designer.2), which the files name without its namespace.
global using IdentityColumnRetrieveModeEnum = C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum;
