#if CLR40
namespace C1.WPF.InputPanel.Design
{
    public class ProvideAttributeTable
    {
        public ProvideAttributeTable()
        {
        }
    }
}
#endif
