using System;
using System.Windows.Forms;

namespace MiniGame
{
    /// <summary>
    /// Entry point class that starts the game window.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the game form is closed.
            Application.Run(new Form1());
        }
    }
}
