// Stand-in for the product's back end: serves only its verify-id endpoint, on 127.0.0.1.
// Accounts come from a plain text file, one a line: the account id, then its queue name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace VerifyIdServer
{
    public class VerifyIdRequest
    {
        public string dictatorEmail { get; set; }
    }

    public static class Program
    {
        // VerifyIdServer PORT ACCOUNTS_FILE
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: VerifyIdServer PORT ACCOUNTS_FILE");
                return 2;
            }
            Start(int.Parse(args[0]), args[1]);
            Console.WriteLine($"verify-id stand-in on http://127.0.0.1:{args[0]}/api/verify-id");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // Loads the accounts and serves them on a background thread until the listener is stopped
        public static HttpListener Start(int port, string accountsFile)
        {
            var queues = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(accountsFile))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                    queues[parts[0]] = parts[1].Trim();
            }

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/api/verify-id/");
            listener.Start();
            new Thread(() => Serve(listener, queues)) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListener listener, Dictionary<string, string> queues)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                HttpListenerResponse response = context.Response;
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();

                string queue = null;
                try
                {
                    VerifyIdRequest request = JsonSerializer.Deserialize<VerifyIdRequest>(body);
                    if (request?.dictatorEmail == null || !queues.TryGetValue(request.dictatorEmail, out queue))
                        response.StatusCode = 404;
                }
                catch (JsonException)
                {
                    response.StatusCode = 400;
                }

                byte[] answer = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { queue }));
                response.ContentType = "application/json";
                response.ContentLength64 = answer.Length;
                response.OutputStream.Write(answer, 0, answer.Length);
                response.Close();
            }
        }
    }
}
