/*
 * Event data with a settable flag, initially false, marking the event handled.
 */
using System;

namespace ChessFrameWork.UIControllers
{
    public class HandledEventArgs : EventArgs
    {
        bool  handled = false;
        public bool Handled {
            get { return handled;} set { handled = value; } 
        }
    };
}
