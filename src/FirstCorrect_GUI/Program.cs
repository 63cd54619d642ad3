/*
 * Runs the calibration window's message loop on a single-threaded apartment thread until the
 * window closes.
 */
using System;
using System.Windows.Forms;

namespace FirstCorrect_GUI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form());
        }
    }
}
