namespace C1.Web.Mvc
{
    /// <exclude/>
    public class PropertyDescription
    {
        /// <exclude/>
        public string Name { get; set; }

        /// <exclude/>
        public string TypeName { get; set; }

    }
}
