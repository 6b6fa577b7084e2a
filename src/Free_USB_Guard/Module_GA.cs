using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace Free_USB_Guard
{
    internal static class Module_GA
    {
        public static void GA_Send(string my_Page)
        {
            try
            {
                if (Module_USB_Guard.GA_Active_Threads > Module_USB_Guard.GA_Max_Threads)
                {
                    Module_MyFunctions.Update_LOG("[WARNING] GA_Send(" + my_Page + "): too many threads (" + Module_USB_Guard.GA_Active_Threads + ")");
                    return;
                }

                Random randomGenerator = new Random();
                string cid = randomGenerator.Next(100000000, 999999999) + "0";
                int unixTime = checked((int)Math.Round((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds));
                string googleAnalyticsPage = "http://www.google-analytics.com/__utm.gif?utmwv=4.7.2";
                googleAnalyticsPage = googleAnalyticsPage + "&utmn=" + cid + 
                                      "&utmhn=" + Module_USB_Guard.GA_Domain + 
                                      "&utmcs=UTF-8&utmsr=-&utmsc=-&utmul=en-us&utmje=0&utmfl=-&utmdt=-" + 
                                      "&utmhid=" + randomGenerator.Next(1000000000) + 
                                      "&utmr=-&utmp=" + System.Web.HttpUtility.UrlEncode(my_Page) + 
                                      "&utmac=" + Module_USB_Guard.GA_ID + 
                                      "&utmcc=__utma%3D1." + cid + "." + unixTime + "." + unixTime + "." + unixTime + ".2%3B%2B__utmz%3D1." + unixTime + ".1.1.utmcsr%3D(direct)%7Cutmccn%3D(direct)%7Cutmcmd%3D(none)%3B";

                try
                {
                    new Thread(new ParameterizedThreadStart(a => GA_Thread((string)a))) { Priority = ThreadPriority.Normal }.Start(googleAnalyticsPage);
                }
                catch (Exception ex)
                {
                    Module_MyFunctions.Update_LOG("[ERROR] GA_Send.Thread(" + my_Page + "): " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                Module_MyFunctions.Update_LOG("[ERROR] GA_Send(" + my_Page + "): " + ex.Message);
            }
        }

        public static void GA_Track_APP()
        {
            try { GA_Send("/trackApp?ID=" + GA_Generate_APP_ID()); }
            catch { }
        }

        public static void GA_Track(string my_TrackCode, string my_ValueData = "")
        {
            if (my_ValueData != "")
            {
                my_ValueData = "&VDT=" + my_ValueData;
            }

            try { GA_Send("/track" + my_TrackCode + "?ID=" + GA_Generate_APP_ID() + my_ValueData); }
            catch { }
        }

        public static void GA_Report_LOG(string my_LOG)
        {
            try { GA_Send("/reportAPP?ID=" + GA_Generate_APP_ID() + "&LOG=" + my_LOG.Replace(" ", "_")); }
            catch { }
        }

        public static void GA_Report_ERR(string my_LOG)
        {
            try { GA_Send("/reportERR?ID=" + GA_Generate_APP_ID() + "&LOG=" + my_LOG.Replace(" ", "_")); }
            catch { }
        }

        private static string GA_Generate_APP_ID()
        {
            try
            {
                string myReturn;
                string CL_TAG = "";

                if (Module_MyFunctions.DAT_Command | Module_MyFunctions.DAT_Autostart)
                {
                    CL_TAG = "CL";
                }

                myReturn = Module_USB_Guard.PRG_Name.Replace(" ", "") + CL_TAG + "_" + Module_USB_Guard.PRG_Version;

                if (Module_Donate.PRG_Donate)
                {
                    myReturn += ".D";
                }

                return myReturn;
            }
            catch
            {
                return "";
            }
        }

        private static void GA_Thread(string my_URL)
        {
            try
            {
                int errorCount = 0;
                Interlocked.Increment(ref Module_USB_Guard.GA_Active_Threads);

                while (true)
                {
                    if (Module_MyFunctions.PRG_Exit == true)
                    {
                        return;
                    }

                    errorCount += 1;

                    WebClient webClient = new WebClient();
                    byte[] htmlData = null;
                    webClient.Headers.Add(HttpRequestHeader.UserAgent, "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/34.0.1847.116 Safari/537.36");

                    try { htmlData = webClient.DownloadData(my_URL); }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("404"))
                        {
                            throw new Exception("404 not found");
                        }
                        else if (ex.Message.Contains("503"))
                        {
                            throw new Exception("503 too many requests");
                        }
                        else if (ex.Message.Contains("407"))
                        {
                            // Proxy error. Exit loop.
                            break;
                        }
                    }
                    finally { webClient.Dispose(); }

                    if (htmlData != null)
                    {
                        break;
                    }

                    if (errorCount > 2)
                    {
                        throw new Exception("timeout");
                    }

                    Thread.Sleep(500);
                    Application.DoEvents();
                }

                Interlocked.Decrement(ref Module_USB_Guard.GA_Active_Threads);
            }
            catch (Exception ex)
            {
                Module_MyFunctions.Update_LOG("ERROR [GA_Thread(" + my_URL + ")] [" + ex.Message + "] " + ex.StackTrace);
                Interlocked.Decrement(ref Module_USB_Guard.GA_Active_Threads);
            }
        }
    }
}
