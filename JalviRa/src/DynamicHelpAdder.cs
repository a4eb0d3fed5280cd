/*
 * Reads install folders from a registry key under HKLM and copies one XML dynamic-help file into
 * the XMLLinks\1033 folder of a single Visual Studio .NET IDE, preferring the 2003 folder; if the
 * key, a value, a folder or the source file is missing, it does nothing.
 */
using System;
using Microsoft.Win32;
using System.IO;


namespace JalviRa
{
	class DynamicHelpAdder
	{

		[STAThread]
		static void Main(string[] args)
		{
			Console.WriteLine("Adding dynamic help for the SlidingMenu to your VS.Net IDE ...");
			Console.WriteLine("(this window will close then done, please be patient)");

			//get root registry key
			RegistryKey rkroot = Registry.LocalMachine;
			// One-argument OpenSubKey opens read-only and yields null for an absent key, which the
			// next test handles.
			rkroot = rkroot.OpenSubKey(@"Software\Syvivik");

			if (rkroot != null && rkroot.GetValue("programFilesFolder") != null)
			{

				string programFilesPath = (string)rkroot.GetValue("programFilesFolder");
				// Plain concatenation, so programFilesFolder must end in a backslash, e.g.
				// "C:\Program Files\" plus the IDE folder name.
				string vsNETBasePath = programFilesPath + "Microsoft Visual Studio .NET" + @"\Common7\IDE\HTML\XMLLinks\1033\";
				string vsNET2003BasePath = programFilesPath + "Microsoft Visual Studio .NET 2003" + @"\Common7\IDE\HTML\XMLLinks\1033\";

				//check if vs.Net 2003 is installed
				if (Directory.Exists(vsNET2003BasePath))
				{
					// systemFolder must likewise end with a backslash.
					string sourceBasePath =  (string)rkroot.GetValue("systemFolder")  + @"Syvivik\";

					//check if source path exists
					if (Directory.Exists(sourceBasePath))
					{
						string sourceFile = sourceBasePath + "wm_slidingmenu_dynamichelp.xml";
						
						if (File.Exists(sourceFile))
						{
							string destinationFile = vsNET2003BasePath + "wm_slidingmenu_dynamichelp.xml";

							// Overwrite is true, replacing any earlier copy.
							File.Copy(sourceFile, destinationFile, true);

						}
					}

				}
				else if (Directory.Exists(vsNETBasePath))
				{
					string sourceBasePath =  (string)rkroot.GetValue("systemFolder")  + @"Syvivik\";

					//check if source path exists
					if (Directory.Exists(sourceBasePath))
					{
						string sourceFile = sourceBasePath + "wm_slidingmenu_dynamichelp.xml";

						if (File.Exists(sourceFile))
						{
							string destinationFile = vsNETBasePath + "wm_slidingmenu_dynamichelp.xml";

							File.Copy(sourceFile, destinationFile, true);

						}
					}

				}

			}
		}

	}
}
