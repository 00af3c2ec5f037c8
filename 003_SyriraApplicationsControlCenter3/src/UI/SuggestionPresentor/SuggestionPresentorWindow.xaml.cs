/*
 * Drives an overlay window that shows suggestion text on behalf of SuggestionPresentorController.
 * The constructor registers the window and its show, hide and sound callbacks with that singleton,
 * so the controller decides when each one runs. PresentSuggestion copies every field of a request
 * onto the window and its SuggestionTextBlock, writing a property only when it differs, with
 * doubles compared within an epsilon. At most once per interval, EnsureSuggestionWindowOnTop
 * realigns the window with the virtual screen, re-asserts Topmost and shows it through user32
 * ShowWindow without activating it.
 */
using Syrira.Applications.ControlCenter2.Controllers.Notifications.PopupBehaviour;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Infra.CommonExtensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service;
using Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.C_Interface;

using System.Runtime.InteropServices;
using System;
using System.Windows.Interop;
using Syrira.Applications.ControlCenter2.Helpers;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using System.Windows.Forms;

namespace Syrira.Applications.ControlCenter3.UI.UI.SuggestionPresentor
{
    public partial class SuggestionPresentorWindow : Window
    {
        internal SuggestionPresentorWindow()
        {
            InitializeComponent();

            HideWindowFromAltTab.HideFromAppearInAltTabUsingWin32Api(this);

            // These assignments come after InitializeComponent because the handlers touch
            // SuggestionTextBlock.
            SuggestionPresentorController.Instance.SuggestionWindow = this;
            SuggestionPresentorController.Instance.ShowSuggestionHandler = PresentSuggestion;
            SuggestionPresentorController.Instance.HideSuggestionHandler = HideSuggestion;
            SuggestionPresentorController.Instance.SoundPlayerHandler = () => NotificationSoundPlayer.Instance.PlaySoundNotification();
        }

        /// <summary>
        /// Throttle for EnsureSuggestionWindowOnTop, compared against the TotalSeconds since the
        /// last refresh.
        /// </summary>
        int INTERVAL_BETWEEN_REFRESH_OF_SUGGESTION_GRAPHICS_IN_SECONDS = 5;
        /// <summary>
        /// Set a day in the past, so the timestamp is already far older than the interval before
        /// any refresh has run.
        /// </summary>
        DateTime m_LastTimeEnsuredOnTop = DateTime.Now - TimeSpan.FromDays(1);


        internal void PresentSuggestion(Out_SuggestionPresentorRequest r)
        {
            // A null request hides the text block instead of presenting anything.
            if (r == null)
            {
                HideSuggestion();
                return;
            }

            // The refresh may move Top to the virtual screen's top; the requested Y is applied
            // right after, so the text still ends up at its own position.
            EnsureSuggestionWindowOnTop();

            var p = r.Window_Position_Wpf;
            var p1 = p.Y;

            if (this.Top != p1)
            {
                this.Top = p1;
            }

            var s = r.Window_TextBlockSize_Wpf;
            var s1 = s.Height;

            // Window and text block both take the request's height, so the window is exactly as
            // tall as the text.
            if (!this.Height.IsWithinEpsilonDistance(s1))
            {
                this.Height = s1;
            }

            var s2 = s.Width;
            if (!this.SuggestionTextBlock.Width.IsWithinEpsilonDistance(s2))
            {
                this.SuggestionTextBlock.Width = s2;
            }
           
            if (!this.SuggestionTextBlock.Height.IsWithinEpsilonDistance(s1))
            {
                this.SuggestionTextBlock.Height = s1;
            }

            if (this.SuggestionTextBlock.Text != r.Content_TextToPresent)
            {
                this.SuggestionTextBlock.Text = r.Content_TextToPresent;
            }

            if (!this.SuggestionTextBlock.FontSize.IsWithinEpsilonDistance(r.Font_FontSize_Wpf))
            {
                this.SuggestionTextBlock.FontSize = r.Font_FontSize_Wpf;
            }

            // A new FontFamily is built only when its Source name differs from the requested font
            // name.
            if (this.SuggestionTextBlock.FontFamily.Source != r.Font_FontName)
            {
                this.SuggestionTextBlock.FontFamily = new FontFamily(r.Font_FontName);
            }

            var fd = r.FlowDirection;
            if (this.SuggestionTextBlock.FlowDirection != fd)
            {
                this.SuggestionTextBlock.FlowDirection = fd;
            }

            var fs = r.FontStyle();
            if (this.SuggestionTextBlock.FontStyle != fs)
            {
                this.SuggestionTextBlock.FontStyle = fs;
            }

            var fc = r.ForegroundColor();
            // Brushes are compared by their string form, so a freshly created brush of the same
            // colour does not cause a reassignment.
            if (this.SuggestionTextBlock.Foreground.ToString() != fc.ToString())
            {
                this.SuggestionTextBlock.Foreground = fc;
            }


            var bc = r.BackgroundColor();
            if (this.SuggestionTextBlock.Background.ToString() != bc.ToString())
            {
                this.SuggestionTextBlock.Background = bc;
            }

            var o = r.Opacity();
            if (!this.SuggestionTextBlock.Opacity.IsWithinEpsilonDistance(o))
            {
                this.SuggestionTextBlock.Opacity = o;
            }


            // The horizontal position goes to the text block's Canvas left rather than to the
            // window, whose Left and Width follow the virtual screen.
            if (!Canvas.GetLeft(SuggestionTextBlock).IsWithinEpsilonDistance(p.X))
            {
                Canvas.SetLeft(SuggestionTextBlock, p.X);
            }

            // This second call does work only if the interval ran out since the first call,
            // because that call resets the timestamp.
            EnsureSuggestionWindowOnTop();

            // Visibility is restored last, after any refresh that hid the text block.
            if (this.SuggestionTextBlock.Visibility != Visibility.Visible)
            {
                this.SuggestionTextBlock.Visibility = Visibility.Visible;
            }

        }

