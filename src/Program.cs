/*
 * Runs formTimeCard as the main window; closing it ends the program.
 */
using System;
using System.Windows.Forms;

namespace TimeCard
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new formTimeCard());
        }
    }
}
