using System.Drawing;
using System.Windows.Forms;

namespace SendLaterHelper.FormControls
{
    /// <summary>
    /// A TabControl without tab headers: the pages fill the control and change only through
    /// SelectedIndex, never by the keyboard.
    /// </summary>
    public class WizardControl : TabControl
    {
        public override Rectangle DisplayRectangle
        {
            get { return new Rectangle(0, 0, Width, Height); }
        }

        protected override void OnKeyDown(KeyEventArgs ke)
        {
            ke.Handled = true;
        }
    }
}
