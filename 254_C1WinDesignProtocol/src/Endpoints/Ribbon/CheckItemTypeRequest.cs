/*
 * Carries one TypeIdentity across the pipe under the key "ItemType", which comes from nameof, so
 * renaming the property changes the key on both the read and the write side.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Types;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class CheckItemTypeRequest : Request
    {
        public TypeIdentity ItemType { get; private set; }

        /// <summary>
        /// Leaves ItemType null, because the null check exists only in the typed constructor.
        /// </summary>
        public CheckItemTypeRequest() {}

        public CheckItemTypeRequest(TypeIdentity itemType) 
        { 
            ItemType = itemType ?? throw new ArgumentNullException(nameof(itemType));
        }

        public CheckItemTypeRequest(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            ItemType = reader.ReadTypeIdentity(nameof(ItemType));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(ItemType), ItemType);
        }
    }
}
