/*
 * Opens one fixed web address through the shell when started, then exits.
 */
using System;
using System.Diagnostics;

namespace IEShortcutSlidingMenu
{
    class ShortcutSlidingMenu
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Ignores any command-line arguments.
            Process.Start("http://www.vendor.example/?product=slidingmenu");
        }
    }
}
