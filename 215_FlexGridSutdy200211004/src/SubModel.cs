/*
 * Exposes a get-only MainModel property named Main and nothing else.
 */
namespace FlexGridSutdy200211004
{
    public class SubModel
    {
        public MainModel Main { get; }
    }
}
