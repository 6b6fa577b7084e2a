using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;

namespace Free_USB_Guard
{
    public class Module_GA_Tests
    {
        private const int GA_Port = 18089;
        private static readonly string LOG_File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Free_USB_Guard.log");
        private static readonly string APP_ID = "FreeUSBGuard_" + Module_USB_Guard.PRG_Version;

        static Module_GA_Tests()
        {
            File.Delete(LOG_File);
            GA_Collector.Start(GA_Port);
        }

        public Module_GA_Tests()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + GA_Port);
        }

        private static bool Wait(Func<bool> my_Check)
        {
            for (int i = 0; i < 100 && !my_Check(); i++)
            {
                Thread.Sleep(100);
            }

            return my_Check();
        }

        private static bool Sent(string my_Page)
        {
            return Wait(() => GA_Collector.Hits.Contains(Module_USB_Guard.GA_ID + " " + my_Page));
        }

        private static bool Logged(string my_Text)
        {
            return Wait(() =>
            {
                try { return File.ReadAllText(LOG_File).Contains(my_Text); }
                catch (IOException) { return false; }
            });
        }

        [Fact]
        public void Start_Is_Tracked()
        {
            Module_GA.GA_Track_APP();
            Assert.True(Sent("/trackApp?ID=" + APP_ID));
        }

        [Fact]
        public void Event_Is_Tracked_With_Value_Only_When_Given()
        {
            Module_GA.GA_Track("Protect", "E");
            Module_GA.GA_Track("Eject");
            Assert.True(Sent("/trackProtect?ID=" + APP_ID + "&VDT=E"));
            Assert.True(Sent("/trackEject?ID=" + APP_ID));
        }

        [Fact]
        public void Log_And_Error_Are_Reported_With_Spaces_As_Underscores()
        {
            Module_GA.GA_Report_LOG("USB drive blocked");
            Module_GA.GA_Report_ERR("Drive not found");
            Assert.True(Sent("/reportAPP?ID=" + APP_ID + "&LOG=USB_drive_blocked"));
            Assert.True(Sent("/reportERR?ID=" + APP_ID + "&LOG=Drive_not_found"));
        }

        [Fact]
        public void ID_Tells_Command_Autostart_And_Donate()
        {
            Module_MyFunctions.DAT_Command = true;
            Module_GA.GA_Track("Command");
            Module_MyFunctions.DAT_Command = false;
            Module_MyFunctions.DAT_Autostart = true;
            Module_GA.GA_Track("Autostart");
            Module_MyFunctions.DAT_Autostart = false;
            Module_Donate.PRG_Donate = true;
            Module_GA.GA_Track("Donate");
            Module_Donate.PRG_Donate = false;
            Assert.True(Sent("/trackCommand?ID=FreeUSBGuardCL_" + Module_USB_Guard.PRG_Version));
            Assert.True(Sent("/trackAutostart?ID=FreeUSBGuardCL_" + Module_USB_Guard.PRG_Version));
            Assert.True(Sent("/trackDonate?ID=" + APP_ID + ".D"));
        }

        [Fact]
        public void Too_Many_Threads_Send_Nothing()
        {
            int active = Module_USB_Guard.GA_Active_Threads;
            Module_USB_Guard.GA_Active_Threads = Module_USB_Guard.GA_Max_Threads + 1;
            Module_GA.GA_Track("Capped");
            Module_USB_Guard.GA_Active_Threads = active;
            Module_GA.GA_Track("After_Cap");
            Assert.True(Logged("[WARNING] GA_Send(/trackCapped?ID=" + APP_ID + "): too many threads (" + (Module_USB_Guard.GA_Max_Threads + 1) + ")"));
            Assert.True(Sent("/trackAfter_Cap?ID=" + APP_ID));
            Assert.DoesNotContain(GA_Collector.Hits, a => a.Contains("/trackCapped"));
        }

        [Fact]
        public void Unreachable_Server_Logs_Timeout()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + (GA_Port + 1));
            Module_GA.GA_Report_ERR("No server");
            Assert.True(Logged("] [timeout]"));
        }
    }
}
