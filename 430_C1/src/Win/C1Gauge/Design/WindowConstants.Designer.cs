namespace C1.Win.C1Gauge.Design
{
  internal static class WindowConstants
  {
    internal const int GwHwndFirst = 0;
    internal const int GwHwndNext = 2;
    internal const int GwOwner = 4;
    internal const int GwlStyle = -16;
    internal const int GwlExStyle = -20;
    internal const int WsPopup = -2147483648;
    internal const int WsClipChildren = 33554432;
    internal const int WsExTopmost = 8;
    internal const int NoFlags = 0;
  }
}
