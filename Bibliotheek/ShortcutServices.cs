using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Bibliotheek
{
    // The Windows CE shortcut that starts the program with Windows, straight to the tray.
    public static class ShortcutServices
    {
        private static String ShortcutPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "MyMissedCallReminder.lnk"); }
        }

        public static bool AutoStartUpShortcutExists()
        {
            return File.Exists(ShortcutPath);
        }

        // The program that asks is the one that the shortcut starts, with an argument.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateAutostartShortcut()
        {
            String target = "\"" + Assembly.GetCallingAssembly().Location + "\" startup";
            File.WriteAllText(ShortcutPath, target.Length + "#" + target);
        }

        public static void DeleteAutostartShortcut()
        {
            File.Delete(ShortcutPath);
        }
    }
}
