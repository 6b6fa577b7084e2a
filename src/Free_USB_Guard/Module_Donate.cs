namespace Free_USB_Guard
{
    internal static class Module_Donate
    {
        public static bool PRG_Donate = false;
    }
}
