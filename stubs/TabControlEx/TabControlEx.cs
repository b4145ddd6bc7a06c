// Stand-in for the outside TabControlEx control library, which no registry serves.
// TaskWizard uses only what TabControl already has (SelectedIndex, Width, Height); its pages are switched in code.
using System.Windows.Forms;

namespace TabControlEx
{
    public class TabControlEx : TabControl
    {
    }
}
