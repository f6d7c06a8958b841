// Written from its callers in 245 (ElementProviderBase implements it; ListAutomationProvider refreshes each item
// provider through it): an element provider that reads its element's state again on request. No part of this
// assembly holds it (322_C1's interface of the same name is internal to the docking library).
internal interface IRefreshable
{
    void Refresh();
}
