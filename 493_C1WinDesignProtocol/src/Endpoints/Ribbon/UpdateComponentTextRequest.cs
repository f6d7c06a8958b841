/*
 * Carries a text value, a property name, a cancel flag and an object instance. Cancel is written
 * only when true and read as false when absent, so false round-trips by omission. Text,
 * PropertyName and Instance are written every time under fixed keys.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;

    public class UpdateComponentTextRequest : Request
    {
        public UpdateComponentTextRequest()
        {
        }

        /// <summary>
        /// text, propertyName and instance must be non-null, checked in that order; empty strings
        /// pass.
        /// </summary>
        public UpdateComponentTextRequest(string text, string propertyName, bool cancel, object instance)
        {
            Text = text ?? throw new ArgumentNullException(nameof(text));
            PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            Cancel = cancel;
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public UpdateComponentTextRequest(IDataPipeReader reader) : base(reader)
        {
        }

        public string Text { get; private set; }

        public string PropertyName { get; private set; }

        public bool Cancel { get; private set; }

        public object Instance { get; private set; }

        /// <summary>
        /// Keys mirror WriteProperties; a missing Cancel key reads as false.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Text = reader.ReadString("Text");
            PropertyName = reader.ReadString("PropertyName");
            Cancel = reader.ReadBooleanOrFalse("Cancel");
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Text", Text);
            writer.Write("PropertyName", PropertyName);
            // Writes nothing for false, relying on ReadBooleanOrFalse to restore it.
            writer.WriteIfNotFalse("Cancel", Cancel);
            writer.WriteObject("Instance", Instance);
        }
    }
}
