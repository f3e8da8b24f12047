/*
 * One grid cell: tile value Type, screen rectangle rcD, and sprite-sheet source rcS, which callers
 * assign later.
 */
using System;
using System.Drawing;

namespace MiniGame
{
    public class CActor
    {
        public int Type;
        public Rectangle rcD;
        public Rectangle rcS;
        public CActor(int type, Rectangle rcD)
        {
            // 0 means an empty cell.
            Type = type;
            this.rcD = rcD;
        }
    }
}
