/*
 * Flags for service commands; ServiceCommand and CheckMenu use separate bits.
 */
namespace C1.Win.CalviNix
{
    internal enum ServiceFlagEnum
    {
        None = 0,
        ServiceCommand = 0x01,
        CheckMenu = 0x02
    }
}
