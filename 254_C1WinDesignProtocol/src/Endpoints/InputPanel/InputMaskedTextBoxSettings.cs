/*
 * Carries a mask, its text and a prompt character across the data pipe as three named values. The
 * read and write methods must keep identical keys, and PromptChar is read with the char reader to
 * pair with the char overload of Write.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class InputMaskedTextBoxSettings : IDataPipeObject
    {
        public string Mask { get; set; }
        public string Text { get; set; }
        public char PromptChar { get; set; }

        public void ReadProperties(IDataPipeReader reader)
        {
            Mask = reader.ReadString("Mask");
            Text = reader.ReadString("Text");
            PromptChar = reader.ReadChar("PromptChar");
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Mask", Mask);
            writer.Write("Text", Text);
            writer.Write("PromptChar", PromptChar);
        }
    }
}
