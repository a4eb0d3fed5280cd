/*
 * Reads an install folder from the registry, starts Visual Studio through COM automation, and
 * picks a Toolbox tab, creating one if needed. When a folder was found, it deletes items named
 * SlidingMenu from that tab and adds the .NET components of a DLL under that folder. The registry
 * read must come first, because an empty folder skips the whole add step.
 */
using System;
using EnvDTE;

namespace EvreLia {
    class ToolBoxAdder {
        /// <summary>
        /// Runs the main thread as a single-threaded COM apartment for the DTE automation calls.
        /// </summary>
        [STAThread()]
        static void Main(string[] args) {
           try {
               //从注册表得到安装路径
               string systemFolder = String.Empty;
               Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
               // OpenSubKey returns null for a missing key, so systemFolder stays empty and no
               // item is added later.
               key = key.OpenSubKey("Software\\Syvivik");
               if (key != null) {
                       if (key.GetValue("systemFolder") != null) {
                           systemFolder = (string)key.GetValue("systemFolder");
                       }
               }

               Console.WriteLine("Adding SlidingMenu to your VS.Net IDE ToolBox ...");
               Console.WriteLine("(this window will loose focus and thereafter close itself then done, please be patient)");

               Type type = Type.GetTypeFromProgID("VisualStudio.DTE");
               // The "as" cast gives null instead of throwing if the created object is not a DTE.
               DTE dte = Activator.CreateInstance(type) as DTE;
               Window w = dte.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);  // "{B1E99781-AB81-11D0-B683-00AA00A3EE26}"
               dte.ExecuteCommand("View.PropertiesWindow", "");
               ToolBox tb = (ToolBox)w.Object;
               ToolBoxTabs tbts = tb.ToolBoxTabs;
               ToolBoxTab tbt = null;
               // 先遍历获得要操作的Tab页
               for (int i = 1; i <= tbts.Count; i++) {
                   if (tbts.Item(i).Name == "Web Forms") {
                       tbt = tbts.Item(i);
                       break;
                   }
               }
               // The "Web Forms" tab takes precedence, and "Syvivik" is tried next. A new tab is
               // created only when neither exists.
               if (tbt == null) {  // 如果没有找到，则遍历查找是否创建过自定义的Syvivik Tab页
                   for (int i = 1; i <= tbts.Count; i++) {
                       if (tbts.Item(i).Name == "Syvivik") {
                           tbt = tbts.Item(i);
                           break;
                       }
                   }
               }
               if (tbt == null) {  // 如果再没找到，说明从未创建过，那么建立一个Syvivik自定义Tab页
                   tbt = tbts.Add("Syvivik");
               }
               tbt.Activate();
               ToolBoxItems items = tbt.ToolBoxItems;          // 得到添加后的ToolBoxItem集合(此处返回的是COM上的集合)

               // Config the dll file path
               if (systemFolder != String.Empty) {
                   // Toolbox collections are indexed from 1, so the loop runs from 1 through Count
                   // inclusive.
                   for (int i = 1; i <= items.Count; i++) {
                       if (items.Item(i).Name == "SlidingMenu") {
                           items.Item(i).Delete();
                       }
                   }

                   // For example, systemFolder "C:\X" gives
                   // "C:\X\Syvivik\Prisaza.SlidingMenu.dll".
                   string dllFile = systemFolder + "\\Syvivik\\Prisaza.SlidingMenu.dll";
                   // The DotNETComponent format has Visual Studio load the components from the
                   // assembly at dllFile, under the name "GCMain".
                   items.Add("GCMain", dllFile, vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);
               }

           } catch {
           }
        }

    }
}
