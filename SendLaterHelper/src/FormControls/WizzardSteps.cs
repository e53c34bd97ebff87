/*
 * Owner-draws a ListBox whose items can be greyed out one index at a time. The item at
 * SelectedIndex is drawn bold behind a marker.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SendLaterHelper.FormControls
{
    /// <summary>
    /// The wizard's step list: an owner-drawn ListBox whose disabled steps are drawn greyed and
    /// whose current step is drawn bold with a marker.
    /// </summary>
    public class WizzardSteps : ListBox
    {
        /// <summary>
        /// Holds item positions, not items, so a disabled mark stays with its index when the list
        /// changes.
        /// </summary>
        private readonly HashSet<int> m_disabled = new HashSet<int>();

        public void EnableItem(int nIndex)
        {
            // Remove and Add return false when nothing changes, which skips a needless repaint.
            if (m_disabled.Remove(nIndex))
                Invalidate();
        }

        public void DisableItem(int nIndex)
        {
            if (m_disabled.Add(nIndex))
                Invalidate();
        }

        public bool IsItemEnabled(int nIndex)
        {
            return !m_disabled.Contains(nIndex);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // DrawItem can arrive with index -1, as for an empty list.
            if (e.Index < 0 || e.Index >= Items.Count)
                return;

            bool bCurrent = e.Index == SelectedIndex;
            // Every item gets a plain BackColor fill, so the usual selection highlight never
            // shows. The current step is marked only by bold text and the marker.
            using (Brush back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            using (Font font = new Font(Font, bCurrent ? FontStyle.Bold : FontStyle.Regular))
            {
                TextRenderer.DrawText(e.Graphics, (bCurrent ? "\u25BA " : "    ") + Items[e.Index], font, e.Bounds,
                    IsItemEnabled(e.Index) ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
