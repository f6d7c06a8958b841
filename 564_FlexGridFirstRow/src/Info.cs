/*
 * A row item whose Text1 setter raises PropertyChanged only when the value changes.
 */
namespace FlexGridFirstRow
{
    public class Info: NotifyBase, InfoInterface
    {
        public string Text1
        {
            get { return _Text1; }
            set { SetField(ref _Text1, value); }
        }
        private string _Text1;

        public Info()
        {
        }
    }
}
