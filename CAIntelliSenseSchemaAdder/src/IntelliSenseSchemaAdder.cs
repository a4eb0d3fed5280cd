/*
 * Copies an XSD schema from a folder under a registry-recorded system folder into a Visual Studio
 * .NET XML schema folder. Both paths are built by plain string concatenation of registry values.
 * At most one target is written. A missing key, value, folder or source file ends the run without
 * copying.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace CAIntelliSenseSchemaAdder
{
	/// <summary>
	/// Augumentes IntelliSense in web forms visual studio to work properly over
	/// sliding menu
	/// the xsd file will be copied to the folder  C:\Program Files\Microsoft Visual Studio .NET\Common7\Packages\schemas\xml
	/// </summary>
	class IntelliSenseSchemaAdder
	{
		[STAThread]
		static void Main(string[] args)
		{
			string schemaFilename = "wm_SlidingMenu_v2_0_IntelliSense.xsd";
			Console.WriteLine("Adding IntelliSense Schema file for Web Forms HTML-view ...");
			Console.WriteLine("(this window will close then done, please be patient)");
              
			RegistryKey k = Registry.LocalMachine;
            
			// OpenSubKey returns null for an absent key and opens it read-only; the null check
			// below guards every later GetValue.
			k = k.OpenSubKey("Software\\Syvivik");
			if (k != null && k.GetValue("programFilesFolder") != null)
			{
				string programFilesFolder = (string)k.GetValue("programFilesFolder");
				// The value is concatenated directly, so it must already end with a separator:
				// "D:\Apps\" yields "D:\Apps\Microsoft Visual Studio .NET\Common7\...\xml\".
				string vsNetFolder = programFilesFolder + "Microsoft Visual Studio .NET" + Path.DirectorySeparatorChar +
					"Common7" + Path.DirectorySeparatorChar + "Packages" + Path.DirectorySeparatorChar + "schemas" + 
					Path.DirectorySeparatorChar + "xml" + Path.DirectorySeparatorChar;
				string vsNet2003Folder = programFilesFolder + "Microsoft Visual Studio .NET 2003" + Path.DirectorySeparatorChar +
					"Common7" + Path.DirectorySeparatorChar + "Packages" + Path.DirectorySeparatorChar + "schemas" + 
					Path.DirectorySeparatorChar + "xml" + Path.DirectorySeparatorChar;

				
				//
				// copy the xsd file to the vs.net 2003 schemas folder
				//
				if (Directory.Exists(vsNet2003Folder))
				{
					if (k.GetValue("systemFolder") != null)
					{
						string syvivikSysFolder = (string)k.GetValue("systemFolder") + "Syvivik" + Path.DirectorySeparatorChar;
						if (Directory.Exists(syvivikSysFolder))
						{
							string src = syvivikSysFolder + schemaFilename;
							if (File.Exists(src))
							{
								string dst = vsNet2003Folder + schemaFilename;
								// Passing true lets a rerun overwrite an existing schema instead
								// of throwing.
								File.Copy(src, dst, true);
							}
						}
					}
				}
				//
				// otherwise the same procedure for the vs.net schemas folder
				//
				else if (Directory.Exists(vsNetFolder))
				{
					if (k.GetValue("systemFolder") != null)
					{
						string syvivikSysFolder = (string)k.GetValue("systemFolder") + "Syvivik" + Path.DirectorySeparatorChar;
						if (Directory.Exists(syvivikSysFolder))
						{
							string src = syvivikSysFolder + schemaFilename;
							if (File.Exists(src))
							{
								string dst = vsNetFolder + schemaFilename;
								File.Copy(src, dst, true);
							}
						}
					}
				}
			}
		}
	}
}
