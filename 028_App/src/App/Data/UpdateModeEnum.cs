/*
 * Declares the two update modes, Client (0) and Server (1).
 */
namespace C1.Data
{
    public enum UpdateModeEnum
    {
        Client = 0,
        Server = 1,
    }
}
