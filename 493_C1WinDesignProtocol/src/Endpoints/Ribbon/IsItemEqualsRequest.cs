/*
 * Carries the two objects to compare, written and read as "Instance" and then "Instance2" through
 * the untyped object calls. The value constructor rejects null in either slot, while the
 * parameterless and reader constructors do not.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class IsItemEqualsRequest : Request
    {
        public object Instance { get; private set; }

        public object Instance2 { get; private set; }

        public IsItemEqualsRequest()
        {
        }

        public IsItemEqualsRequest(object instance, object instance2)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            Instance2 = instance2 ?? throw new ArgumentNullException(nameof(instance2));
        }

        public IsItemEqualsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads in the same order and under the same keys that WriteProperties writes, so keep
            // both methods in step when adding a field.
            Instance = reader.ReadObject(nameof(Instance));
            Instance2 = reader.ReadObject(nameof(Instance2));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            writer.WriteObject(nameof(Instance2), Instance2);
        }
    }
}
