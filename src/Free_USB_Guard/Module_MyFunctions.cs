using System;
using System.IO;

namespace Free_USB_Guard
{
    internal static class Module_MyFunctions
    {
        public static bool DAT_Command = false;
        public static bool DAT_Autostart = false;
        public static bool PRG_Exit = false;

        private static readonly object LOG_Lock = new object();

        public static void Update_LOG(string my_Text)
        {
            lock (LOG_Lock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Free_USB_Guard.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + my_Text + Environment.NewLine);
            }
        }
    }
}