        private void EnsureSuggestionWindowOnTop()
        {
            if (m_LastTimeEnsuredOnTop.RelativeToNow().TotalSeconds > INTERVAL_BETWEEN_REFRESH_OF_SUGGESTION_GRAPHICS_IN_SECONDS)
            {
                m_LastTimeEnsuredOnTop = DateTime.Now;


                // The text stays hidden while the window is moved and resized; PresentSuggestion
                // makes it visible again at its end.
                this.SuggestionTextBlock.Visibility = Visibility.Hidden;

                // Virtual screen values are in pixels and are converted before they are compared
                // with the window's WPF coordinates.
                double pixelAdjustedWindowTop = this.TransformYPosition(SystemInformation.VirtualScreen.Top);
                
                if (!(pixelAdjustedWindowTop.IsWithinEpsilonDistance(this.Top)))
                {
                    this.Top = pixelAdjustedWindowTop;
                }

                double pixelAdjustedWindowLeft = this.TransformXPosition(SystemInformation.VirtualScreen.Left);
                if (!pixelAdjustedWindowLeft.IsWithinEpsilonDistance(this.Left))
                {
                    this.Left = pixelAdjustedWindowLeft;
                }

                double pixelAdjustedWindowWidth = this.TransformXPosition(SystemInformation.VirtualScreen.Width);
                if (!this.Width.IsWithinEpsilonDistance(pixelAdjustedWindowWidth))
                {
                    this.Width = pixelAdjustedWindowWidth;
                }

                // Switching Topmost off and then on again re-applies the topmost setting.
                this.Topmost = false;
                this.Topmost = true;

                // The window is shown without being activated, so focus stays with the window the
                // user is working in.
                Win32.ShowWindowNoActive(this);
            }
        }


        internal void HideSuggestion()
        {
            // Only the text block is hidden; the window stays where it is.
            if (this.SuggestionTextBlock.Visibility == Visibility.Visible)
            {
                this.SuggestionTextBlock.Visibility = Visibility.Hidden;
            }
        }

        public void Shutdown()
        {
            this.Close();
        }
    }

    //http://stackoverflow.com/questions/12911817/is-there-a-way-to-show-a-wpf-window-without-stealing-focus
    //https://msdn.microsoft.com/en-us/library/windows/desktop/ms633548(v=vs.85).aspx
    public static class Win32
    {
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, ShowWindowCommands nCmdShow);

        public static void ShowWindowNoActive(System.Windows.Window window)
        {
            // The native handle comes from the window's HwndSource.
            var source = PresentationSource.FromVisual(window) as HwndSource;
            ShowWindow(source.Handle, ShowWindowCommands.SW_SHOWNOACTIVATE);
        }

        private enum ShowWindowCommands : int
        {
            /// <summary>
            /// 4 is the Win32 ShowWindow command that shows a window without activating it.
            /// </summary>
            SW_SHOWNOACTIVATE = 4,
        }
    }
}
