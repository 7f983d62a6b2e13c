/*
 * Starts the client: runs its main window on a single-threaded apartment thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace CALVITRO.FIC.Client
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FrmClient());
        }
    }
}
