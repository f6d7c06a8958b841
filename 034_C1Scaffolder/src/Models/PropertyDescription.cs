/*
 * Names a model property together with its type name.
 */
namespace C1.Scaffolder.Models
{
    public class PropertyDescription
    {
        public string Name { get; set; }
        public string TypeName { get; set; }
    }
}
