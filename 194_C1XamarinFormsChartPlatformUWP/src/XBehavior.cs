/*
 * Converts chart interaction behaviors between the Xamarin.Forms chart model and the UWP chart
 * control in both directions, then keeps a native zoom behavior in step with later changes on its
 * Forms counterpart. ToNative and FromNative recognise only zoom and translate behaviors and
 * return null for anything else. Zoom mode is carried across by matching each of the four modes X,
 * Y, XY and None by name. BehaviorPropertyChanged is the update path once a native behavior
 * exists.
 */
using C1.UWP.Chart;
using C1.UWP.Chart.Interaction;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    internal static class XBehavior
    {
        /// <summary>
        /// Returns null both for a null behavior and for a behavior that is neither zoom nor
        /// translate.
        /// </summary>
        public static C1.UWP.Chart.Interaction.IBehavior ToNative(this C1.Xamarin.Forms.Chart.Interaction.IBehavior XBehavior, C1.UWP.Chart.ChartBase NChart)
        {
            if (XBehavior == null)
            {
                return null;
            }

            if (XBehavior is C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)
            {
                C1.UWP.Chart.Interaction.ZoomBehavior behavior = new C1.UWP.Chart.Interaction.ZoomBehavior();
                // The four independent comparisons map each Forms mode to the native mode of the
                // same name. For example, a Forms ZoomMode of XY passes only the third test and
                // sets the native mode to XY. If the Forms mode matches none of the four, the new
                // native behavior keeps its default mode.
                if(((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)XBehavior).ZoomMode == C1.Xamarin.Forms.Chart.Interaction.GestureMode.X)
                {
                    behavior.ZoomMode = C1.UWP.Chart.Interaction.GestureMode.X;
                }
                if (((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)XBehavior).ZoomMode == C1.Xamarin.Forms.Chart.Interaction.GestureMode.Y)
                {
                    behavior.ZoomMode = C1.UWP.Chart.Interaction.GestureMode.Y;
                }
                if (((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)XBehavior).ZoomMode == C1.Xamarin.Forms.Chart.Interaction.GestureMode.XY)
                {
                    behavior.ZoomMode = C1.UWP.Chart.Interaction.GestureMode.XY;
                }
                if (((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)XBehavior).ZoomMode == C1.Xamarin.Forms.Chart.Interaction.GestureMode.None)
                {
                    behavior.ZoomMode = C1.UWP.Chart.Interaction.GestureMode.None;
                }
                return behavior;
                
            }

            // A translate behavior has no settings to carry over, so a fresh native instance is
            // enough.
            if (XBehavior is C1.Xamarin.Forms.Chart.Interaction.TranslateBehavior)
            {
                return new C1.UWP.Chart.Interaction.TranslateBehavior();
            }
            return null;
        }

        /// <summary>
        /// The reverse of ToNative: builds a Forms behavior from a native one, using the same
        /// mode-by-mode mapping.
        /// </summary>
        public static C1.Xamarin.Forms.Chart.Interaction.IBehavior FromNative(this C1.UWP.Chart.Interaction.IBehavior NBehavior, FlexChart XChart)
        {
            if (NBehavior == null)
            {
                return null;
            }
            // Stays null when the native behavior is neither zoom nor translate, so callers
            // receive null for unknown types.
            C1.Xamarin.Forms.Chart.Interaction.IBehavior behavior= null;
            if (NBehavior is C1.UWP.Chart.Interaction.ZoomBehavior)
            {
                behavior = new C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior();
                if (((C1.UWP.Chart.Interaction.ZoomBehavior)NBehavior).ZoomMode == C1.UWP.Chart.Interaction.GestureMode.X)
                {
                    ((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)behavior).ZoomMode = C1.Xamarin.Forms.Chart.Interaction.GestureMode.X;
                }
                if (((C1.UWP.Chart.Interaction.ZoomBehavior)NBehavior).ZoomMode == C1.UWP.Chart.Interaction.GestureMode.Y)
                {
                    ((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)behavior).ZoomMode = C1.Xamarin.Forms.Chart.Interaction.GestureMode.Y;
                }
                if (((C1.UWP.Chart.Interaction.ZoomBehavior)NBehavior).ZoomMode == C1.UWP.Chart.Interaction.GestureMode.XY)
                {
                    ((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)behavior).ZoomMode = C1.Xamarin.Forms.Chart.Interaction.GestureMode.XY;
                }
                if (((C1.UWP.Chart.Interaction.ZoomBehavior)NBehavior).ZoomMode == C1.UWP.Chart.Interaction.GestureMode.None)
                {
                    ((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)behavior).ZoomMode = C1.Xamarin.Forms.Chart.Interaction.GestureMode.None;
                }
            }
            if (NBehavior is C1.UWP.Chart.Interaction.TranslateBehavior)
            {
                behavior = new C1.Xamarin.Forms.Chart.Interaction.TranslateBehavior();
            }

            return behavior;
            
        }

        /// <summary>
        /// A null propertyName means refresh everything, and any other name except "ZoomMode" is
        /// ignored.
        /// </summary>
        public static void BehaviorPropertyChanged(this C1.UWP.Chart.Interaction.IBehavior NBehavior, C1.Xamarin.Forms.Chart.Interaction.IBehavior XBehavior, string propertyName, C1.UWP.Chart.ChartBase NChart)
        {
            if (propertyName == null || propertyName == "ZoomMode")
            {
                if(NBehavior is C1.UWP.Chart.Interaction.ZoomBehavior)
                {
                    // XBehavior is cast to the Forms ZoomBehavior without a type check. When
                    // NBehavior is a native zoom behavior, the caller must pass a Forms zoom
                    // behavior, otherwise the cast throws InvalidCastException.
                    if (((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)XBehavior).ZoomMode == C1.Xamarin.Forms.Chart.Interaction.GestureMode.X)
                    {
                        ((C1.UWP.Chart.Interaction.ZoomBehavior)NBehavior).ZoomMode = C1.UWP.Chart.Interaction.GestureMode.X;
                    }
                    if (((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)XBehavior).ZoomMode == C1.Xamarin.Forms.Chart.Interaction.GestureMode.Y)
                    {
                        ((C1.UWP.Chart.Interaction.ZoomBehavior)NBehavior).ZoomMode = C1.UWP.Chart.Interaction.GestureMode.Y;
                    }
                    if (((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)XBehavior).ZoomMode == C1.Xamarin.Forms.Chart.Interaction.GestureMode.XY)
                    {
                        ((C1.UWP.Chart.Interaction.ZoomBehavior)NBehavior).ZoomMode = C1.UWP.Chart.Interaction.GestureMode.XY;
                    }
                    if (((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)XBehavior).ZoomMode == C1.Xamarin.Forms.Chart.Interaction.GestureMode.None)
                    {
                        ((C1.UWP.Chart.Interaction.ZoomBehavior)NBehavior).ZoomMode = C1.UWP.Chart.Interaction.GestureMode.None;
                    }
                }
                
            }
        }
    }
}
