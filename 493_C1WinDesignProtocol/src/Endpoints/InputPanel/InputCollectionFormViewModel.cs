/*
 * Holds seventeen string properties and moves them across the data pipe as one object. Each string
 * is stored under a key equal to its property name. All setters are public, so a sender fills the
 * strings before writing and a receiver reads them back after ReadProperties. Nothing is validated
 * or defaulted, so an unset property stays null on the sending side.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class InputCollectionFormViewModel : IDataPipeObject
    {
        public string OK { get; set; }

        public string SelectItem { get; set; }

        public string Add { get; set; }

        public string MoveUp { get; set; }

        public string MoveDown { get; set; }

        public string Remove { get; set; }

        public string Cancel { get; set; }

        public string Properties { get; set; }

        public string InsertBefore { get; set; }

        public string InsertAfter { get; set; }

        public string Members { get; set; }

        public string NothingSelected { get; set; }

        public string NoneLabel { get; set; }

        public string XSelected { get; set; }

        public string XSelectedIncluding { get; set; }

        public string MultipleItemsLabel { get; set; }

        public string XProperties { get; set; }

        #region IDataPipeObject Members

        /// <summary>
        /// Reads the keys in exactly the order WriteProperties writes them. That order puts Cancel
        /// second, right after OK, unlike the declaration order of the properties. When adding or
        /// removing a string, change both methods together so the two lists stay in step.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            OK = reader.ReadString("OK");
            Cancel = reader.ReadString("Cancel");
            SelectItem = reader.ReadString("SelectItem");
            Add = reader.ReadString("Add");
            MoveUp = reader.ReadString("MoveUp");
            MoveDown = reader.ReadString("MoveDown");
            Remove = reader.ReadString("Remove");
            Properties = reader.ReadString("Properties");
            InsertBefore = reader.ReadString("InsertBefore");
            InsertAfter = reader.ReadString("InsertAfter");
            Members = reader.ReadString("Members");
            NothingSelected = reader.ReadString("NothingSelected");
            NoneLabel = reader.ReadString("NoneLabel");
            XSelected = reader.ReadString("XSelected");
            XSelectedIncluding = reader.ReadString("XSelectedIncluding");
            MultipleItemsLabel = reader.ReadString("MultipleItemsLabel");
            XProperties = reader.ReadString("XProperties");
        }

        /// <summary>
        /// Writes all seventeen strings unconditionally; none is skipped the way WriteIfNotDefault
        /// skips DialogResult.None in the request classes.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("OK", OK);
            writer.Write("Cancel", Cancel);
            writer.Write("SelectItem", SelectItem);
            writer.Write("Add", Add);
            writer.Write("MoveUp", MoveUp);
            writer.Write("MoveDown", MoveDown);
            writer.Write("Remove", Remove);
            writer.Write("Properties", Properties);
            writer.Write("InsertBefore", InsertBefore);
            writer.Write("InsertAfter", InsertAfter);
            writer.Write("Members", Members);
            writer.Write("NothingSelected", NothingSelected);
            writer.Write("NoneLabel", NoneLabel);
            writer.Write("XSelected", XSelected);
            writer.Write("XSelectedIncluding", XSelectedIncluding);
            writer.Write("MultipleItemsLabel", MultipleItemsLabel);
            writer.Write("XProperties", XProperties);
        }
        #endregion
    }
}
