/*
 * The value categories that TypeEx.ConvertToDataType assigns to .NET types.
 */
using System;
using C1.Web.Api.DataEngine.Localization;

namespace C1.Web.Api.DataEngine
{
    internal enum DataType
    {
        Object,
        String,
        Number,
        Boolean,
        Date,
        Array
    }
}
