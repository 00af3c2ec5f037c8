/*
 * Supplies a window's title-bar controls: pressing the left button on the top panel drags the host
 * window, and the buttons close it or minimize it. Once loaded, it stretches its dock panel to the
 * window's width and keeps the window border blue while active and gray while inactive. If it is
 * not hosted in a window, it collapses itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter2.Artifacts
{
    /// <summary>
    /// Interaction logic for Asset_WindowButtonsNoShadow.xaml
    /// </summary>
    public partial class Asset_WindowButtonsNoShadow
    {
        public Asset_WindowButtonsNoShadow()
        {
            InitializeComponent();
        }

        private void TopDockPanel_LeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which holds because this handler runs on
            // left-button press.
            Window.GetWindow(this).DragMove();
        }

        private void Window_CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        private void Window_MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).WindowState = WindowState.Minimized;
        }

        private void Asset_WindowButtons_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
            {
                return;
            }

            // get parent window
            var parentWindow = Window.GetWindow(this);

            // Without a host window there is nothing to drag, close or decorate, so the control
            // hides.
            if (parentWindow == null)
            {
                Visibility = Visibility.Collapsed;

                return;
            }

            // set width of parent window
            DockPanel.Width = parentWindow.ActualWidth;

            // register parent window activation handling

            var windowBorderColor = Color.FromRgb(2, 132, 198);

            parentWindow.Activated += (s, a) => DecorateActivated(parentWindow, windowBorderColor);
            parentWindow.Deactivated += (s, a) => DecorateDeactivated(parentWindow);

            // Sets the active border color now rather than waiting for the first Activated event.
            DecorateActivated(parentWindow, windowBorderColor);
        }

        private static void DecorateDeactivated(Window dynamicWindow)
        {
            dynamicWindow.BorderBrush = Brushes.Gray;
        }

        private static void DecorateActivated(Window dynamicWindow, Color fromRgb)
        {
            dynamicWindow.BorderBrush = new SolidColorBrush(fromRgb);
        }
    }
}
