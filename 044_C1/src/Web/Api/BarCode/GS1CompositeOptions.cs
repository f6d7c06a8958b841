/*
 * Holds the composite-component settings for a request; Type defaults to None and Value to an
 * empty string, not null.
 */
using System;

namespace C1.Web.Api.BarCode
{
    public class GS1CompositeOptions
    {
        private const GS1CompositeType c_DefType = GS1CompositeType.None;

        public GS1CompositeOptions()
        {
            Type = c_DefType;
            Value = string.Empty;
        }

        public GS1CompositeType Type
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }
    }
}
