using System;
using System.Drawing;

namespace MiniGame
{
    /// <summary>
    /// One board cell: its value, its screen rectangle and its sprite-sheet region.
    /// </summary>
    public class CActor
    {
        public int Type;
        public Rectangle rcD;
        public Rectangle rcS;
        public CActor(int pos, Rectangle rcD)
        {
            // The first argument is the cell's value; 0 means empty.
            Type = pos;
            this.rcD = rcD;
        }
    }
}
