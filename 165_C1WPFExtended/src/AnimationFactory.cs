/*
 * Builds WPF storyboards that hide or show an element, chosen by an AnimationType and a direction
 * flag. GetForwardAnimation and GetBackwardAnimation map the type to one private builder, passing
 * true or false. The builders combine opacity, translate and clip-rectangle animations with fixed
 * durations and offsets. Child animations get only a property path and no target object, so the
 * paths resolve against whatever element the caller begins the storyboard on. Many builders read
 * the target's ActualWidth and ActualHeight and replace its Clip or RenderTransform while
 * building, so these changes happen even if the storyboard is never started.
 */
namespace C1.WPF.Extended
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Used to create all the storyboards used in the app.
    /// </summary>
    internal class AnimationFactory : IAnimationFactory
    {
        /// <summary>
        /// Creates the storyboard for the forward or appeared animation.
        /// </summary>
        /// <param name="target">The target element.</param>
        /// <param name="animationType">Type of the animation.</param>
        public Storyboard GetForwardAnimation(FrameworkElement target, AnimationType animationType)
        {
            // A null target yields null before any builder runs, because all builders except Fade
            // read or write the target's properties.
            if (target == null)
            {
                return null;
            }

            switch (animationType)
            {
                // None yields null, the same result as a null target, so callers must check the
                // result before beginning it.
                case AnimationType.None:
                    return null;

                // Each forward case passes true. For the fading builders this means opacity runs
                // from 1 down to 0.
                case AnimationType.Fade:
                    return this.GetFadeAnimation(target, true);

                case AnimationType.Scroll:
                    return this.GetScrollAnimation(target, true);

                case AnimationType.Blind:
                    return this.GetBlindAnimation(target, true);

                case AnimationType.Bounce:
                    return this.GetBounceAnimation(target, true);

                case AnimationType.Clip:
                    return this.GetClipAnimation(target, true);

                case AnimationType.Drop:
                    return this.GetDropAnimation(target, true);

                case AnimationType.Fold:
                    return this.GetFoldAnimation(target, true);

                case AnimationType.Puff:
                    return this.GetPuffAnimation(target, true);

                case AnimationType.Pulsate:
                    return this.GetPulsateAnimation(target, true);

                case AnimationType.Scale:
                    return this.GetScaleAnimation(target, true);

                case AnimationType.Shake:
                    return this.GetShakeAnimation(target, true);
            }

            // Reached for values that match no case, such as an integer cast to AnimationType that
            // is not one of the listed members.
            return null;
        }

        /// <summary>
        /// Creates the storyboard for the backward or disappeared animation.
        /// </summary>
        /// <param name="target">The target element.</param>
        /// <param name="animationType">Type of the animation.</param>
        public Storyboard GetBackwardAnimation(FrameworkElement target, AnimationType animationType)
        {
            // Same null guard as the forward method, for the same reason.
            if (target == null)
            {
                return null;
            }

            // Mirrors the forward switch case for case, passing false to each builder so that From
            // and To values are swapped.
            switch (animationType)
            {
                case AnimationType.None:
                    return null;

                case AnimationType.Fade:
                    return this.GetFadeAnimation(target, false);

                case AnimationType.Scroll:
                    return this.GetScrollAnimation(target, false);

                case AnimationType.Blind:
                    return this.GetBlindAnimation(target, false);

                case AnimationType.Bounce:
                    return this.GetBounceAnimation(target, false);

                case AnimationType.Clip:
                    return this.GetClipAnimation(target, false);

                case AnimationType.Drop:
                    return this.GetDropAnimation(target, false);

                case AnimationType.Fold:
                    return this.GetFoldAnimation(target, false);

                case AnimationType.Puff:
                    return this.GetPuffAnimation(target, false);

                case AnimationType.Pulsate:
                    return this.GetPulsateAnimation(target, false);

                case AnimationType.Scale:
                    return this.GetScaleAnimation(target, false);

                case AnimationType.Shake:
                    return this.GetShakeAnimation(target, false);
            }

            // Reached only for values not covered by the switch.
            return null;
        }

        /// <summary>
        /// Animates only Opacity over 0.25 seconds: from 1 to 0 when forward, from 0 to 1
        /// otherwise. The target argument is not read, so any Clip or RenderTransform left on the
        /// element by another builder stays in place.
        /// </summary>
        private Storyboard GetFadeAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.25);
            var fade = new DoubleAnimation();
            if (forward)
            {
                fade.From = 1;
                fade.To = 0;
            }
            else
            {
                fade.From = 0;
                fade.To = 1;
            }

            fade.Duration = duration;
            result.Children.Add(fade);
            // Only the property path is set. The animated element is the one the storyboard is
            // begun on.
            Storyboard.SetTargetProperty(fade, new PropertyPath("Opacity"));

            // With the default HoldEnd fill behavior the final value is kept after the storyboard
            // completes, so a forward fade leaves the element at opacity 0.
            return result;
        }

        /// <summary>
        /// Runs a clip-rectangle animation and an opacity animation together for 0.5 seconds. Both
        /// children start at time zero because neither sets a BeginTime.
        /// </summary>
        private Storyboard GetScrollAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            var clip = new RectAnimation();
            clip.Duration = duration;
            var fade = new DoubleAnimation();
            fade.Duration = duration;
            result.Children.Add(clip);
            result.Children.Add(fade);

            if (forward)
            {
                // The left edge moves right while the width shrinks, so the right edge stays
                // fixed. For a 200 by 100 element the clip goes from (0,0,200,100) to
                // (200,0,0,100), and halfway it is (100,0,100,100), showing the right half.
                clip.From = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.To = new Rect(target.ActualWidth, 0, 0, target.ActualHeight);
                fade.From = 1;
                fade.To = 0;
            }
            else
            {
                // Backward reverses the forward rectangles, so the visible strip grows leftward
                // from the right edge back to full size.
                clip.To = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.From = new Rect(target.ActualWidth, 0, 0, target.ActualHeight);
                fade.From = 0;
                fade.To = 1;
            }

            // A new RectangleGeometry covering the full bounds is assigned so that the Clip.Rect
            // path resolves to a Rect property. Its sizes are read at build time, so an element
            // that has not been laid out gets a zero-size clip.
            target.Clip = new RectangleGeometry { Rect = new Rect(0, 0, target.ActualWidth, target.ActualHeight) };
            Storyboard.SetTargetProperty(clip, new PropertyPath("Clip.Rect"));
            Storyboard.SetTargetProperty(fade, new PropertyPath("Opacity"));
            return result;
        }

        private Storyboard GetBlindAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            var clip = new RectAnimation();
            clip.Duration = duration;
            var fade = new DoubleAnimation();
            fade.Duration = duration;
            result.Children.Add(clip);
            result.Children.Add(fade);


            // Forward keeps the top edge and shrinks the height to 0. For a 200 by 100 element the
            // clip halfway is (0,0,200,50). Backward grows the clip down from the top again.
            if (forward)
            {
                clip.From = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.To = new Rect(0, 0, target.ActualWidth, 0);
                fade.From = 1;
                fade.To = 0;
            }
            else
            {
                clip.To = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.From = new Rect(0, 0, target.ActualWidth, 0);
                fade.From = 0;
                fade.To = 1;
            }

            // Replaces any existing clip so that Clip.Rect can be animated, as in the scroll
            // builder.
            target.Clip = new RectangleGeometry { Rect = new Rect(0, 0, target.ActualWidth, target.ActualHeight) };
            Storyboard.SetTargetProperty(clip, new PropertyPath("Clip.Rect"));
            Storyboard.SetTargetProperty(fade, new PropertyPath("Opacity"));
            return result;
        }

        /// <summary>
        /// Moves the element vertically with a bounce ease while fading it, both over 0.5 seconds.
        /// </summary>
        private Storyboard GetBounceAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            var fadeAnimation = new DoubleAnimation();
            fadeAnimation.Duration = duration;
            TranslateTransform transform = new TranslateTransform();
            // The fresh TranslateTransform replaces any existing RenderTransform. The
            // RenderTransform.Y path needs a transform that has a Y property.
            target.RenderTransform = transform;
            var moveAnimation = new DoubleAnimation();
            // Two bounces with bounciness 1. BounceEase uses its default easing mode, since none
            // is set here.
            BounceEase bounceEase = new BounceEase { Bounces = 2, Bounciness = 1 };
            moveAnimation.EasingFunction = bounceEase;
            if (forward)
            {
                fadeAnimation.From = 1;
                fadeAnimation.To = 0;
                // No From is set, so the animation starts from the current Y value. On the new
                // transform that is 0, and the element ends 15 units up.
                moveAnimation.To = -15;
            }
            else
            {
                fadeAnimation.From = 0;
                fadeAnimation.To = 1;
                // Backward starts 15 units up and settles at 0 while opacity rises.
                moveAnimation.From = -15;
                moveAnimation.To = 0;
            }

            moveAnimation.Duration = duration;

            result.Children.Add(moveAnimation);
            result.Children.Add(fadeAnimation);

            Storyboard.SetTargetProperty(moveAnimation, new PropertyPath("RenderTransform.Y"));
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath("Opacity"));
            return result;
        }

        /// <summary>
        /// Has no opacity animation. Forward grows the clip from zero height to full height while
        /// moving the element down from 0 to 50. Backward collapses the clip to zero height while Y
        /// returns from 50 to 0.
        /// </summary>
        private Storyboard GetClipAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            var clip = new RectAnimation();
            clip.Duration = duration;
            TranslateTransform transform = new TranslateTransform();
            target.RenderTransform = transform;
            var move = new DoubleAnimation();
            move.Duration = duration;
            result.Children.Add(clip);
            result.Children.Add(move);

            if (forward)
            {
                clip.To = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.From = new Rect(0, 0, target.ActualWidth, 0);
                move.From = 0;
                move.To = 50;
            }
            else
            {
                clip.From = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.To = new Rect(0, 0, target.ActualWidth, 0);
                move.To = 0;
                move.From = 50;
            }

            // The full-size geometry gives Clip.Rect a target. The rect animation's From value
            // then takes over as soon as the storyboard starts.
            target.Clip = new RectangleGeometry { Rect = new Rect(0, 0, target.ActualWidth, target.ActualHeight) };
            Storyboard.SetTargetProperty(clip, new PropertyPath("Clip.Rect"));
            Storyboard.SetTargetProperty(move, new PropertyPath("RenderTransform.Y"));
            return result;
        }

        /// <summary>
        /// Uses the same clip rectangles as the scroll builder, but pairs them with a horizontal
        /// move instead of a fade.
        /// </summary>
        private Storyboard GetDropAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            var clip = new RectAnimation();
            clip.Duration = duration;
            TranslateTransform transform = new TranslateTransform();
            target.RenderTransform = transform;
            var move = new DoubleAnimation();
            move.Duration = duration;
            result.Children.Add(clip);
            result.Children.Add(move);

            if (forward)
            {
                clip.From = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.To = new Rect(target.ActualWidth, 0, 0, target.ActualHeight);
                move.From = 0;
                // Forward slides 50 units left while the clip collapses toward the right edge.
                // Backward slides from -50 back to 0.
                move.To = -50;
            }
            else
            {
                clip.To = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.From = new Rect(target.ActualWidth, 0, 0, target.ActualHeight);
                move.To = 0;
                move.From = -50;
            }

            target.Clip = new RectangleGeometry { Rect = new Rect(0, 0, target.ActualWidth, target.ActualHeight) };
            Storyboard.SetTargetProperty(clip, new PropertyPath("Clip.Rect"));
            // Targets X rather than Y, so this builder moves the element sideways.
            Storyboard.SetTargetProperty(move, new PropertyPath("RenderTransform.X"));
            return result;
        }

        /// <summary>
        /// Animates only the clip for 0.5 seconds. It does not touch opacity or RenderTransform.
        /// </summary>
        private Storyboard GetFoldAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            var clip = new RectAnimation();
            clip.Duration = duration;
            result.Children.Add(clip);

            if (forward)
            {
                clip.From = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                // Both width and height shrink to 0 with the top-left corner fixed. For a 200 by
                // 100 element the clip halfway is (0,0,100,50).
                clip.To = new Rect(0, 0, 0, 0);
            }
            else
            {
                clip.To = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.From = new Rect(0, 0, 0, 0);
            }

            target.Clip = new RectangleGeometry { Rect = new Rect(0, 0, target.ActualWidth, target.ActualHeight) };
            Storyboard.SetTargetProperty(clip, new PropertyPath("Clip.Rect"));
            return result;
        }

        /// <summary>
        /// Moves the element diagonally while fading it, using three animations over 0.5 seconds
        /// and no clip.
        /// </summary>
        private Storyboard GetPuffAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            TranslateTransform transform = new TranslateTransform();
            target.RenderTransform = transform;
            var animY = new DoubleAnimation();
            var animX = new DoubleAnimation();
            var fador = new DoubleAnimation();
            animY.Duration = duration;
            animX.Duration = duration;
            fador.Duration = duration;
            result.Children.Add(animY);
            result.Children.Add(animX);
            result.Children.Add(fador);

            if (forward)
            {
                animY.From = 0;
                // Forward moves 15 units up and 15 left while opacity drops to 0. Backward comes
                // back from (-15,-15) to the origin.
                animY.To = -15;
                animX.From = 0;
                animX.To = -15;
                fador.From = 1;
                fador.To = 0;
            }
            else
            {
                animY.To = 0;
                animY.From = -15;
                animX.To = 0;
                animX.From = -15;
                fador.To = 1;
                fador.From = 0;
            }

            Storyboard.SetTargetProperty(animY, new PropertyPath("RenderTransform.Y"));
            Storyboard.SetTargetProperty(animX, new PropertyPath("RenderTransform.X"));
            Storyboard.SetTargetProperty(fador, new PropertyPath("Opacity"));

            return result;
        }

        /// <summary>
        /// Uses a short-range vertical bounce with six bounces, together with a fade, over 0.5
        /// seconds.
        /// </summary>
        private Storyboard GetPulsateAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            var fadeAnimation = new DoubleAnimation();
            fadeAnimation.Duration = duration;
            TranslateTransform transform = new TranslateTransform();
            target.RenderTransform = transform;
            var moveAnimation = new DoubleAnimation();
            BounceEase bounceEase = new BounceEase { Bounces = 6, Bounciness = 1 };
            moveAnimation.EasingFunction = bounceEase;
            if (forward)
            {
                fadeAnimation.From = 1;
                fadeAnimation.To = 0;
                // Forward runs from -2 to 2, so the element ends 2 units below its place. Backward
                // starts at 2 and ends at 0.
                moveAnimation.From = -2;
                moveAnimation.To = 2;
            }
            else
            {
                fadeAnimation.To = 1;
                fadeAnimation.From = 0;
                moveAnimation.To = 0;
                moveAnimation.From = 2;
            }

            moveAnimation.Duration = duration;

            result.Children.Add(moveAnimation);
            result.Children.Add(fadeAnimation);

            Storyboard.SetTargetProperty(moveAnimation, new PropertyPath("RenderTransform.Y"));
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath("Opacity"));

            return result;
        }

        /// <summary>
        /// Combines a clip, a diagonal move and a fade, all over 0.5 seconds.
        /// </summary>
        private Storyboard GetScaleAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.5);
            var clip = new RectAnimation();
            TranslateTransform transform = new TranslateTransform();
            target.RenderTransform = transform;
            var animY = new DoubleAnimation();
            var animX = new DoubleAnimation();
            var fador = new DoubleAnimation();
            clip.Duration = duration;
            animY.Duration = duration;
            animX.Duration = duration;
            fador.Duration = duration;

            // Order in Children does not matter, because all four animations start at time zero.
            result.Children.Add(animY);
            result.Children.Add(animX);
            result.Children.Add(fador);
            result.Children.Add(clip);

            if (forward)
            {
                clip.From = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                // The clip keeps its size but its origin slides to the bottom-right corner. For a
                // 200 by 100 element the clip halfway is (100,50,200,100), and its overlap with
                // the element is the bottom-right quarter.
                clip.To = new Rect(target.ActualWidth, target.ActualHeight, target.ActualWidth, target.ActualHeight);
                animY.From = 0;
                // Meanwhile the element moves 15 units right and 15 down, so the clip moves
                // relative to the element's moved coordinates.
                animY.To = 15;
                animX.From = 0;
                animX.To = 15;
                fador.From = 1;
                fador.To = 0;
            }
            else
            {
                clip.To = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
                clip.From = new Rect(target.ActualWidth, target.ActualHeight, target.ActualWidth, target.ActualHeight);
                animY.To = 0;
                animY.From = 15;
                animX.To = 0;
                animX.From = 15;
                fador.To = 1;
                fador.From = 0;
            }

            // The clip is reset to the full bounds before the path is bound, so Clip.Rect resolves
            // to a Rect property.
            target.Clip = new RectangleGeometry { Rect = new Rect(0, 0, target.ActualWidth, target.ActualHeight) };
            Storyboard.SetTargetProperty(clip, new PropertyPath("Clip.Rect"));
            Storyboard.SetTargetProperty(animY, new PropertyPath("RenderTransform.Y"));
            Storyboard.SetTargetProperty(animX, new PropertyPath("RenderTransform.X"));
            Storyboard.SetTargetProperty(fador, new PropertyPath("Opacity"));
            return result;
        }

        /// <summary>
        /// Moves the element horizontally with a four-bounce ease while fading it. Both animations
        /// take 0.25 seconds, half the length of most other builders.
        /// </summary>
        private Storyboard GetShakeAnimation(FrameworkElement target, bool forward)
        {
            Storyboard result = new Storyboard();
            TimeSpan duration = TimeSpan.FromSeconds(0.25);
            var fadeAnimation = new DoubleAnimation();
            fadeAnimation.Duration = duration;
            TranslateTransform transform = new TranslateTransform();
            target.RenderTransform = transform;
            var moveAnimation = new DoubleAnimation();
            BounceEase bounceEase = new BounceEase { Bounces = 4, Bounciness = 1 };
            moveAnimation.EasingFunction = bounceEase;
            if (forward)
            {
                fadeAnimation.From = 1;
                fadeAnimation.To = 0;
                // No From is set, so the move starts from the fresh transform's X of 0 and ends 15
                // units left.
                moveAnimation.To = -15;
            }
            else
            {
                fadeAnimation.From = 0;
                fadeAnimation.To = 1;
                moveAnimation.From = -15;
                moveAnimation.To = 0;
            }

            moveAnimation.Duration = duration;

            result.Children.Add(moveAnimation);
            result.Children.Add(fadeAnimation);

            // Uses the X axis, unlike the bounce builder, which uses the same values on Y.
            Storyboard.SetTargetProperty(moveAnimation, new PropertyPath("RenderTransform.X"));
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath("Opacity"));
            return result;
        }
    }
}
