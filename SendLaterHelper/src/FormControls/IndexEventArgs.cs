/*
 * Carries a single integer index as event data; the constructor's value can later be replaced
 * through the Index setter.
 */
using System;

namespace SendLaterHelper.FormControls
{
    public class IndexEventArgs : EventArgs
    {
        private int index;

        public IndexEventArgs(int index)
        {
            this.Index = index;
        }

        public int Index
        {
            get { return index; }
            set
            {
                this.index = value;
            }
        }
    }
}
