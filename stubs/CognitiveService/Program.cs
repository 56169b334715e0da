/*
 * Stand-in for the cognitive (PIS) web service that 005's PixCognitive talks to over HTTP.
 * Usage: mono CognitiveService.exe [port]   (default 8765; listens on http://localhost:port/ only)
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CognitiveService
{
    class Program
    {
        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            var prefix = "http://localhost:" + port + "/";
            var store = new Store();
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("CognitiveService listening on " + prefix);

            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                int status;
                string answer;
                try
                {
                    status = store.Handle(request.HttpMethod, request.Url, request.Headers["X-PIS-Client-Id"], body, out answer);
                }
                catch (Exception ex)
                {
                    status = 400;
                    answer = ex.Message;
                }
                Console.WriteLine("{0} {1} -> {2} {3}", request.HttpMethod, request.Url.PathAndQuery, status, status == 200 ? "" : answer);

                var bytes = Encoding.UTF8.GetBytes(answer ?? "");
                context.Response.StatusCode = status;
                context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
