namespace C1.Win.Chart.Design
{
    // Written from its caller (SeriesCollectionEditor, which takes the designers' context before it names a new
    // series): the one design context of the chart designers.
    internal class Context
    {
        private static readonly Context _instance = new Context();

        internal static Context Instance
        {
            get { return _instance; }
        }
    }
}
