// Stand-in for the app's backend REST server: host, routing of the app's URLs and request parsing.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dratalio.Server
{
    /// <summary>Command-line start: <c>dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080</c>.</summary>
    public static class ServerProgram
    {
        public static async Task Main(string[] args)
        {
            var app = ServerHost.Build(args);
            await app.RunAsync();
        }
    }

    /// <summary>In-process start for the example and the tests.</summary>
    public static class ServerHost
    {
        /// <summary>Starts the server on <paramref name="url"/> (e.g. "http://127.0.0.1:5080"), seeded from seed.json beside the assembly.
        /// The <see cref="Store"/> is in <c>app.Services</c>. Stop with <c>app.StopAsync()</c>.</summary>
        public static async Task<WebApplication> StartAsync(string url)
        {
            var app = Build(new[] { "--urls", url });
            await app.StartAsync();
            return app;
        }

        public static WebApplication Build(string[] args)
        {
            var baseDir = Path.GetDirectoryName(typeof(ServerHost).Assembly.Location) ?? AppContext.BaseDirectory;
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = baseDir });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.AddSingleton(new Store(Path.Combine(baseDir, "seed.json")));
            var app = builder.Build();
            var store = app.Services.GetRequiredService<Store>();
            var log = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("Dratalio.Server");
            var api = new Api(store, log);
            ((IApplicationBuilder)app).Run(ctx => Route(ctx, api, log));
            return app;
        }

        internal static readonly JsonSerializerOptions Json = new() { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Accepts "/{MobileServiceBeta|MobileServiceLive}[/]" (or no root) followed by "FasterPos" or
        /// "api/FasterPosMobileService[Sfm]/{Action}". The slash after the root may be missing, as the app's
        /// beta root "…/MobileServiceBeta" gives "…/MobileServiceBetaFasterPos" and "…/MobileServiceBetaapi/…".
        /// </summary>
        static async Task Route(HttpContext ctx, Api api, ILogger log)
        {
            string path = (ctx.Request.Path.Value ?? "").Trim('/');
            foreach (var root in new[] { "MobileServiceBeta", "MobileServiceLive" })
                if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase)) { path = path.Substring(root.Length).TrimStart('/'); break; }

            object answer;
            int status = 200;
            try
            {
                if (path.Equals("FasterPos", StringComparison.OrdinalIgnoreCase))
                {
                    var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
                    answer = api.Token(form?["grant_type"].ToString(), form?["Username"].ToString(), form?["Password"].ToString());
                }
                else
                {
                    string action = null;
                    foreach (var ctl in new[] { "api/FasterPosMobileServiceSfm/", "api/FasterPosMobileService/" })
                        if (path.StartsWith(ctl, StringComparison.OrdinalIgnoreCase)) { action = path.Substring(ctl.Length).Trim('/'); break; }
                    if (action == null)
                    {
                        status = 404;
                        answer = Api.Fail("Bulunamadı: " + ctx.Request.Path);
                    }
                    else
                    {
                        var req = new Req(ctx, api.Store);
                        if (ctx.Request.HasFormContentType)
                            req.Form = await ctx.Request.ReadFormAsync();
                        else if (HttpMethods.IsPost(ctx.Request.Method) || HttpMethods.IsPut(ctx.Request.Method))
                        {
                            using var reader = new StreamReader(ctx.Request.Body);
                            req.SetBody(await reader.ReadToEndAsync());
                        }
                        answer = api.Handle(action, req);
                    }
                }
            }
            catch (Exception ex)
            {
                // The app treats any non-200 answer as a crash: report the fault in the envelope instead.
                log.LogError(ex, "{Path} failed", ctx.Request.Path);
                status = 200;
                answer = Api.Fail("Sunucu hatası: " + ex.Message);
            }
            log.LogDebug("{Method} {Path} -> {Status}", ctx.Request.Method, ctx.Request.Path + ctx.Request.QueryString.ToString(), status);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(JsonSerializer.Serialize(answer, Json));
        }
    }

    /// <summary>One request: query (raw, names case-insensitive, '+' kept as '+'), JSON or form body, bearer user, language.</summary>
    public class Req
    {
        readonly Dictionary<string, string> query = new(StringComparer.OrdinalIgnoreCase);
        readonly HttpContext ctx;
        readonly Store store;
        bool userResolved;
        User user;
        public J Body { get; private set; } = J.Empty;
        /// <summary>The fields of a form body (application/x-www-form-urlencoded), as the app posts passwords.</summary>
        public IFormCollection Form { get; set; } = FormCollection.Empty;

        public Req(HttpContext ctx, Store store)
        {
            this.ctx = ctx;
            this.store = store;
            // The app concatenates some query values without escaping them; read them raw so a '+' stays '+'.
            foreach (var pair in (ctx.Request.QueryString.Value ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = Unescape(eq < 0 ? pair : pair.Substring(0, eq)), v = eq < 0 ? "" : Unescape(pair.Substring(eq + 1));
                query.TryAdd(k, v);
            }
        }
        static string Unescape(string s) { try { return Uri.UnescapeDataString(s); } catch (UriFormatException) { return s; } }

        public void SetBody(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            try { Body = new J(JsonDocument.Parse(text).RootElement); } catch (JsonException) { }
        }

        public string Q(string name) => query.TryGetValue(name, out var v) ? v : null;
        public string F(string name) => Form.TryGetValue(name, out var v) ? v.ToString() : null;
        public int QInt(string name) => int.TryParse(Q(name)?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;
        public double? QDouble(string name) => double.TryParse(Q(name)?.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;
        public decimal QDec(string name) => decimal.TryParse(Q(name)?.Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : 0;

        /// <summary>LangCode from the query or the mbPostData body; English for "en…", Turkish otherwise.</summary>
        public bool English => (Q("LangCode") ?? Body["LangCode"].Str ?? "").StartsWith("en", StringComparison.OrdinalIgnoreCase);

        /// <summary>The user of the "Authorization: Bearer" token, or null (missing, bad, expired or unknown).</summary>
        public User User
        {
            get
            {
                if (!userResolved)
                {
                    userResolved = true;
                    string h = ctx.Request.Headers.Authorization.ToString();
                    if (h.StartsWith("Bearer", StringComparison.OrdinalIgnoreCase)) user = store.UserFromToken(h.Substring(6).Trim());
                }
                return user;
            }
        }
    }

    /// <summary>Tolerant, case-insensitive view of a JSON value as Newtonsoft in the app writes it.</summary>
    public readonly struct J
    {
        public static readonly J Empty = new(default);
        readonly JsonElement e;
        public J(JsonElement e) { this.e = e; }
        public bool Exists => e.ValueKind != JsonValueKind.Undefined && e.ValueKind != JsonValueKind.Null;
        public J this[string name]
        {
            get
            {
                if (e.ValueKind == JsonValueKind.Object)
                {
                    foreach (var p in e.EnumerateObject()) if (p.Name == name) return new J(p.Value);
                    foreach (var p in e.EnumerateObject()) if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return new J(p.Value);
                }
                return Empty;
            }
        }
        public string Str => e.ValueKind switch
        {
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.GetRawText(),
            JsonValueKind.True => "true",
            JsonValueKind.False => "false",
            _ => null
        };
        public decimal Dec => e.ValueKind == JsonValueKind.Number && e.TryGetDecimal(out var d) ? d
            : decimal.TryParse(Str?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var s) ? s : 0;
        public int Int => e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var i) ? i : (int)Math.Truncate(Dec);
        public bool Bool => e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.String && bool.TryParse(e.GetString(), out var b) && b);
        public IEnumerable<J> Items => e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => new J(x)).ToList() : Enumerable.Empty<J>();
    }
}
