// Stand-in for the game's server: answers the menu's forms from a JSON data file, kept in memory.
using System.Net;
using System.Text.Json.Nodes;
using System.Web;

public static class GameServer {

    static void Main(string[] args) {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        Start(port, args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json"));
        Console.WriteLine($"Game server on http://localhost:{port}/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string dataFile) {
        JsonNode data = JsonNode.Parse(File.ReadAllText(dataFile)), strings = data["Strings"];
        data.AsObject().Remove("Strings");
        List<DateTime> logins = new();
        HttpListener listener = new();
        listener.Prefixes.Add($"http://localhost:{port}/");
        listener.Start();
        void Answer(HttpListenerContext context) {
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            string page = context.Request.Url.AbsolutePath;
            DateTime now = DateTime.UtcNow;
            int days = (8 - (int)now.DayOfWeek) % 7;
            if (page == "/login.php") logins.Add(now);
            string answer = page switch {
                "/login.php" => data.ToJsonString(),
                "/stat.php" => logins.Count(t => t > now.AddMinutes(-15)).ToString(),
                // The season ends on Monday 00:00 UTC.
                "/timeinfo.php" => ((int)(now.Date.AddDays(days == 0 ? 7 : days) - now).TotalMinutes).ToString(),
                "/achievements.php" => (string)(data["User"]["achievements"] = form["ach"]),
                "/changeavatar.php" => (string)(data["User"]["avatar"] = form["avatar"]),
                "/strings.php" => strings[form["lang"] ?? ""]?.ToJsonString(),
                _ => null
            };
            context.Response.StatusCode = answer == null ? 404 : 200;
            using (StreamWriter writer = new StreamWriter(context.Response.OutputStream)) writer.Write(answer);
        }
        new Thread(() => {
            while (listener.IsListening) {
                try { Answer(listener.GetContext()); } catch (Exception) { }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }
}
