/*
 * Converts chart interaction behaviors between the Forms types and the iOS chart types, in both
 * directions, and copies a later ZoomMode change from a Forms behavior onto its native
 * counterpart. ToNative and FromNative recognise only zoom and translate behaviors, and any other
 * type gives null. ZoomMode is copied through four separate equality checks rather than a cast, so
 * a mode outside X, Y, XY and None leaves the target's mode at whatever its constructor set.
 */
using C1.Xamarin.Forms.Chart.Interaction;

namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
  internal static class XBehavior
  {
    /// <summary>
    /// A null Forms behavior gives null; NChart is not read here.
    /// </summary>
    public static C1.UWP.Chart.Interaction.IBehavior ToNative(this Xamarin.Forms.Chart.Interaction.IBehavior XBehavior, C1.iOS.Chart.ChartBase NChart)
    {
      if (XBehavior == null)
      {
        return null;
      }
      // Each ZoomMode check is independent and at most one can match, so the order of the four
      // checks does not matter.
      if (XBehavior is ZoomBehavior)
      {
        C1.iOS.Chart.Interaction.ZoomBehavior ZBehavior = new C1.iOS.Chart.Interaction.ZoomBehavior();
        if (((ZoomBehavior)(XBehavior)).ZoomMode == Forms.Chart.Interaction.GestureMode.X)
          ZBehavior.ZoomMode = C1.UWP.Chart.Interaction.GestureMode.X;
        if (((ZoomBehavior)(XBehavior)).ZoomMode == Forms.Chart.Interaction.GestureMode.Y)
          ZBehavior.ZoomMode = C1.UWP.Chart.Interaction.GestureMode.Y;
        if (((ZoomBehavior)(XBehavior)).ZoomMode == Forms.Chart.Interaction.GestureMode.XY)
          ZBehavior.ZoomMode = C1.UWP.Chart.Interaction.GestureMode.XY;
        if (((ZoomBehavior)(XBehavior)).ZoomMode == Forms.Chart.Interaction.GestureMode.None)
          ZBehavior.ZoomMode = C1.UWP.Chart.Interaction.GestureMode.None;
        return ZBehavior;
      }
      // Translate carries no settings to copy, so a fresh native instance is enough.
      if (XBehavior is TranslateBehavior)
      {
        return new C1.iOS.Chart.Interaction.TranslateBehavior();
      }
      // Any other Forms behavior type has no native counterpart and gives null.
      return null;
    }

    /// <summary>
    /// Mirror of ToNative; XChart is not read.
    /// </summary>
    public static Xamarin.Forms.Chart.Interaction.IBehavior FromNative(this C1.UWP.Chart.Interaction.IBehavior NBehavior, FlexChart XChart)
    {
      if (NBehavior == null)
      {
        return null;
      }
      // Stays null when the native behavior is neither zoom nor translate.
      Xamarin.Forms.Chart.Interaction.IBehavior XBehavior = null;
      if (NBehavior is C1.iOS.Chart.Interaction.ZoomBehavior)
      {
        XBehavior = new ZoomBehavior();

        if (((C1.iOS.Chart.Interaction.ZoomBehavior)(NBehavior)).ZoomMode == C1.UWP.Chart.Interaction.GestureMode.X)
          ((ZoomBehavior)(XBehavior)).ZoomMode = Forms.Chart.Interaction.GestureMode.X;
        if (((C1.iOS.Chart.Interaction.ZoomBehavior)(NBehavior)).ZoomMode == C1.UWP.Chart.Interaction.GestureMode.Y)
          ((ZoomBehavior)(XBehavior)).ZoomMode = Forms.Chart.Interaction.GestureMode.Y;
        if (((C1.iOS.Chart.Interaction.ZoomBehavior)(NBehavior)).ZoomMode == C1.UWP.Chart.Interaction.GestureMode.XY)
          ((ZoomBehavior)(XBehavior)).ZoomMode = Forms.Chart.Interaction.GestureMode.XY;
        if (((C1.iOS.Chart.Interaction.ZoomBehavior)(NBehavior)).ZoomMode == C1.UWP.Chart.Interaction.GestureMode.None)
          ((ZoomBehavior)(XBehavior)).ZoomMode = Forms.Chart.Interaction.GestureMode.None;
      }
      if (NBehavior is C1.iOS.Chart.Interaction.TranslateBehavior)
      {
        XBehavior = new TranslateBehavior();
      }
      return XBehavior;
    }

    /// <summary>
    /// A null propertyName is treated as a change to every property, so ZoomMode is copied again.
    /// When NBehavior is a native zoom behavior, XBehavior must be a Forms ZoomBehavior: any other
    /// type makes the cast throw, and a null one fails when ZoomMode is read. Other property names
    /// are ignored.
    /// </summary>
    public static void BehaviorPropertyChanged(this C1.UWP.Chart.Interaction.IBehavior NBehavior, Xamarin.Forms.Chart.Interaction.IBehavior XBehavior, string propertyName, C1.iOS.Chart.ChartBase NChart)
    {
      if (propertyName == null || propertyName == "ZoomMode")
      {
        if (NBehavior is C1.iOS.Chart.Interaction.ZoomBehavior)
        {

          if (((ZoomBehavior)(XBehavior)).ZoomMode == Forms.Chart.Interaction.GestureMode.X)
            ((C1.iOS.Chart.Interaction.ZoomBehavior)(NBehavior)).ZoomMode = C1.UWP.Chart.Interaction.GestureMode.X;
          if (((ZoomBehavior)(XBehavior)).ZoomMode == Forms.Chart.Interaction.GestureMode.Y)
            ((C1.iOS.Chart.Interaction.ZoomBehavior)(NBehavior)).ZoomMode = C1.UWP.Chart.Interaction.GestureMode.Y;
          if (((ZoomBehavior)(XBehavior)).ZoomMode == Forms.Chart.Interaction.GestureMode.XY)
            ((C1.iOS.Chart.Interaction.ZoomBehavior)(NBehavior)).ZoomMode = C1.UWP.Chart.Interaction.GestureMode.XY;
          if (((ZoomBehavior)(XBehavior)).ZoomMode == Forms.Chart.Interaction.GestureMode.None)
            ((C1.iOS.Chart.Interaction.ZoomBehavior)(NBehavior)).ZoomMode = C1.UWP.Chart.Interaction.GestureMode.None;
        }
      }
    }

  }
}
