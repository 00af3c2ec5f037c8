using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Anywhere
{
    /// <summary>
    /// The surface Syrira Anywhere appears on over other applications. It lives as long as the
    /// Control Center, takes no focus, has no frame and no taskbar button; nothing in the project
    /// draws on it yet, so it stays empty and invisible.
    /// </summary>
    public partial class AnywhereWindow : Window
    {
        public AnywhereWindow()
        {
            InitializeComponent();
        }
    }
}
