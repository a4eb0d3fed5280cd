/*
 * A static constructor reads four scripts embedded in the assembly into static builders, and the
 * getters return their text to every caller. The shared working script and the downlevel script
 * lose everything from "//" to the end of each line, their lines are joined without breaks and
 * tabs are removed. After that the ##comment## and ##newline## placeholders become "//" and CRLF.
 * The startup and global scripts are kept verbatim.
 */
using System;
using System.Web.UI.Design;
using System.Text;
using System.IO;

namespace Prisaza.Controls.Menues
{
	/// <summary>
	/// Loads and holds the embedded client scripts.
	/// </summary>
	public class ClientScript
	{	
		private static System.Text.StringBuilder sbWMGlobalScript = new System.Text.StringBuilder("");
		private static System.Text.StringBuilder sbStartupScript = new System.Text.StringBuilder("");
		private static System.Text.StringBuilder sbWorkingScriptShared = new System.Text.StringBuilder("");
		private static System.Text.StringBuilder sbDownlevelShared = new System.Text.StringBuilder("");

		static ClientScript()
		{
			// While this stays false, comments are stripped and lines are joined. When true,
			// comments and tabs are kept and each line ends with CRLF.
			bool bNeedDebuging = false;
			//i want to rip away all the '//' comments
			System.Reflection.Assembly thisAssembly;
			thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			if( thisAssembly != null )
			{
				const string workingScriptSharedResource = "Prisaza.Controls.Menues.ClientWorkingScriptShared.js";
				const string startupScriptResource = "Prisaza.Controls.Menues.ClientStartupScript.js";
				const string wmGlobalScriptResource = "Prisaza.Controls.Menues.ClientWMGlobalScript.js";
				const string downlevelSharedResource = "Prisaza.Controls.Menues.ClientScriptDownlevelShared.js";
				System.IO.Stream textStream = thisAssembly.GetManifestResourceStream(workingScriptSharedResource);
				StreamReader reader = new StreamReader(textStream);
				reader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
				// Read the full text
				string tmp;
				int pos;
				while (reader.Peek()>-1)
				{
					tmp = reader.ReadLine();
					// For example, "var a=1; // note" becomes "var a=1; ".
					pos = tmp.IndexOf("//");
					if(pos>-1 && !bNeedDebuging)
						tmp = tmp.Remove(pos, tmp.Length-pos);
					if(bNeedDebuging)
						tmp += "\r\n";
						
					sbWorkingScriptShared.Append(tmp);
				}
				if(!bNeedDebuging)
					sbWorkingScriptShared.Replace("\t", "");
				// The placeholders are restored only after stripping and joining. That way a "//"
				// or line break the script really needs survives both steps.
				sbWorkingScriptShared.Replace("##comment##", "//");
				sbWorkingScriptShared.Replace("##newline##", "\r\n");

				reader.Close();
				textStream.Close();

				System.IO.Stream textStream2 = thisAssembly.GetManifestResourceStream(startupScriptResource);
				StreamReader reader2 = new StreamReader(textStream2);
				reader2.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

				sbStartupScript.Append(reader2.ReadToEnd());

				reader2.Close();
				textStream2.Close();

				System.IO.Stream textStream3 = thisAssembly.GetManifestResourceStream(wmGlobalScriptResource);
				StreamReader reader3 = new StreamReader(textStream3);
				reader3.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

				sbWMGlobalScript.Append(reader3.ReadToEnd());

				reader3.Close();
				textStream3.Close();

				System.IO.Stream textStream4 = thisAssembly.GetManifestResourceStream(downlevelSharedResource);
				StreamReader reader4 = new StreamReader(textStream4);
				reader4.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                // Read the full text
				while (reader4.Peek()>-1)
				{
					// The downlevel script gets the same stripping, but it has no debug switch.
					tmp = reader4.ReadLine();
					pos = tmp.IndexOf("//");
					if(pos>-1)
						tmp = tmp.Remove(pos, tmp.Length-pos);
					sbDownlevelShared.Append(tmp);
					sbDownlevelShared.Replace("\t", "");
					sbDownlevelShared.Replace("##comment##", "//");
					sbDownlevelShared.Replace("##newline##", "\r\n");
				}

				reader4.Close();
				textStream4.Close();
			}
		}

		public static string GetWMGlobalScript()
		{
			return sbWMGlobalScript.ToString();
		}
		public static string GetStartupScript()
		{
			return sbStartupScript.ToString();
		}
		public static string GetWorkingScriptShared()
		{
			return sbWorkingScriptShared.ToString();
		}
		public static string GetDownlevelShared()
		{
			return sbDownlevelShared.ToString();
		}
		/// <summary>
		/// Always returns an empty string.
		/// </summary>
		public static string GetWorkingScriptInstance()
		{
			return "";

		}		
	}
}
