// Stand-in for the Global Server (licence server): plain HTTP on 127.0.0.1 that always refuses.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace LicenseServer
{
    public static class Program
    {
        private const string Refusal = "Access denied.";

        // Usage: LicenseServer.exe [port]; the global-server-config's ServicesEndpoint points here.
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 27080;
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("Licence server stand-in on 127.0.0.1:{0}", port);
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            if (context.Request.HttpMethod != "POST")
            {
                // The app's reachability check expects 501 for a GET.
                Console.WriteLine("{0} {1} -> 501", context.Request.HttpMethod, context.Request.Url.AbsolutePath);
                response.StatusCode = (int) HttpStatusCode.NotImplemented;
                response.Close();
                return;
            }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var form = HttpUtility.ParseQueryString(body);
            Console.WriteLine("POST module={0} operation={1} params={2} -> FAIL", form["module"], form["operation"], string.Join(",", form.AllKeys));
            // The commands read a JSON object in UTF-16 little-endian; a FAIL key carries the refusal.
            var bytes = Encoding.Unicode.GetBytes("{\"FAIL\":\"" + Refusal + "\"}");
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
