using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// The blinking of the tutorial's carets and prompt, which, unlike a fade, repeats until stopped.
    /// </summary>
    internal static class TutorialBlinkExtensions
    {
        internal static void Blink(this UIElement element, double secondsPerBlink)
        {
            element.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(1, 0.2, TimeSpan.FromSeconds(secondsPerBlink / 2))
            {
                AutoReverse = true,
                RepeatBehavior = RepeatBehavior.Forever
            });
        }

        /// <summary>
        /// Removes the blink, so the element stays fully shown.
        /// </summary>
        internal static void StopBlinking(this UIElement element)
        {
            element.BeginAnimation(UIElement.OpacityProperty, null);
            element.Opacity = 1;
        }
    }
}
