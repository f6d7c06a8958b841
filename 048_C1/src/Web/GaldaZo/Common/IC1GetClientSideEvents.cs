/*
 * Contract for giving a client-side control name and its events, returned as an untyped object.
 */
namespace C1.Web.GaldaZo.Common
{
    internal interface IC1GetClientSideEvents
    {
        string GetClientSideControlName();
        object GetClientSideEvents();
    }
}
