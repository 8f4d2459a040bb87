// Stand-in for the trading-platform server that BidApiClient talks to, which cannot be had here: a console
// program that answers BidApiClient's requests from the accounts, sections and bidder files in data/, on
// http://127.0.0.1:PORT/ (PORT is the first argument, 8090 by default). SMS codes are written to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Core.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TenderServer
{
    /// <summary>
    /// Loads the account and section arrays once, when the class is first used. It then answers
    /// each request on a thread-pool thread. GETs are routed by path prefix to version records,
    /// bidder tars and installers, and every POST body is parsed as a JSON object and dispatched by
    /// path. Login only succeeds after SendCode has stored a code for the account's phone, and the
    /// token it returns is what ProjectList and BidderMaker ProjectDetail require. Codes and Tokens
    /// are shared by all request threads and are only touched under their own locks. JSON answers
    /// carry Status, Message and Data, and file answers start from a Range header's first byte.
    /// </summary>
    internal static class Program
    {
        private static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        private static readonly JArray Accounts = JArray.Parse(File.ReadAllText(Path.Combine(DataDir, "accounts.json")));
        private static readonly JArray Sections = JArray.Parse(File.ReadAllText(Path.Combine(DataDir, "sections.json")));

        /// <summary>
        /// The last code made for each phone, and the account behind each token given at login.
        /// </summary>
        private static readonly Dictionary<string, string> Codes = new Dictionary<string, string>();
        private static readonly Dictionary<string, JObject> Tokens = new Dictionary<string, JObject>();
        private static readonly Random Random = new Random();

        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"TenderServer listening on http://127.0.0.1:{port}/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            Console.WriteLine($"{context.Request.HttpMethod} {path}");
            try
            {
                if (context.Request.HttpMethod == "GET" && path.StartsWith("/file/api/upgrade/", StringComparison.Ordinal))
                {
                    Version(context, path.Substring("/file/api/upgrade/".Length));
                }
                else if (context.Request.HttpMethod == "GET" && path.StartsWith("/file/bidder/", StringComparison.Ordinal))
                {
                    string[] parts = path.Substring("/file/bidder/".Length).Split('/');
                    BidderFile(context, parts[0], Path.GetFileNameWithoutExtension(parts.Last()));
                }
                else if (context.Request.HttpMethod == "GET" && path.StartsWith("/file/setup/", StringComparison.Ordinal))
                {
                    Setup(context, path.Substring("/file/setup/".Length));
                }
                else if (context.Request.HttpMethod == "POST")
                {
                    JObject body;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = JObject.Parse(reader.ReadToEnd());
                    }
                    Post(context, path, body);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The answer had begun, as when a download is broken off: only this connection ends.
                    context.Response.Abort();
                }
            }
        }

        private static void Post(HttpListenerContext context, string path, JObject body)
        {
            if ((path == "/ServerApi/BidderMaker/ProjectList" || path == "/ServerApi/BidderMaker/ProjectDetail") && Account(body) == null)
            {
                Reply(context, false, "登录已失效，请重新登录", null);
                return;
            }
            switch (path)
            {
                case "/ServerApi/BidderMaker/RegSMSCode":
                    SendCode(context, Value(body, "phone"));
                    break;
                case "/ServerApi/BidderMaker/Login":
                    Login(context, body);
                    break;
                case "/ServerApi/BidderMaker/ProjectList":
                    Reply(context, true, "", new JArray(Sections.Select(s => SectionDetail((JObject)s))));
                    break;
                case "/ServerApi/BidderMaker/ProjectDetail":
                    JObject section = FindSection(Value(body, "sectionId"));
                    if (section == null)
                    {
                        Reply(context, false, "标段不存在", null);
                        break;
                    }
                    Reply(context, true, "", SectionDetail(section));
                    break;
                case "/ServerApi/BidderReader/ProjectDetail":
                    BidderList(context, FindSection(Value(body, "sectionId")));
                    break;
                default:
                    context.Response.StatusCode = 404;
                    break;
            }
        }

        /// <summary>
        /// A field of the request; RestSharp may write its names in camel case.
        /// </summary>
        private static string Value(JObject body, string name)
        {
            return (string)body.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        private static void Reply(HttpListenerContext context, bool status, string message, JToken data)
        {
            JObject response = new JObject { ["Status"] = status, ["Message"] = message, ["Data"] = data };
            byte[] bytes = Encoding.UTF8.GetBytes(response.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private static void SendCode(HttpListenerContext context, string phone)
        {
            if (!Accounts.Any(a => (string)a["Mobile"] == phone))
            {
                Reply(context, false, "该手机号未注册", null);
                return;
            }
            string code;
            lock (Codes)
            {
                code = Random.Next(100000, 1000000).ToString();
                Codes[phone] = code;
            }
            Console.WriteLine($"短信验证码 {phone}: {code}");
            Reply(context, true, "验证码已发送", null);
        }

        private static bool CodeMatches(string phone, string code)
        {
            lock (Codes)
            {
                string expected;
                return phone != null && Codes.TryGetValue(phone, out expected) && expected == code;
            }
        }

        /// <summary>
        /// By phone and code, or by name, password and the code last made for the account's phone.
        /// </summary>
        private static void Login(HttpListenerContext context, JObject body)
        {
            string phone = Value(body, "phone");
            string name = Value(body, "name");
            JObject account = (JObject)Accounts.FirstOrDefault(a => phone != null
                ? (string)a["Mobile"] == phone
                : (string)a["Name"] == name && (string)a["Password"] == Value(body, "password"));
            if (account == null || !CodeMatches((string)account["Mobile"], Value(body, "code")))
            {
                Reply(context, false, account == null ? "账号或密码错误" : "验证码错误", null);
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            lock (Tokens)
            {
                Tokens[token] = account;
            }
            Reply(context, true, "登录成功", new JObject
            {
                ["Token"] = token,
                ["Name"] = account["OrgName"],
                ["OrgCode"] = account["OrgCode"],
                ["Mobile"] = account["Mobile"]
            });
        }

        private static JObject Account(JObject body)
        {
            string token = Value(body, "token");
            lock (Tokens)
            {
                JObject account;
                return token != null && Tokens.TryGetValue(token, out account) ? account : null;
            }
        }

        private static JObject FindSection(string sectionId)
        {
            return (JObject)Sections.FirstOrDefault(s => (string)s["ProjectId"] == sectionId);
        }

        /// <summary>
        /// The section as the platform lists it, without its bidders.
        /// </summary>
        private static JObject SectionDetail(JObject section)
        {
            JObject detail = (JObject)section.DeepClone();
            detail.Remove("Bidders");
            return detail;
        }

        private static void BidderList(HttpListenerContext context, JObject section)
        {
            if (section == null)
            {
                Reply(context, false, "标段不存在", null);
                return;
            }
            string baseUrl = "http://" + context.Request.Url.Authority;
            Reply(context, true, "", new JObject
            {
                ["sectionName"] = section["SectionName"],
                ["sectionCode"] = section["SectionCode"],
                ["bidderFileInfoList"] = new JArray(section["Bidders"].Select(b =>
                {
                    JObject bidder = (JObject)b.DeepClone();
                    bidder["plainFileUrl"] = $"{baseUrl}/file/bidder/{section["ProjectId"]}/{b["bidderLicenseNumber"]}.tar";
                    return bidder;
                }))
            });
        }

        /// <summary>
        /// The bidder's folder as a tar.
        /// </summary>
        private static void BidderFile(HttpListenerContext context, string sectionId, string licenseNumber)
        {
            JObject section = FindSection(sectionId);
            if (section == null || !section["Bidders"].Any(b => (string)b["bidderLicenseNumber"] == licenseNumber))
            {
                context.Response.StatusCode = 404;
                return;
            }
            string tarFile = Path.Combine(Path.GetTempPath(), "TenderServer-" + Guid.NewGuid().ToString("N") + ".tar");
            try
            {
                TarUtil.tar(Path.Combine(DataDir, "files", sectionId, licenseNumber), tarFile);
                Send(context, File.ReadAllBytes(tarFile), "application/x-tar");
            }
            finally
            {
                File.Delete(tarFile);
            }
        }

        /// <summary>
        /// The installer that a version record names, from data/setup/ when it is there.
        /// </summary>
        private static void Setup(HttpListenerContext context, string name)
        {
            string file = Path.Combine(DataDir, "setup", Path.GetFileName(name));
            if (!File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            Send(context, File.ReadAllBytes(file), "application/octet-stream");
        }

        /// <summary>
        /// The bytes from the byte a Range header asks for.
        /// </summary>
        private static void Send(HttpListenerContext context, byte[] bytes, string contentType)
        {
            string range = context.Request.Headers["Range"];
            long from = range != null && range.StartsWith("bytes=", StringComparison.Ordinal) ? long.Parse(range.Substring(6).Split('-')[0]) : 0;
            context.Response.ContentType = contentType;
            if (range == null)
            {
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else if (from >= bytes.Length)
            {
                context.Response.StatusCode = 416;
                context.Response.AddHeader("Content-Range", $"bytes */{bytes.Length}");
            }
            else
            {
                context.Response.StatusCode = 206;
                context.Response.AddHeader("Content-Range", $"bytes {from}-{bytes.Length - 1}/{bytes.Length}");
                context.Response.ContentLength64 = bytes.Length - from;
                context.Response.OutputStream.Write(bytes, (int)from, (int)(bytes.Length - from));
            }
        }

        /// <summary>
        /// The version record of bidreader_version.json or bidmarker_version.json, its download address on
        /// this server.
        /// </summary>
        private static void Version(HttpListenerContext context, string name)
        {
            string file = Path.Combine(DataDir, "upgrade", Path.GetFileName(name));
            if (!File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            JObject record = JObject.Parse(File.ReadAllText(file));
            record["downloadUrl"] = "http://" + context.Request.Url.Authority + (string)record["downloadUrl"];
            Reply(context, true, "", record);
        }
    }
}
