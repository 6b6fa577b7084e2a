namespace Free_USB_Guard
{
    internal static class Module_USB_Guard
    {
        public static string PRG_Name = "Free USB Guard";
        public static string PRG_Version = "1.0";

        // Placeholders: the program's Google Analytics account and host are not in this source.
        public static string GA_ID = "UA-00000000-1";
        public static string GA_Domain = "free-usb-guard.local";
        public static int GA_Max_Threads = 10;
        public static int GA_Active_Threads = 0;
    }
}
