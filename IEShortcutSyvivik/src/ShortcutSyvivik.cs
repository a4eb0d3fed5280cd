/*
 * Passes one fixed web address to Process.Start, then exits.
 */
using System;

namespace IEShortcutSyvivik
{
    class ShortcutSyvivik
    {
        [STAThread]
		static void Main(string[] args)
		{
			System.Diagnostics.Process.Start("http://www.vendor-site.example/");
		}
    }
}
