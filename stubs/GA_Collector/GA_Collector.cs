// Stand-in for the Google Analytics server, which can't be reached here: the HTTP proxy of the module's
// requests, it records and prints the account (utmac) and page (utmp) of each /__utm.gif hit and answers a GIF.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading;

namespace Free_USB_Guard
{
    public static class GA_Collector
    {
        public static ConcurrentQueue<string> Hits = new ConcurrentQueue<string>();

        private static readonly byte[] GA_Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");

        public static void Start(int my_Port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + my_Port + "/");
            listener.Start();

            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();

                    if (context.Request.Url.AbsolutePath == "/__utm.gif")
                    {
                        string hit = context.Request.QueryString["utmac"] + " " + context.Request.QueryString["utmp"];
                        Hits.Enqueue(hit);
                        Console.WriteLine(hit);
                        context.Response.ContentType = "image/gif";
                        context.Response.OutputStream.Write(GA_Gif, 0, GA_Gif.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }

                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
