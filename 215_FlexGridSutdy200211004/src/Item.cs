/*
 * Holds one grid row with an id, an order and a title. Each setter goes through SetField, so a
 * change event fires only when the new value differs.
 */
namespace FlexGridSutdy200211004
{
    public class Item : NotifyBase
    {
        private int _id;
        private int _order;
        private string _title;
        public int Id
        {
            get { return _id; }
            set { SetField(ref _id, value); }
        }
        public int Order
        {
            get { return _order; }
            set { SetField(ref _order, value); }
        }
        public string Title
        {
            get { return _title; }
            set { SetField(ref _title, value); }
        }
    }
}
