// Stand-in for the maker's horoscope web service and feedback endpoint: accounts (sign up, e-mail verification, sign in,
// forgot password, get user), birth records per member (list, add, delete) and feedback. Data is kept in memory; it listens
// on 127.0.0.1 on the port given (0 for any free port) and prints the address, and the e-mails it would send.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

static class HoroscopeService
{
    sealed class Account
    {
        public string Name, Email, Password, Token;
        public bool Verified;
        public long MemberId;
        public List<Dictionary<string, object>> Records = new List<Dictionary<string, object>>();
    }

    static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
    static readonly List<string> feedback = new List<string>();
    static long nextId = 1;
    static string address;

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 0;
        if (port == 0)
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        address = $"http://127.0.0.1:{port}/";
        var listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Console.WriteLine("listening on " + address);
        while (true)
        {
            var context = listener.GetContext();
            try { Handle(context); }
            catch (Exception e) { Reply(context, 500, new { error = true, message = e.Message }); }
        }
    }

    static NameValueCollection Form(HttpListenerRequest request)
    {
        var form = HttpUtility.ParseQueryString(request.Url.Query);
        if (request.HasEntityBody)
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                form.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
        return form;
    }

    static void Reply(HttpListenerContext context, int status, object body)
    {
        var bytes = Encoding.UTF8.GetBytes(body as string ?? JsonSerializer.Serialize(body));
        context.Response.StatusCode = status;
        context.Response.ContentType = body is string ? "text/plain" : "application/json";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    static object Ok(object data = null) => new { error = false, data };
    static object Error(string message) => new { error = true, message, data = (object)null };

    static void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var form = Form(request);
        string email = form["Email"] ?? "";
        accounts.TryGetValue(email, out var account);
        lock (accounts)
            switch ((request.HttpMethod, request.Url.AbsolutePath.TrimEnd('/')))
            {
                case ("POST", "/users"):
                    if (account != null) { Reply(context, 200, Error("This e-mail is already registered")); return; }
                    account = new Account { Name = form["Name"], Email = email, Password = form["Password"], Token = Guid.NewGuid().ToString("N"), MemberId = nextId++ };
                    accounts[email] = account;
                    Console.WriteLine($"[mail] to {email}: verify your account at {address}users/verify?Email={HttpUtility.UrlEncode(email)}&Token={account.Token}");
                    Reply(context, 200, Ok());
                    return;
                case ("GET", "/users/verify"):
                    if (account == null || account.Token != form["Token"]) { Reply(context, 404, "This verification link is not valid."); return; }
                    account.Verified = true;
                    Reply(context, 200, "Your account is verified.");
                    return;
                case ("GET", "/users/exists"):
                    Reply(context, 200, Ok(account != null));
                    return;
                case ("GET", "/users"):
                    Reply(context, 200, account == null ? Error("No such account")
                        : Ok(new { account.Name, account.Email, account.Password, account.Verified }));
                    return;
                case ("POST", "/users/password"):
                    Reply(context, 200, account == null ? Error("No such account") : Ok(account.Password == form["Password"]));
                    return;
                case ("POST", "/users/forgotpassword"):
                    if (account == null) { Reply(context, 200, Error("No such account")); return; }
                    account.Token = Guid.NewGuid().ToString("N");
                    Console.WriteLine($"[mail] to {email}: reset your password at {address}users/reset?Email={HttpUtility.UrlEncode(email)}&Token={account.Token}");
                    Reply(context, 200, Ok());
                    return;
                case ("GET", "/birthrecords"):
                    Reply(context, 200, account == null ? Error("No such account") : Ok(account.Records));
                    return;
                case ("POST", "/birthrecords"):
                    if (account == null) { Reply(context, 200, Error("No such account")); return; }
                    if (!account.Records.Any(r => string.Equals((string)r["Name"], form["Name"], StringComparison.OrdinalIgnoreCase)))
                        account.Records.Add(new Dictionary<string, object>
                        {
                            ["ID"] = nextId++, ["Name"] = form["Name"], ["City"] = form["City"], ["Country"] = form["Country"],
                            ["Latitude"] = double.Parse(form["Latitude"], System.Globalization.CultureInfo.InvariantCulture),
                            ["Longitude"] = double.Parse(form["Longitude"], System.Globalization.CultureInfo.InvariantCulture),
                            ["GMT"] = double.Parse(form["GMT"], System.Globalization.CultureInfo.InvariantCulture), ["MemberID"] = account.MemberId,
                            ["Gender"] = bool.Parse(form["Gender"]), ["TimeCorrection"] = 0, ["BirthDate"] = form["BirthDate"],
                        });
                    Reply(context, 200, Ok());
                    return;
                case ("DELETE", "/birthrecords"):
                    if (account == null) { Reply(context, 200, Error("No such account")); return; }
                    account.Records.RemoveAll(r => string.Equals((string)r["Name"], form["Name"], StringComparison.OrdinalIgnoreCase));
                    Reply(context, 200, Ok());
                    return;
                case ("POST", "/api/feedback"):
                    if (string.IsNullOrEmpty(form["message"])) { Reply(context, 200, new { result = false }); return; }
                    feedback.Add(form["message"]);
                    Console.WriteLine($"[feedback] {form["appname"]}: {form["message"]}");
                    Reply(context, 200, new { result = true });
                    return;
                default:
                    Reply(context, 404, Error("Not found"));
                    return;
            }
    }
}
