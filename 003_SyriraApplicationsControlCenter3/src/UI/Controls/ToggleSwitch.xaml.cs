using System.Windows.Controls.Primitives;

namespace Syrira.Applications.ControlCenter3.UI.UI.Controls
{
    /// <summary>
    /// An on/off switch: a toggle button drawn as a track whose knob moves to the right when on.
    /// </summary>
    public partial class ToggleSwitch : ToggleButton
    {
        public ToggleSwitch()
        {
            InitializeComponent();
        }
    }
}
