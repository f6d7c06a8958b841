/*
 * Describes one sizer band as an object that can cross the design-tools data pipe, carrying its
 * pixel size and whether it is fixed or a splitter.
 */
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    public class Band : IDataPipeObject
    {
        public bool IsFixedSize { get; set; }

        public bool IsSplitter { get; set; }

        public int Size { get; set; }

        [Browsable(false)]
        public string Name { get; set; }

        public void ReadProperties(IDataPipeReader reader)
        {
            IsFixedSize = reader.ReadBoolean(nameof(IsFixedSize));
            IsSplitter = reader.ReadBoolean(nameof(IsSplitter));
            Size = reader.ReadInt32(nameof(Size));
        }

        /// <summary>
        /// Writes the same three fields, in the same order and under the same names, that
        /// ReadProperties reads; Name is not sent, so a band read from the pipe has a null Name,
        /// and ToString returns null until Name is set.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(IsFixedSize), IsFixedSize);
            writer.Write(nameof(IsSplitter), IsSplitter);
            writer.Write(nameof(Size), Size);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
