// Stand-in of the game's highscore server: the two PHP scripts behind Highscore's GetHighscoreUrl
// (gethighscore.php) and PostScoreUrl (postscore.php). Listens on 127.0.0.1 only; the table is kept in memory.
// Run: dotnet run --project stubs/HighscoreServer [port] [secret]  (or env HIGHSCORE_PORT, HIGHSCORE_SECRET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

namespace HighscoreServer
{
    public static class Server
    {
        class Row
        {
            public string Photo, Name, Monet;
            public long Score;
        }

        // Starts serving http://127.0.0.1:port/ on a background thread; Close() or Dispose() stops it.
        public static HttpListener Start(int port, string secret)
        {
            var rows = new Dictionary<string, Row>();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var thread = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    try { Handle(context, rows, secret); }
                    catch (Exception e) { Console.Error.WriteLine(e.Message); }
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        static void Handle(HttpListenerContext context, Dictionary<string, Row> rows, string secret)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var form = HttpUtility.ParseQueryString(body);
            string path = context.Request.Url.AbsolutePath;
            var answer = new StringBuilder();
            if (path.EndsWith("gethighscore.php"))
            {
                int limit = int.Parse(form["limit"] ?? "0");
                foreach (var row in rows.OrderByDescending(r => r.Value.Score).Take(limit))
                {
                    answer.Append(row.Value.Photo + "\n" + row.Value.Name + "\n" + row.Value.Score + "\n" + row.Value.Monet + "\n" + row.Key + "\n");
                }
            }
            else if (path.EndsWith("postscore.php"))
            {
                string input = form["vk_id"] + form["vk_photo"] + form["score"] + form["monet"] + form["visits"] + secret;
                if (form["hash"] == Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(input))))
                {
                    long score = long.Parse(form["score"]);
                    Row row;
                    if (!rows.TryGetValue(form["vk_id"], out row))
                    {
                        row = new Row { Score = score };
                        rows[form["vk_id"]] = row;
                    }
                    row.Score = Math.Max(row.Score, score);
                    row.Name = form["vk_name"];
                    row.Photo = form["vk_photo"];
                    row.Monet = form["monet"];
                    answer.Append("done");
                }
                else
                {
                    answer.Append("wrong hash");
                }
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("HIGHSCORE_PORT") ?? "8765");
            string secret = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("HIGHSCORE_SECRET") ?? "YOUR_SECRET_KEY";
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            using (Server.Start(port, secret))
            {
                Console.WriteLine("Highscore server listening on http://127.0.0.1:" + port + "/ (gethighscore.php, postscore.php)");
                stop.WaitOne();
            }
        }
    }
}
