/*
 * Runs a tile-merging puzzle on an n-by-n grid of CActor cells, drawing each tile from the sprite
 * sheet 1.gif. An arrow key only records a direction in ClickedV or ClickedH and stores each
 * line's tile count in Checker. The 50 ms timer then calls the matching Clicked method on every
 * tick, which slides tiles one cell per tick until every line is packed, then merges equal
 * neighbours, spawns a tile through CreateOne and clears the direction. Each tick also runs the
 * lose and win checks and redraws through the off-screen bitmap. The loop indices r, c, r2 and c2
 * are shared fields reused by every method.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace MiniGame
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Off-screen buffer that the scene is drawn into before being copied to the window;
        /// created in Form1_Load at the client size.
        /// </summary>
        Bitmap off;
        /// <summary>
        /// Source rectangles into the sprite sheet, one per tile value; rebuilt in StartGame from
        /// CellSize.
        /// </summary>
        Rectangle rcS_2;
        Rectangle rcS_4;
        Rectangle rcS_8;
        Rectangle rcS_16;
        Rectangle rcS_32;
        Rectangle rcS_64;
        Rectangle rcS_128;
        Rectangle rcS_256;
        Rectangle rcS_512;
        Rectangle rcS_1024;
        Rectangle rcS_2048;
        /// <summary>
        /// Row and column index of the first starting tile; the first array index is the row.
        /// </summary>
        int XPos;
        int YPos;
        /// <summary>
        /// Grid of cells indexed [row, column]. Its elements stay null until StartGame fills them,
        /// and StartGame replaces the whole array on every restart or change of n.
        /// </summary>
        CActor[,] Images = new CActor[n, n];
        /// <summary>
        /// Per-line tile counts taken at the arrow key press, indexed by column for Up and Down and
        /// by row for Left and Right. An entry becomes -1 once its line has been counted as
        /// settled.
        /// </summary>
        int[] Checker = new int[n];
        /// <summary>
        /// Sprite sheet loaded by relative path at construction; every rcS rectangle points into
        /// it.
        /// </summary>
        Bitmap im = new Bitmap("1.gif");
        /// <summary>
        /// Set to 1 once any tile has slid or merged in the current move; CreateOne spawns a tile
        /// only then.
        /// </summary>
        int Moved = 0;
        /// <summary>
        /// Set by CreateOne when it finds at least one empty cell.
        /// </summary>
        int Create = 0;
        /// <summary>
        /// Sum of the values produced by merges in the current game; StartGame copies it into
        /// BestScore when it is higher, then resets it.
        /// </summary>
        int Score = 0;
        int BestScore = 0;
        /// <summary>
        /// Pixel size of both a screen cell and a sprite region, so tiles are drawn unscaled.
        /// </summary>
        int CellSize = 105;
        /// <summary>
        /// Set to 1 once the lose or win message has been shown, so the timer skips that check
        /// until StartGame clears it.
        /// </summary>
        int YouLost = 0;
        int YouWon = 0;
        /// <summary>
        /// Pending vertical move: -1 up, 1 down, 0 none. Arrow keys are ignored while this or
        /// ClickedH is nonzero.
        /// </summary>
        int ClickedV = 0;
        /// <summary>
        /// Pending horizontal move: -1 left, 1 right, 0 none.
        /// </summary>
        int ClickedH = 0;
        /// <summary>
        /// Loop indices shared by all methods. Each loop resets them, but the Clicked methods read
        /// r or c after a loop ends, so a call placed between such a loop and that read would
        /// change what is checked.
        /// </summary>
        int r = 0;
        int r2 = 0;
        int c = 0;
        int c2 = 0;
        /// <summary>
        /// Top-left pixel of the grid; YB leaves room above it for the score text drawn at y = 10.
        /// </summary>
        int XB = 2;
        int YB = 50;
        /// <summary>
        /// Number of lines found settled so far in the current move; the merge phase runs when it
        /// reaches n.
        /// </summary>
        int CountC = 0;
        /// <summary>
        /// Grid side length, static so that the field initializers can use it; the plus and minus
        /// keys keep it within 3 to 7.
        /// </summary>
        static int n = 3;
        Random R = new Random();
        Timer t = new Timer();

        /// <summary>
        /// Wires the handlers and starts the timer; the board itself is built by StartGame from
        /// Form1_Load.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            this.WindowState = FormWindowState.Maximized;

            this.Load += new EventHandler(Form1_Load);
            this.Paint += new PaintEventHandler(Form1_Paint);
            this.KeyDown +=new KeyEventHandler(Form1_KeyDown);
            this.KeyUp += new KeyEventHandler(Form1_KeyUp);
            t.Tick += new EventHandler(t_Tick);
            // The interval sets the slide speed, because a tile crosses one cell per tick.
            t.Interval = 50;
            t.Start();
            
        }

        /// <summary>
        /// Spawns one tile in a random empty cell, a 2 or a 4 with equal chance, but only when
        /// Moved shows that the move changed the board. It keeps picking random cells until it
        /// lands on an empty one, so it first confirms that some cell is empty; without that check
        /// a full board would loop forever.
        /// </summary>
        private void CreateOne()
        {
            Create = 0;

            do
            {
                if (Moved == 1)
                {
                    for (r = 0; r < n; r++)
                    {
                        for (c = 0; c < n; c++)
                        {
                            // The break only leaves the inner loop; Create stays 1 either way,
                            // which is all the next step needs.
                            if (Images[r, c].Type == 0)
                            {
                                Create = 1;
                                break;
                            }
                        }
                    }

                    if (Create == 1)
                    {

                        int X = R.Next(0, n);
                        int Y = R.Next(0, n);
                        // An occupied pick falls through, and the do loop draws another cell.
                        if (Images[X, Y].Type == 0)
                        {
                            int SelectTwoOrFour = R.Next(0, 2);
                            if (SelectTwoOrFour == 0)
                            {
                                Images[X, Y].rcS = rcS_2;
                                Images[X, Y].Type = 2;
                            }

                            if (SelectTwoOrFour == 1)
                            {
                                Images[X, Y].rcS = rcS_4;
                                Images[X, Y].Type = 4;
                            }
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            } while (true);
        }

        /// <summary>
        /// Points the cell's sprite at the image for a merged value. Only 4 through 2048 are
        /// mapped; 2 never arrives because a merge doubles a nonzero tile, and any other value
        /// leaves rcS unchanged.
        /// </summary>
        private void CheckType(int Row, int Col, int Type)
        {
            if (Type == 4)
            {
                Images[Row, Col].rcS = rcS_4;
            }

            if (Type == 8)
            {
                Images[Row, Col].rcS = rcS_8;
            }

            if (Type == 16)
            {
                Images[Row, Col].rcS = rcS_16;
            }

            if (Type == 32)
            {
                Images[Row, Col].rcS = rcS_32;
            }

            if (Type == 64)
            {
                Images[Row, Col].rcS = rcS_64;
            }

            if (Type == 128)
            {
                Images[Row, Col].rcS = rcS_128;
            }

            if (Type == 256)
            {
                Images[Row, Col].rcS = rcS_256;
            }

            if (Type == 512)
            {
                Images[Row, Col].rcS = rcS_512;
            }

            if (Type == 1024)
            {
                Images[Row, Col].rcS = rcS_1024;
            }

            if (Type == 2048)
            {
                Images[Row, Col].rcS = rcS_2048;
            }

        }

        /// <summary>
        /// Performs one tick of an up move in three phases: slide, settle check, and a merge once
        /// every column has settled.
        /// </summary>
        private void ClickedUp()
        {
            // Scanning top to bottom, each tile with an empty cell directly above it swaps up one
            // row. A tile that has just moved is not visited again in this pass, so tiles advance
            // one cell per tick. Type and rcS are swapped together so the sprite follows the
            // value.
            for(c = 0; c < n; c++)
            {
                for(r = 0; r < n; r++)
                {
                    if(Images[r, c].Type != 0)
                    {
                        if (r > 0)
                        {
                            if (Images[r - 1, c].Type == 0)
                            {
                                int Type = Images[r, c].Type;
                                Images[r, c].Type = Images[r - 1, c].Type;
                                Images[r - 1, c].Type = Type;

                                Rectangle rcS = Images[r-1, c].rcS;
                                Images[r-1, c].rcS = Images[r, c].rcS;
                                Images[r, c].rcS = rcS;
                                Moved = 1;
                            }
                        }
                    }
                }
            }
  
            for(c = 0; c < n; c++)
            {
                // Count is the run of occupied cells from the top. It equals the Checker snapshot
                // only when all of the column's tiles are packed against the top edge.
                int Count = 0;

                for (r = 0; r < n; r++)
                {
                    if(Images[r, c].Type == 0)
                    {
                        break;
                        
                    }

                    Count = Count + 1;
                }

                if (Checker[c] == Count)
                {
                    if (r == Count || Checker[c] == 0)
                    {
                        CountC = CountC + 1;
                        // -1 marks the column as counted. Count is never negative, so it cannot
                        // match this entry on later ticks.
                        Checker[c] = -1;
                        
                    }
                }
            }
  
             // Once all n columns are packed, each adjacent equal pair merges top-down into the
             // upper cell, and the cells below shift up to close the gap. A merged cell is not
             // compared again, so the column 2,2,4 becomes 4,4,0 (score +4) rather than 8, and
             // with n=4 the column 2,2,2,2 becomes 4,4,0,0.
             if(CountC == n)
             {
                 for(c = 0; c < n; c++)
                 {
                     for (r = 0; r < n - 1; r++)
                     {
                         if (Images[r, c].Type == Images[r + 1, c].Type)
                         {
                             if (Images[r, c].Type != 0)
                             {
                                 // The cleared cell keeps its old rcS, which has no effect because
                                 // DrawScene skips cells of Type 0.
                                 Images[r + 1, c].Type = 0;
                                 Images[r, c].Type = Images[r, c].Type * 2;
                                 Score = Score + Images[r, c].Type;
                                 CheckType(r, c, Images[r, c].Type);
                                 Moved = 1;
                                 // Moves the emptied cell down to the bottom row by swapping it
                                 // with each cell below.
                                 for(r2 = r + 1; r2 < n - 1; r2++)
                                    {
                                           int Type = Images[r2, c].Type;
                                           Images[r2, c].Type = Images[r2 + 1, c].Type;
                                           Images[r2 + 1, c].Type = Type;

                                           Rectangle rcS = Images[r2, c].rcS;
                                           Images[r2, c].rcS = Images[r2 + 1, c].rcS;
                                           Images[r2 + 1, c].rcS = rcS;

                                    }

                             }
                         }

                     }
                 }
                 // Spawning and clearing the flags end the move. Zeroing ClickedV lets arrow keys
                 // through again, and zeroing Moved means the next move spawns a tile only if it
                 // changes something.
                 CreateOne();
                 CountC = 0;
                 ClickedV = 0;
                 Moved = 0;
            }
        }

        /// <summary>
        /// Mirror of ClickedUp toward the bottom edge: tiles slide down one row per tick, columns
        /// are counted from the bottom, and merges pair from the bottom up.
        /// </summary>
        private void ClickedDown()
        {
            for (c = 0; c < n; c++)
            {
                // Scanning bottom to top moves each tile at most one row per tick.
                for (r = n - 1; r > -1; r--)
                {
                    if (Images[r, c].Type != 0)
                    {
                        if (r < n - 1)
                        {
                            if (Images[r + 1, c].Type == 0)
                            {
                                int Type = Images[r, c].Type;
                                Images[r, c].Type = Images[r + 1, c].Type;
                                Images[r + 1, c].Type = Type;

                                Rectangle rcS = Images[r + 1, c].rcS;
                                Images[r + 1, c].rcS = Images[r, c].rcS;
                                Images[r, c].rcS = rcS;
                                Moved = 1;
                            }
                        }
                    }
                }
            }

            for (c = 0; c < n; c++)
            {
                int Count = 0;

                // Counts occupied cells upward from the bottom row.
                for (r = n - 1; r > -1; r--)
                {
                    if (Images[r, c].Type == 0)
                    {
                        break;

                    }

                    Count = Count + 1;
                }

                if (Checker[c] == Count)
                {
                    if (r == n - Count - 1 || Checker[c] == 0)
                    {
                        CountC = CountC + 1;
                        Checker[c] = -1;

                    }
                }
            }

            // Merges into the lower cell, then shifts the cells above it down so the empty cell
            // ends in row 0. The column 4,2,2, read top to bottom, becomes 0,4,4.
            if (CountC == n)
            {
                for (c = 0; c < n; c++)
                {
                    for (r = n - 1; r > 0; r--)
                    {
                        if (Images[r, c].Type == Images[r - 1, c].Type)
                        {
                            if (Images[r, c].Type != 0)
                            {
                                Images[r - 1, c].Type = 0;
                                Images[r, c].Type = Images[r, c].Type * 2;
                                Score = Score + Images[r, c].Type;
                                CheckType(r, c, Images[r, c].Type);
                                Moved = 1;
                                for (r2 = r - 1; r2 > 0;r2--)
                                {
                                    int Type = Images[r2, c].Type;
                                    Images[r2, c].Type = Images[r2 - 1, c].Type;
                                    Images[r2 - 1, c].Type = Type;

                                    Rectangle rcS = Images[r2, c].rcS;
                                    Images[r2, c].rcS = Images[r2 - 1, c].rcS;
                                    Images[r2 - 1, c].rcS = rcS;

                                }

                            }
                        }

                    }
                }
                CreateOne();
                CountC = 0;
                ClickedV = 0;
                Moved = 0;
            }
        }

        /// <summary>
        /// Row counterpart of ClickedUp: tiles slide one column left per tick, rows are counted
        /// from column 0, and merges pair left to right into the left cell.
        /// </summary>
        private void ClickedLeft()
        {
           
            for (r = 0; r < n; r++)
            {
                for (c = 0; c < n; c++)
                {
                    if (Images[r, c].Type != 0)
                    {
                        if (c > 0)
                        {
                            if (Images[r, c - 1].Type == 0)
                            {
                                int Type = Images[r, c].Type;
                                Images[r, c].Type = Images[r, c - 1].Type;
                                Images[r, c - 1].Type = Type;

                                Rectangle rcS = Images[r, c - 1].rcS;
                                Images[r, c - 1].rcS = Images[r, c].rcS;
                                Images[r, c].rcS = rcS;
                                Moved = 1;
                            }
                        }
                    }
                }
            }

            // Here Checker holds per-row counts, as set by the Left key.
            for (r = 0; r < n; r++)
            {
                int Count = 0;

                for (c = 0; c < n; c++)
                {
                    if (Images[r, c].Type == 0)
                    {
                        break;

                    }

                    Count = Count + 1;
                }

                if (Checker[r] == Count)
                {
                    if (c == Count || Checker[r] == 0)
                    {
                        CountC = CountC + 1;
                        Checker[r] = -1;

                    }
                }
            }
  
            // Example: the row 2,2,4 becomes 4,4,0, adding 4 to the score.
            if (CountC == n)
            {
                for (r = 0; r < n; r++)
                {
                    for (c = 0; c < n - 1; c++)
                    {
                        if (Images[r, c].Type == Images[r, c + 1].Type)
                        {
                            if (Images[r, c].Type != 0)
                            {
                                Images[r, c + 1].Type = 0;
                                Images[r, c].Type = Images[r, c].Type * 2;
                                Score = Score + Images[r, c].Type;
                                CheckType(r, c, Images[r, c].Type);
                                Moved = 1;
                                // Shifts the rest of the row left so the emptied cell ends in the
                                // last column.
                                for (c2 = c + 1; c2 < n - 1; c2++)
                                {
                                    int Type = Images[r, c2].Type;
                                    Images[r, c2].Type = Images[r, c2 + 1].Type;
                                    Images[r, c2 + 1].Type = Type;

                                    Rectangle rcS = Images[r, c2].rcS;
                                    Images[r, c2].rcS = Images[r, c2 + 1].rcS;
                                    Images[r, c2 + 1].rcS = rcS;

                                }

                            }
                        }

                    }
                }
                CreateOne();
                CountC = 0;
                // Clearing ClickedH, not ClickedV, is what ends a horizontal move and lets arrow
                // keys through again.
                ClickedH = 0;
                Moved = 0;
            }
        }

        /// <summary>
        /// Mirror of ClickedLeft toward the right edge, merging right to left into the right cell.
        /// </summary>
        private void ClickedRight()
        {
            for (r = 0; r < n; r++)
            {
                for (c = n - 1; c > -1; c--)
                {
                    if (Images[r, c].Type != 0)
                    {
                        if (c < n - 1)
                        {
                            if (Images[r, c + 1].Type == 0)
                            {
                                int Type = Images[r, c].Type;
                                Images[r, c].Type = Images[r, c + 1].Type;
                                Images[r, c + 1].Type = Type;

                                Rectangle rcS = Images[r, c + 1].rcS;
                                Images[r, c + 1].rcS = Images[r, c].rcS;
                                Images[r, c].rcS = rcS;
                                Moved = 1;
                            }
                        }
                    }
                }
            }

            for (r = 0; r < n; r++)
            {
                int Count = 0;

                // Counts occupied cells leftward from the last column.
                for (c = n - 1; c > -1; c--)
                {
                    if (Images[r, c].Type == 0)
                    {
                        break;

                    }

                    Count = Count + 1;
                }

                if (Checker[r] == Count)
                {
                    if (c == n - Count - 1 || Checker[r] == 0)
                    {
                        CountC = CountC + 1;
                        Checker[r] = -1;

                    }
                }
            }
  
            if (CountC == n)
            {
                for (r = 0; r < n; r++)
                {
                    for (c = n - 1; c > 0; c--)
                    {
                        if (Images[r, c].Type == Images[r, c - 1].Type)
                        {
                            if (Images[r, c].Type != 0)
                            {
                                Images[r, c - 1].Type = 0;
                                Images[r, c].Type = Images[r, c].Type * 2;
                                Score = Score + Images[r, c].Type;
                                CheckType(r, c, Images[r, c].Type);
                                Moved = 1;
                                // Shifts the cells left of the merge one step right so the empty
                                // cell ends in column 0.
                                for (c2 = c - 1; c2 > 0; c2--)
                                {
                                    int Type = Images[r, c2].Type;
                                    Images[r, c2].Type = Images[r, c2 - 1].Type;
                                    Images[r, c2 - 1].Type = Type;

                                    Rectangle rcS = Images[r, c2].rcS;
                                    Images[r, c2].rcS = Images[r, c2 - 1].rcS;
                                    Images[r, c2 - 1].rcS = rcS;

                                }

                            }
                        }

                    }
                }
                CreateOne();
                CountC = 0;
                ClickedH = 0;
                Moved = 0;
            }
        }

        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Arrow keys only start a move: they set a direction flag and store per-line tile counts
        /// in Checker, which the Clicked methods compare against to tell when sliding is done. A
        /// new arrow is ignored until the pending move finishes. Space restarts, and the numpad
        /// minus and plus keys resize the grid within 3 to 7 and restart.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (ClickedH == 0 && ClickedV == 0)
            {

                if (e.KeyCode == Keys.Up)
                {
                    ClickedV = -1;

                    // For Up and Down, Checker is indexed by column and counts every tile in that
                    // column.
                    for (c = 0; c < n; c++)
                    {
                        Checker[c] = 0;
                        for (r = 0; r < n; r++)
                        {
                            if (Images[r, c].Type != 0)
                            {
                                Checker[c] = Checker[c] + 1;
                            }
                        }

                    }
                }

                if (e.KeyCode == Keys.Down)
                {
                    ClickedV = 1;

                    for (c = 0; c < n; c++)
                    {
                        Checker[c] = 0;
                        for (r = 0; r < n; r++)
                        {
                            if (Images[r, c].Type != 0)
                            {
                                Checker[c] = Checker[c] + 1;
                            }
                        }

                    }

                }

                if (e.KeyCode == Keys.Left)
                {
                    ClickedH = -1;

                    // For Left and Right, Checker is indexed by row.
                    for (r = 0; r < n; r++)
                    {
                        Checker[r] = 0;
                        for (c = 0; c < n; c++)
                        {
                            if (Images[r, c].Type != 0)
                            {
                                Checker[r] = Checker[r] + 1;
                            }
                        }

                    }
                }

                if (e.KeyCode == Keys.Right)
                {
                    ClickedH = 1;

                    for (r = 0; r < n; r++)
                    {
                        Checker[r] = 0;
                        for (c = 0; c < n; c++)
                        {
                            if (Images[r, c].Type != 0)
                            {
                                Checker[r] = Checker[r] + 1;
                            }
                        }

                    }


                }


            }
            
            // These keys act even during a pending move, because StartGame clears the direction
            // flags.
            if (e.KeyCode == Keys.Space)
            {
                StartGame();
            }

            if (e.KeyCode == Keys.Subtract)
            {
                if (n > 3)
                {
                    // n changes before StartGame runs because StartGame sizes Images and Checker
                    // from it.
                    n = n - 1;
                    StartGame();
                }
            }
            if (e.KeyCode == Keys.Add)
            {
                if (n < 7)
                {
                    n = n + 1;
                    StartGame();
                }
            }
            
        }

        /// <summary>
        /// Declares a loss when the board is full and no two horizontally or vertically adjacent
        /// tiles are equal.
        /// </summary>
        private void YouLostFunction()
        {
            int Count = 0;
            for (r = 0; r < n; r++)
            {
                for (c = 0; c < n; c++)
                {
                    if (Images[r, c].Type != 0)
                    {
                        Count = Count + 1;
                    }
                    else
                    {
                        // This break skips the rest of a row at its first empty cell, so Count
                        // reaches n*n only when every cell is occupied.
                        break;
                    }
                }
            }

            if (Count == n * n)
            {
                int YouLostValue = 0;
                for (r = 0; r < n; r++)
                {
                    for (c = 0; c < n - 1; c++)
                    {
                        if (Images[r, c].Type == Images[r, c + 1].Type)
                        {
                            YouLostValue = 1;
                            break;
                        }
                    }
                    if (YouLostValue == 1)
                    {
                        break;
                    }
                }
                if (YouLostValue == 0)
                {
                    for (c = 0; c < n; c++)
                    {
                        for(r = 0; r < n - 1; r++)
                        {
                            if (Images[r, c].Type == Images[r + 1, c].Type)
                            {
                                YouLostValue = 1;
                                break;
                            }

                        }
                        if (YouLostValue == 1)
                        {
                          break;
                        }
                    }
                }
                if (YouLostValue == 0)
                {
                    // YouLost is set before the modal box so later ticks skip this check until
                    // StartGame resets it.
                    YouLost = 1;
                    MessageBox.Show("You Lost");
                }
            }
        }

        /// <summary>
        /// Shows the win message the first time any cell holds 2048; the outer break stops the scan
        /// after the first hit.
        /// </summary>
        private void YouWonFunction()
        {
            for (r = 0; r < n; r++)
            {
                for (c = 0; c < n; c++)
                {
                    if (Images[r, c].Type == 2048)
                    {
                        YouWon = 1;
                        MessageBox.Show("You Won");
                        break;
                    }
                }
                if (YouWon == 1)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Drives the game: runs any pending end checks, advances a pending move by one tick, then
        /// redraws. Only one direction flag can be nonzero, because KeyDown accepts a new arrow
        /// only when both are zero.
        /// </summary>
        private void t_Tick(object sender, EventArgs e)
        {

            if (YouLost == 0)
            {
                YouLostFunction();
            }
            if (YouWon == 0)
            {
                YouWonFunction();
            }
            if (ClickedV == -1)
            {
                ClickedUp();
            }
            if (ClickedV == 1)
            {
                ClickedDown();
            }
            if (ClickedH == -1)
            {
                ClickedLeft();
            }
            if (ClickedH == 1)
            {
                ClickedRight();
            }
            
            
            DrawDoubleBuffer();
        }

        /// <summary>
        /// Repaints from the shared buffer so an exposed window is redrawn between ticks.
        /// </summary>
        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            DrawDoubleBuffer();
        }

        /// <summary>
        /// off must exist, and StartGame must fill Images, before any draw reads them.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            off = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            
            StartGame();



        }

        /// <summary>
        /// Starts a game: records the best score, clears all move state, rebuilds the sprite
        /// rectangles and an empty grid for the current n, and places two tiles of value 2.
        /// </summary>
        private void StartGame()
        {
            if (Score > BestScore)
            {
                BestScore = Score;
            }

            Score = 0;

            // Checker is resized with n because it is indexed by row or column.
            Checker = new int[n];
            Moved = 0;
            Create = 0;
            CountC = 0;
            YouLost = 0;
            YouWon = 0;
            ClickedV = 0;
            ClickedH = 0;
            // Fixed positions of each tile value on the sprite sheet; all tiles share the same
            // CellSize-square region.
            rcS_2 = new Rectangle(151, 432, CellSize, CellSize);
            rcS_4 = new Rectangle(272, 432, CellSize, CellSize);
            rcS_8 = new Rectangle(393, 432, CellSize, CellSize);
            rcS_16 = new Rectangle(393, 312, CellSize, CellSize);
            rcS_32 = new Rectangle(272, 312, CellSize, CellSize);
            rcS_64 = new Rectangle(151, 312, CellSize, CellSize);
            rcS_128 = new Rectangle(30, 312, CellSize, CellSize);
            rcS_256 = new Rectangle(30, 191, CellSize, CellSize);
            rcS_512 = new Rectangle(151, 191, CellSize, CellSize);
            rcS_1024 = new Rectangle(272, 191, CellSize, CellSize);
            rcS_2048 = new Rectangle(393, 191, CellSize, CellSize);
            Images = new CActor[n, n];
            int X = XB;
            int Y = YB;

            for (r = 0; r < n; r++)
            {
                X = XB;

                for (c = 0; c < n; c++)
                {
                    // Cells are laid out edge to edge in steps of CellSize pixels, starting at (XB,
                    // YB).
                    Images[r, c] = new CActor(0, new Rectangle(X, Y, CellSize, CellSize));

                    X = X + CellSize;
                }


                Y = Y + CellSize;
            }
            

            
            
           // R.Next(1, n) yields 1 to n-1, so starting tiles never land in row 0 or column 0. With
           // n=3, both tiles come from rows and columns 1 and 2.
           XPos = R.Next(1, n);
           YPos = R.Next(1, n);
           Images[XPos, YPos].rcS = rcS_2;
            Images[XPos, YPos].Type = 2;

            // Draws again until the second position differs from the first in its row or its
            // column.
            while(true)
            {
              int  XPos_2 = R.Next(1, n);
              int YPos_2 = R.Next(1, n);

              if (XPos_2 != XPos || YPos_2 != YPos)
              {
                  Images[XPos_2, YPos_2].rcS = rcS_2;
                  Images[XPos_2, YPos_2].Type = 2;
                  break;
              }
            }


            
            

        }

        /// <summary>
        /// Paints the board: a sprite for each occupied cell, a gray outline for every cell, and
        /// the current and best scores along the top above the grid offset YB.
        /// </summary>
        private void DrawScene(Graphics g2)
        {
            g2.Clear(Color.LightGray);
            Font font = new Font("System", 20);
            SolidBrush SB = new SolidBrush(Color.Black);

            for (r = 0; r < n; r++)
            {
                for (c = 0; c < n; c++)
                {

                    if (Images[r, c].Type != 0)
                    {
                        // Copies the rcS region of the sprite sheet into the cell's screen
                        // rectangle; both are CellSize square.
                        g2.DrawImage(im, Images[r, c].rcD, Images[r, c].rcS, GraphicsUnit.Pixel);
                    }

                    

                    g2.DrawRectangle(Pens.Gray, Images[r, c].rcD.X, Images[r, c].rcD.Y, Images[r, c].rcD.Width, Images[r, c].rcD.Height);
                    g2.DrawString("Score: " + Score, font, SB, 5, 10);
                    g2.DrawString("Best Score: " + BestScore, font, SB, 200, 10);
                }
            }
            // The font and brush are created on every draw and released here.
            font.Dispose();
            SB.Dispose();

        }



        /// <summary>
        /// Renders the whole scene into off first, then copies it to the window in one DrawImage,
        /// so the window never shows a half-drawn frame. Both Graphics objects are disposed after
        /// each call.
        /// </summary>
        private void DrawDoubleBuffer()
        {
            Graphics g = Graphics.FromImage(off);
            DrawScene(g);
            Graphics g2 = this.CreateGraphics();
            g2.DrawImage(off, 0, 0);
            g.Dispose();
            g2.Dispose();

        }
    }
}
