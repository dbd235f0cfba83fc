// Stand-in for the licence server that LicenseService.Manager asks for a licence. It always refuses:
// every request is answered 403 Forbidden, so no run ever gets a licence from it.
using System;
using System.Net;

namespace LicenseServer
{
    public static class LicenseServer
    {
        public static int requests = 0;
        private static HttpListener listener;

        public static void start(string prefix)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            listener.BeginGetContext(refuse, null);
        }

        public static void stop()
        {
            listener.Close();
        }

        private static void refuse(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
            }
            catch (Exception)
            {
                return;
            }
            listener.BeginGetContext(refuse, null);
            requests++;
            Console.WriteLine("{0} {1}: refused (403)", context.Request.HttpMethod, context.Request.Url);
            context.Response.StatusCode = 403;
            context.Response.Close();
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5005/";
            start(prefix);
            Console.WriteLine("Licence server stand-in refusing every request on " + prefix + " (Ctrl+C to stop)");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
