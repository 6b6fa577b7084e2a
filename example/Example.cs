namespace Free_USB_Guard
{
    internal static class Example
    {
        public static void Main(string[] args)
        {
            Module_MyFunctions.DAT_Command = args.Length > 0;

            Module_GA.GA_Track_APP();
            Module_GA.GA_Track("Protect", "E");
            Module_GA.GA_Track("Eject");
            Module_GA.GA_Report_LOG("USB drive blocked");
            Module_GA.GA_Report_ERR("Drive not found");
        }
    }
}
