/*
 * Empty class whose full name and assembly tell SR where its resources are.
 */
namespace C1.Win.TouchToolKit.Resources
{
    class Resource
    {
    }
}
