using System;
using System.Windows;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter2.Helpers
{
    public static class WindowPositionHelpers
    {
        const double Epsilon = 0.001;

        /// <summary>
        /// True when the two values differ by less than a thousandth. NaN (the unset Width, Height
        /// or Canvas.Left of WPF) is never within any distance, so an unset value always counts
        /// as different and gets assigned.
        /// </summary>
        public static bool IsWithinEpsilonDistance(this double value, double other)
        {
            return Math.Abs(value - other) < Epsilon;
        }

        /// <summary>
        /// Converts a horizontal screen position or length in device pixels to the window's
        /// device-independent units, which differ when the display is scaled.
        /// </summary>
        public static double TransformXPosition(this Window window, double devicePixels)
        {
            return DeviceToWindowTransform(window).Transform(new Point(devicePixels, 0)).X;
        }

        /// <summary>
        /// Converts a vertical screen position or length in device pixels to device-independent
        /// units.
        /// </summary>
        public static double TransformYPosition(this Window window, double devicePixels)
        {
            return DeviceToWindowTransform(window).Transform(new Point(0, devicePixels)).Y;
        }

        /// <summary>
        /// Before the window has a presentation source there is no scale to read, and pixels are
        /// taken as units.
        /// </summary>
        static Matrix DeviceToWindowTransform(Window window)
        {
            var source = PresentationSource.FromVisual(window);
            return source?.CompositionTarget?.TransformFromDevice ?? Matrix.Identity;
        }
    }
}
