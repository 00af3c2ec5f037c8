using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    /// <summary>
    /// Opacity animations. None of them keeps holding Opacity when it ends: the final value is
    /// set locally and the animation is removed, so callers can set Opacity = 0 and fade again.
    /// </summary>
    public static class AnimationServices
    {
        #region Public interface

        /// <summary>
        /// Fades the element in over fadeSeconds, keeps it visible until visibleSeconds have
        /// passed from the start, then fades it out over fadeSeconds.
        /// </summary>
        public static void FadeInForXSeconds(this UIElement element, double visibleSeconds, double fadeSeconds)
        {
            element.Visibility = Visibility.Visible;
            element.Opacity = 0;
            var fadeIn = TimeSpan.FromSeconds(fadeSeconds);
            var fadeOutStart = TimeSpan.FromSeconds(Math.Max(visibleSeconds, fadeSeconds));
            var animation = new DoubleAnimationUsingKeyFrames { FillBehavior = FillBehavior.Stop };
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.Zero)));
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(fadeIn)));
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(fadeOutStart)));
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(fadeOutStart + fadeIn)));
            Animate(element, animation, 0, null);
        }

        public static void FadeInTextBlockForXSeconds(TextBlock textBlock, double visibleSeconds, double fadeSeconds)
        {
            textBlock.FadeInForXSeconds(visibleSeconds, fadeSeconds);
        }

        /// <summary>
        /// Fades to full opacity and calls back after the whole duration, even when the element is
        /// already opaque, since callers use it as a timer.
        /// </summary>
        public static void FadeIn(this UIElement element, double seconds, Action completed)
        {
            Animate(element, new DoubleAnimation(1, TimeSpan.FromSeconds(seconds)) { FillBehavior = FillBehavior.Stop }, 1, completed);
        }

        public static void FadeOut(this UIElement element, double seconds, Action completed)
        {
            Animate(element, new DoubleAnimation(0, TimeSpan.FromSeconds(seconds)) { FillBehavior = FillBehavior.Stop }, 0, completed);
        }

        #endregion Public interface

        #region Implementation

        static void Animate(UIElement element, AnimationTimeline animation, double finalOpacity, Action completed)
        {
            animation.Completed += (sender, args) =>
            {
                element.Opacity = finalOpacity;
                completed?.Invoke();
            };
            element.BeginAnimation(UIElement.OpacityProperty, animation);
        }

        #endregion Implementation
    }
}
