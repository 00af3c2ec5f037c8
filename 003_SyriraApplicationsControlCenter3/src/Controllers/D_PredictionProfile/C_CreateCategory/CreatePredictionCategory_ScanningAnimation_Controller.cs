/*
 * Plays a looping three-dot "scanning" animation while the scanning panel is shown. A visibility
 * handler starts and stops it, and the ShouldRun flag ends the loop. Each fade's completion
 * callback checks the flag before starting the next fade. One pass fades in dot 1, waits, dot 2,
 * waits, dot 3, waits, fades all three out, waits twice as long, and then calls itself. Each wait
 * is a fade-in of the ProgressDelay element, timed through its completion callback.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.C_CreateCategory
{
    internal class CreatePredictionCategory_ScanningAnimation_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        /// <summary>
        /// Read by every step of the animation chain; clearing it ends the loop at the chain's next
        /// check.
        /// </summary>
        private bool ShouldRun;

        internal override void WireOnLoaded()
        {
            W.PredictionProfile_CreatePredictionCategory_Scanning_EntirePanel.IsVisibleChanged +=
                (sender, args) =>
                {
                    // The handler reads the panel's own Visibility: Hidden matches neither branch,
                    // so the animation keeps running while the panel is hidden.
                    if (W.PredictionProfile_CreatePredictionCategory_Scanning_EntirePanel.Visibility ==
                        Visibility.Visible)
                    {
                        StartAnimation();
                    }
                    else if (W.PredictionProfile_CreatePredictionCategory_Scanning_EntirePanel.Visibility ==
                             Visibility.Collapsed)
                    {
                        StopAnimation();
                    }
                };
        }

        private void StartAnimation()
        {
            // A tab switch changes IsVisible but leaves the panel's own Visibility at Visible, so
            // a start can come while the chain still runs; a second chain is never added.
            if (ShouldRun) return;
            ShouldRun = true;
            RecursiveScanningAnimation();
        }

        private void StopAnimation()
        {
            // Only clears the flag. The fade already running finishes, and the next callback that
            // checks the flag returns.
            ShouldRun = false;
        }

        private void RecursiveScanningAnimation()
        {
            // One pass lasts 0.5+0.25+0.5+0.25+0.5+0.25+0.5 = 2.75 in FadeIn's units. The 0.25
            // fade-outs overlap the final 0.5 wait.
            var fadeInSpeed = 0.5;
            var delaySpeed = 0.25;
            var fadeOutSpeed = 0.25;

            // The whole pass runs inside W.CrossThreadExecute, so every recursive call goes
            // through it again.
            W.CrossThreadExecute(() =>
            {
                var d1 = W.PredictionProfile_CreatePredictionCategory_Scanning_ProgressDot1;
                var d2 = W.PredictionProfile_CreatePredictionCategory_Scanning_ProgressDot2;
                var d3 = W.PredictionProfile_CreatePredictionCategory_Scanning_ProgressDot3;
                var delay = W.PredictionProfile_CreatePredictionCategory_Scanning_ProgressDelay;

                // The dots are cleared at the start of every pass, including the final call after
                // a stop, which leaves them hidden before it returns.
                d1.Opacity = 0;
                d2.Opacity = 0;
                d3.Opacity = 0;

                if (ShouldRun == false) return;

                d1.FadeIn(fadeInSpeed, () =>
                {
                    if (ShouldRun == false) return;
                    delay.FadeIn(delaySpeed, () =>
                    {
                        if (ShouldRun == false) return;
                        d2.FadeIn(fadeInSpeed, () =>
                        {
                            if (ShouldRun == false) return;
                            delay.FadeIn(delaySpeed, () =>
                            {
                                if (ShouldRun == false) return;
                                d3.FadeIn(fadeInSpeed, () =>
                                {
                                    if (ShouldRun == false) return;
                                    delay.FadeIn(delaySpeed, () =>
                                    {
                                        // This last step has no ShouldRun check. If a stop comes
                                        // during the third wait, the fade-outs and the double wait
                                        // still run, and the recursive call then clears the dots
                                        // and returns.
                                        d1.FadeOut(fadeOutSpeed, () => { });
                                        d2.FadeOut(fadeOutSpeed, () => { });
                                        d3.FadeOut(fadeOutSpeed, () => { });

                                        delay.FadeIn(delaySpeed * 2, RecursiveScanningAnimation);
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }

        internal override void WireOnClosed()
        {
        }
    }
}
