namespace C1.WPF.OrgChart.Design
{
    /// <summary>
    /// Holds no members and no logic; the shown code registers no designer attributes here.
    /// </summary>
    public class ProvideAttributeTable
    { /// <summary>
      /// Initializes a new instance of the <see cref="ProvideAttributeTable"/> class.
      /// </summary>
        public ProvideAttributeTable()
        {
        }
    }
}
