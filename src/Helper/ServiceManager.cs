/*
 * Wraps the app's calls to a remote POS web API. Each public method builds a request URL from the
 * Url or UrlSfm base, sends a GET or POST, and turns the JSON reply into an mbActionResult (a few
 * return a bool or string). Every method except IsPingServer and GetLoginStatus first awaits
 * GetClient, which resets both base URLs and Settings.Server from Settings.IsBeta and returns a
 * fresh HttpClient that asks for JSON. GetLoginStatus posts the credentials and stores the token,
 * its expiry and the login flags in Settings. Methods that need a signed-in user copy
 * Settings.Token into a Bearer header on their own client. GetUrl chooses between the two bases by
 * the current firm's IsSefim flag, so callers run it after GetClient has refreshed the fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Zalvaren.Dratalio.Mobile.App.Models;
using Plugin.Connectivity;

namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    /// <summary>
    /// Its only fields are the two base URLs. The token, its expiry, the language code and the
    /// server root are read from and written to Settings, so every instance sees the same values.
    /// </summary>
    public class ServiceManager
    {
        #region prep.
        /// <summary>
        /// It awaits nothing, so the returned task is already complete when callers await it. Its
        /// main job is a side effect: each call rewrites Url, UrlSfm and Settings.Server from
        /// Settings.IsBeta, so changing that flag takes effect on the next request. Each call
        /// creates a new client, so headers a caller adds afterwards, such as the Bearer token,
        /// stay on that one client only.
        /// </summary>
        private async Task<HttpClient> GetClient()
        {

            #region Beta api
            //بیتا
            if (Settings.IsBeta)
            {
                Url = "http://demo.posservice.example/MobileServiceBeta/api/FasterPosMobileService/";
                UrlSfm = "http://demo.posservice.example/MobileServiceBeta/api/FasterPosMobileServiceSfm/";
                Settings.Server = "http://demo.posservice.example/MobileServiceBeta/";
            }
            // canlı
            else
            {
                Url = "https://www.posservice.example/MobileServiceLive/api/FasterPosMobileService/";
                UrlSfm = "https://www.posservice.example/MobileServiceLive/api/FasterPosMobileServiceSfm/";
                Settings.Server = "https://www.posservice.example/MobileServiceLive/";
            }
            #endregion
            // Accept is set as a default header, so every request from this client asks for JSON,
            // which all callers then deserialize.
            HttpClient client = new HttpClient
            {
                DefaultRequestHeaders =
                {
                    { "Accept", "application/json" },
                },
            };

            return client;
        }
        /// <summary>
        /// Asks Plugin.Connectivity whether the host can be reached and returns its answer as it
        /// is; no request goes to the API itself. ConfigureAwait(false) lets the code after the
        /// await resume off the caller's synchronization context.
        /// </summary>
        public async Task<Boolean> IsPingServer(string host)
        {
            var result = await CrossConnectivity.Current.IsRemoteReachable(host, 3000, 5000).ConfigureAwait(false);

            return result;
        }
        /// <summary>
        /// If either argument is null or empty, no request is sent and the method returns whatever
        /// Settings.IsAuthenticated already held. An earlier successful login therefore still reads
        /// as true. It creates its own HttpClient instead of calling GetClient, so it posts to
        /// Settings.Server as it currently stands rather than re-deriving it from IsBeta here.
        /// </summary>
        public async Task<Boolean> GetLoginStatus(string username, string password)
        {
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
            {
                // The using block disposes this client when the block ends, including the early
                // return on a refused login.
                using (var client = new HttpClient())
                {
                    // Caps the buffered response body at 256000 bytes. A larger reply makes the
                    // request throw instead of returning.
                    client.MaxResponseContentBufferSize = 256000;

                    #region post
                    // The body is an OAuth 2 style password grant sent as form fields. grant_type
                    // "password" names the grant being requested from the token endpoint.
                    var values = new List<KeyValuePair<string, string>>
                                 {
                                   new KeyValuePair<string, string>("Username", username),
                                   new KeyValuePair<string, string>("Password", password),
                                   new KeyValuePair<string, string>("grant_type", "password")
                                 };
                    var content = new FormUrlEncodedContent(values);
                    // Concatenating Settings.Server and "FasterPos" needs Settings.Server to end
                    // with a slash, which both branches of GetClient give.
                    HttpResponseMessage RespMsg = await client.PostAsync(Settings.Server + "FasterPos", content);
                    #endregion

                    // The body is read whatever the status. The next line parses it only when the
                    // status is a success, so an error page is never handed to JObject.Parse.
                    string jsonString = await RespMsg.Content.ReadAsStringAsync();
                    // A refused login (wrong user name or password) answers without a token: it returns false.
                    JToken accessToken = RespMsg.IsSuccessStatusCode ? JObject.Parse(jsonString)["access_token"] : null;
                    // The JObject indexer returns null for a missing key, so a success reply
                    // without access_token counts as a refused login. A success body that is not a
                    // JSON object throws from JObject.Parse instead of reaching this check.
                    if (accessToken == null)
                    {
                        Settings.IsAuthenticated = false;
                        return false;
                    }
                    // Stored before the expiry and the flags. If a later line throws, the new
                    // token stays in Settings while IsAuthenticated keeps its previous value.
                    Settings.Token = accessToken.ToString();
                    // The body is parsed a second time to read expires_in. If that key is absent,
                    // the indexer gives null and Convert.ToInt32 turns null into 0.
                    int expiresIn = Convert.ToInt32(JObject.Parse(jsonString)["expires_in"]);
                    // expires_in is treated as seconds from the local clock. For example, 3600
                    // read at 10:00 gives an expiry of 11:00, and a missing value (0) gives an
                    // expiry equal to now.
                    Settings.TokenExpiresDate = DateTime.Now.AddSeconds(expiresIn);
                    Settings.IsAuthenticated = true;
                    Settings.UserName = username;
                };
            }
            // Reached after a successful login (true) and when the arguments were empty. In the
            // empty case the value is the one left by an earlier call.
            return Settings.IsAuthenticated;
        }
        #endregion

        #region IUser info
        /// <summary>
        /// Sends Settings.Token as a Bearer header, so it depends on an earlier successful
        /// GetLoginStatus. GetStringAsync throws HttpRequestException on any non-success status, so
        /// a rejected request surfaces as an exception, not as an mbActionResult.
        /// </summary>
        public async Task<mbActionResult> GetProfile()
        {
            HttpClient client = await GetClient();
            // Goes on this client's default headers. Because GetClient returns a new client each
            // time, the token rides only on requests from this method.
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + "MbUserProfile");
            var profile = JsonConvert.DeserializeObject<mbActionResult>(json);

            return profile;
        }
        /// <summary>
        /// Unlike the GET calls, PostAsync does not throw on an error status. The reply body is
        /// read and deserialized whatever the status: an empty body gives null, and a non-JSON
        /// error page throws from JsonConvert.
        /// </summary>
        public async Task<mbActionResult> GetChangePassword(string oldPassword, string newPassword, string LangCode)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var values = new List<KeyValuePair<string, string>>
                         {
                           new KeyValuePair<string, string>("Password", oldPassword),
                           new KeyValuePair<string, string>("NewPassword", newPassword)
                         };
            // LangCode is added to the query without escaping. The old and new passwords travel
            // form-encoded in the body, not in the URL.
            var result = await client.PostAsync(Url + "MbChangePassword" + "?LangCode=" + LangCode, new FormUrlEncodedContent(values));
            string json = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(json);
        }
        /// <summary>
        /// No Bearer header is sent, so this works before login. userName goes through
        /// Uri.EscapeDataString so spaces or &amp; cannot break the query; for example, "a b"
        /// becomes "a%20b".
        /// </summary>
        public async Task<mbActionResult> SendSmsForForgetPassword(string userName)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbSendSmsConfirmForForgetPassword?UserName=" + Uri.EscapeDataString(userName));
            return JsonConvert.DeserializeObject<mbActionResult>(json);
        }
        /// <summary>
        /// Posts form fields named in lower case, with the gsm argument sent as "number". No token
        /// is attached, so it can be called before the account exists.
        /// </summary>
        public async Task<mbActionResult> SendSmsForNewUser(string userName, string password, string gsm)
        {
            HttpClient client = await GetClient();
            var values = new List<KeyValuePair<string, string>>
                         {
                           new KeyValuePair<string, string>("userName", userName),
                           new KeyValuePair<string, string>("password", password),
                           new KeyValuePair<string, string>("number", gsm)
                         };
            var result = await client.PostAsync(Url + "MbSendSmsConfirmForNewUser", new FormUrlEncodedContent(values));
            string json = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(json);
        }
        /// <summary>
        /// Posts the user object itself as JSON rather than wrapped in mbPostData, and sends no
        /// Bearer header.
        /// </summary>
        public async Task<mbActionResult> AddShortNewUser(mbFasterUser user)
        {
            HttpClient client = await GetClient();
            var result = await client.PostAsync(Url + "MbAddShortUser", new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// Same shape as AddShortNewUser with a different endpoint: the body is the serialized user
        /// and no token goes with it.
        /// </summary>
        public async Task<mbActionResult> UpdateNewUserInfo(mbFasterUser user)
        {
            HttpClient client = await GetClient();
            var result = await client.PostAsync(Url + "MbUpdateUserInfo", new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// Coordinates and area arrive as text. Replace(",", ".") turns a decimal comma into a dot,
        /// for example "41,0082" becomes "41.0082". geoType is added unchanged. A null latitude,
        /// longitude or domainArea throws NullReferenceException before any request is sent.
        /// </summary>
        public async Task<mbActionResult> GetListFavoriteCompanyWithUser(string latitude, string longitude, string domainArea, string geoType)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + "MbGetListFavoriteCompanyWithUser" + "?latitude=" + latitude.Replace(",", ".") + "&longitude=" + longitude.Replace(",", ".") + "&domainArea=" + domainArea.Replace(",", ".") + "&geoType=" + geoType);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// A GET that carries the Bearer token and passes FirmNo as an int in the query; int
        /// interpolation needs no escaping.
        /// </summary>
        public async Task<mbActionResult> SetFavoriteFirm(int FirmNo)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + $"MbSetFavoriteFirm?FirmNo={FirmNo}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Same as SetFavoriteFirm with ProductNo added as a second query value.
        /// </summary>
        public async Task<mbActionResult> SetFavoriteProduct(int FirmNo, int ProductNo)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + $"MbSetFavoriteProduct?FirmNo={FirmNo}&ProductNo={ProductNo}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// A GET with the Bearer token whose only parameter is LangCode, added without escaping.
        /// </summary>
        public async Task<mbActionResult> GetListFavoriteProductWithUser(string LangCode)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + $"MbGetListFavoriteProducWithUser?LangCode="+ LangCode);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        #endregion

        #region Local Services
        /// <summary>
        /// The lookup methods in this region send no token, so they can run before login. Their
        /// codes are added to the query unescaped.
        /// </summary>
        public async Task<mbActionResult> GetListUlkeler()
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListCountry");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        public async Task<mbActionResult> GetListLanguage()
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListLanguage");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        public async Task<mbActionResult> GetListSehir()
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbListSehir");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// sehirKodu is added as given. An empty string still sends the parameter, just with no
        /// value.
        /// </summary>
        public async Task<mbActionResult> GetListIlce(string sehirKodu)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbListIlce?sehirKodu=" + sehirKodu);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Same pattern as GetListIlce, keyed by ilceKodu.
        /// </summary>
        public async Task<mbActionResult> GetListMahalle(string ilceKodu)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbListMahalle?ilceKodu=" + ilceKodu);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Same pattern again, keyed by mahalleKodu.
        /// </summary>
        public async Task<mbActionResult> GetListSokakCadde(string mahalleKodu)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbListSokakCadde?mahalleKodu=" + mahalleKodu);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        #endregion

        #region Firms
        /// <summary>
        /// No token. LangCode is added to the query without escaping.
        /// </summary>
        public async Task<mbActionResult> GetListCompanyCategory(string LangCode)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListCompanyCategory?LangCode=" + LangCode);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// The parameterless overload calls MbGetListCompany with no query. The five-argument
        /// overload further down calls the same endpoint with location and category values.
        /// </summary>
        public async Task<mbActionResult> GetListCompany()
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListCompany");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }

        /// <summary>
        /// productName is escaped because free text may contain spaces or &amp;. The coordinates
        /// get the comma-to-dot replacement, and geoType is sent as it is.
        /// </summary>
        public async Task<mbActionResult> GetListCompanyWithProductName(string productName, string latitude, string longitude, string domainArea, string geoType)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListCompanyWithProductName?productName=" + Uri.EscapeDataString(productName) + "&latitude=" + latitude.Replace(",", ".") + "&longitude=" + longitude.Replace(",", ".") + "&domainArea=" + domainArea.Replace(",", ".") + "&geoType=" + geoType);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Unlike productName above, barcode is added without escaping; the location values are
        /// handled the same way.
        /// </summary>
        public async Task<mbActionResult> GetListCompanyWithBarcode(string barcode, string latitude, string longitude, string domainArea, string geoType)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListCompanyWithBarcode?barcode=" + barcode + "&latitude=" + latitude.Replace(",", ".") + "&longitude=" + longitude.Replace(",", ".") + "&domainArea=" + domainArea.Replace(",", ".") + "&geoType=" + geoType);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// A GET without a token; the int FirmaNo is interpolated into the query.
        /// </summary>
        public async Task<mbActionResult> GetSingleCompanyWithFirmNo(int FirmaNo)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + $"MbGetSingleCompanyWithFirmNo?FirmaNo={FirmaNo}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }

        /// <summary>
        /// The interpolation inlines the same comma-to-dot replacements used by the concatenated
        /// URLs elsewhere. The int category is added last.
        /// </summary>
        public async Task<mbActionResult> GetListCompany(string latitude, string longitude, string domainArea, string geoType, int category)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + $"MbGetListCompany?latitude={latitude.Replace(",", ".")}&longitude={longitude.Replace(",", ".")}&domainArea={domainArea.Replace(",", ".")}&geoType={geoType}&category={category}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        #endregion

        #region Records
        /// <summary>
        /// This four-argument overload filters by location. The one-string overload below calls
        /// MbListDuyurular by FirmaId, and GetListAnnouncementWithFirmId calls a third endpoint
        /// with an int.
        /// </summary>
        public async Task<mbActionResult> GetListAnnouncement(string latitude, string longitude, string domainArea, string geoType)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListAnnouncement" + "?latitude=" + latitude.Replace(",", ".") + "&longitude=" + longitude.Replace(",", ".") + "&domainArea=" + domainArea.Replace(",", ".") + "&geoType=" + geoType);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        public async Task<mbActionResult> GetListAnnouncementWithFirmId(int FirmaNo)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + $"MbGetListAnnouncementWithFirmId?FirmaNo={FirmaNo}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// FirmaId is a string and is added to the query without escaping.
        /// </summary>
        public async Task<mbActionResult> GetListAnnouncement(string FirmaId)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbListDuyurular?FirmaId=" + FirmaId);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }


        /// <summary>
        /// Same location handling as GetListAnnouncement, with LangCode added at the end.
        /// </summary>
        public async Task<mbActionResult> GetListOpportunity(string latitude, string longitude, string domainArea, string geoType, string LangCode)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListOpportunity" + "?latitude=" + latitude.Replace(",", ".") + "&longitude=" + longitude.Replace(",", ".") + "&domainArea=" + domainArea.Replace(",", ".") + "&geoType=" + geoType + "&LangCode=" + LangCode);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        #endregion

        #region HomePage
        /// <summary>
        /// The reply is deserialized straight into bool, not mbActionResult. The endpoint must
        /// answer with a bare JSON true or false, and anything else throws from JsonConvert. Its
        /// path has no Mb prefix.
        /// </summary>
        public async Task<bool> IsOnlineFirm(int FirmaNo)
        {
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + $"IsCompanyOnline?FirmaNo={FirmaNo}");
            var result = JsonConvert.DeserializeObject<bool>(json);
            return result;
        }
        #endregion

        #region Products
        /// <summary>
        /// Wraps the helper and LangCode in mbPostData and posts it as JSON to Url, whatever
        /// IsSefim holds. The product calls below that use GetUrl can go to the Sfm base instead.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithMbProduct(mbFasterProductHelper mbProduct, string LangCode)
        {
            var postData = new mbPostData
            {
                PostObject = mbProduct,
                LangCode = LangCode
            };
            HttpClient client = await GetClient();
            var result = await client.PostAsync(Url + "MbGetListProduct", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// GetUrl() is evaluated only after GetClient has been awaited, so it sees Url and UrlSfm
        /// refreshed for the current IsBeta value. When App.DefaultFirma.IsSefim is true, the
        /// request goes to the Sfm base.
        /// </summary>
        public async Task<mbActionResult> GetListProductForBestSelling(mbFasterProductHelper mbProduct, string LangCode)
        {
            var postData = new mbPostData
            {
                PostObject = mbProduct,
                LangCode = LangCode
            };
            HttpClient client = await GetClient();
            var result = await client.PostAsync(GetUrl() + "MbGetListProductForBestSelling", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// A GET with no parameters and no token.
        /// </summary>
        public async Task<mbActionResult> GetListProductName()
        {
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + "MbListProductName");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);
            return result;
        }
        /// <summary>
        /// The FirmaID argument is sent under the query name FirmaNo.
        /// </summary>
        public async Task<mbActionResult> GetListProductNameWithFirm(int FirmaID)
        {
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + $"MbListProductNameWithFirm?FirmaNo={FirmaID}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);
            return result;
        }
        /// <summary>
        /// FirmaID, Barcode and LangCode are interpolated into the query without escaping.
        /// </summary>
        public async Task<mbActionResult> GetSingleProductWithBarcode(int FirmaID, string Barcode, string LangCode)
        {
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + $"MbGetSingleProductWithBarcode?FirmaID={FirmaID}&Barcode={Barcode}&LangCode={LangCode}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);
            return result;
        }
        /// <summary>
        /// Location values get the comma-to-dot replacement. Barcode and LangCode follow them
        /// unescaped.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithBarcode(string latitude, string longitude, string domainArea, string geoType, string Barcode, string LangCode)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListProductWithBarcode" + "?latitude=" + latitude.Replace(",", ".") + "&longitude=" + longitude.Replace(",", ".") + "&domainArea=" + domainArea.Replace(",", ".") + "&geoType=" + geoType + "&Barcode=" + Barcode + "&LangCode=" + LangCode);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Same wrapping as GetListProductForBestSelling with a different endpoint; the base is
        /// again chosen by GetUrl.
        /// </summary>
        public async Task<mbActionResult> GetListProductForOpp(mbFasterProductHelper mbProduct, string LangCode)
        {
            var postData = new mbPostData
            {
                PostObject = mbProduct,
                LangCode = LangCode,
            };

            HttpClient client = await GetClient();
            var result = await client.PostAsync(GetUrl() + "MbGetListProductForOpp", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// FirmaID and LangCode are interpolated as query values; no token is sent.
        /// </summary>
        public async Task<mbActionResult> GetListCantaPoset(int FirmaID, string LangCode)
        {
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + $"MbGetPosetCanta?FirmaID={FirmaID}&LangCode={LangCode}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);
            return result;
        }
        /// <summary>
        /// The FirmaID argument is sent under the query name FirmaNo.
        /// </summary>
        public async Task<mbActionResult> GetListProductCategory(int FirmaID, string LangCode)
        {
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + $"MbGetListKategori?FirmaNo={FirmaID}&LangCode={LangCode}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);
            return result;
        }
        /// <summary>
        /// Writes FirmaId into the caller's category object before serializing it, so the caller
        /// sees the changed FirmaID after the call. The POST target follows GetUrl.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithCategory(mbFasterProductCategory category, int FirmaId, string LangCode)
        {
            category.FirmaID = FirmaId;
            var postData = new mbPostData
            {
                PostObject = category,
                LangCode = LangCode,
            };

            HttpClient client = await GetClient();
            var result = await client.PostAsync(GetUrl() + "MbGetListProductWithCategory", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// Same as GetListProductWithCategory with another endpoint. It still goes through GetUrl,
        /// so with IsSefim false the request reaches the plain base.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithCategorySefim(mbFasterProductCategory category, int FirmaId, string LangCode)
        {
            category.FirmaID = FirmaId;
            var postData = new mbPostData
            {
                PostObject = category,
                LangCode = LangCode,
            };

            HttpClient client = await GetClient();
            var result = await client.PostAsync(GetUrl() + "MbGetListProductWithCategorySefim", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// Also overwrites category.FirmaID on the caller's object, then posts through GetUrl.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithSearch(mbFasterProductCategory category, int FirmaId, string LangCode)
        {
            category.FirmaID = FirmaId;
            var postData = new mbPostData
            {
                PostObject = category,
                LangCode = LangCode,
            };

            HttpClient client = await GetClient();
            var result = await client.PostAsync(GetUrl() + "MbGetListProductWithSearch", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// decimal.ToString() follows the current culture, so 12.5 can come out as "12,5". The
        /// replace turns that into "12.5" before it goes into the query.
        /// </summary>
        public async Task<mbActionResult> GetListRelatedProductWithAmount(decimal Tutar, int FirmaID, string LangCode)
        {
            var _tutar = Tutar.ToString().Replace(",", ".");
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + $"MbGetListRelatedProductWithAmount?FirmaNo={FirmaID}&Tutar={_tutar}&LangCode={LangCode}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);
            return result;
        }
        /// <summary>
        /// UrunKodu and LangCode are interpolated into the query without escaping.
        /// </summary>
        public async Task<mbActionResult> GetListSimilarProduct(int FirmaNo, string UrunKodu, string LangCode)
        {
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + $"MbGetListSimilarProduct?FirmaNo={FirmaNo}&UrunKodu={UrunKodu}&LangCode={LangCode}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);
            return result;
        }
        #endregion

        #region PopUp

        /// <summary>
        /// mbPostData is built without LangCode, so that member keeps its default value when
        /// serialized. GetListChoise2 and GetListOptions do the same, and all three pick their base
        /// through GetUrl.
        /// </summary>
        public async Task<mbActionResult> GetListChoise1(mbFasterProductHelper mbFasterProductHelper)
        {
            var postData = new mbPostData
            {
                PostObject = mbFasterProductHelper,
            };

            HttpClient client = await GetClient();
            var result = await client.PostAsync(GetUrl() + "MbGetListChoise1", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// Same body as GetListChoise1, posted to MbGetListChoise2.
        /// </summary>
        public async Task<mbActionResult> GetListChoise2(mbFasterProductHelper mbFasterProductHelper)
        {
            var postData = new mbPostData
            {
                PostObject = mbFasterProductHelper,
            };

            HttpClient client = await GetClient();
            var result = await client.PostAsync(GetUrl() + "MbGetListChoise2", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// Same body as GetListChoise1, posted to MbGetListOptions.
        /// </summary>
        public async Task<mbActionResult> GetListOptions(mbFasterProductHelper mbFasterProductHelper)
        {
            var postData = new mbPostData
            {
                PostObject = mbFasterProductHelper,
            };

            HttpClient client = await GetClient();
            var result = await client.PostAsync(GetUrl() + "MbGetListOptions", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        #endregion

        #region Order

        /// <summary>
        /// A GET with the Bearer token. In this region, the address and order calls carry the
        /// token, while delivery times, payment types and the address check do not.
        /// </summary>
        public async Task<mbActionResult> GetListAddress()
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + "MbGetListAddress");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Wraps the address and LangCode in mbPostData and posts with the Bearer token, always to
        /// Url.
        /// </summary>
        public async Task<mbActionResult> DeleteAddressForUser(mbAddress mb, string LangCode)
        {
            var postData = new mbPostData
            {
                PostObject = mb,
                LangCode = LangCode,
            };

            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var result = await client.PostAsync(Url + "MbDeleteAddressForUser", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// Posts the address object itself, unwrapped, with the Bearer token.
        /// </summary>
        public async Task<mbActionResult> AddUserAddress(mbAddress mbAddress)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var result = await client.PostAsync(Url + "MbAddUserAddress", new StringContent(JsonConvert.SerializeObject(mbAddress), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }
        /// <summary>
        /// Sends the same request as GetListSiparisTeslimat further down: same endpoint, same
        /// LangCode query, no token.
        /// </summary>
        public async Task<mbActionResult> GetListSiparisTeslimatZamani(string LangCode)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListSiparisTeslimat?LangCode=" + LangCode);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// LangCode comes from Settings.LanguageCode, not from a parameter. The basket is wrapped
        /// in mbPostData and posted with the Bearer token to Url, whatever IsSefim holds.
        /// </summary>
        public async Task<mbActionResult> GetSendOrderProduct(mbBasketCardModel basketCard)
        {
            var postData = new mbPostData
            {
                PostObject = basketCard,
                LangCode = Settings.LanguageCode,
            };

            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var result = await client.PostAsync(Url + "MbOrderProduct", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }

        /// <summary>
        /// filter is an int sent as Filter next to LangCode; the Bearer token is required.
        /// </summary>
        public async Task<mbActionResult> GetOrderHistory(int filter, string LangCode)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + $"MbOrderHistory?Filter={filter}&LangCode={LangCode}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }

        /// <summary>
        /// A GET with the Bearer token; LangCode is added unescaped.
        /// </summary>
        public async Task<mbActionResult> GetPendingOrder(string LangCode)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + "MbPendingOrders?LangCode=" + LangCode);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Same shape as GetPendingOrder against MbCanceledOrders.
        /// </summary>
        public async Task<mbActionResult> GetCanceledOrder(string LangCode)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + "MbCanceledOrders?LangCode=" + LangCode);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Posts the mbOrder object itself, unwrapped, with the Bearer token.
        /// </summary>
        public async Task<mbActionResult> SendOrderCancel(mbOrder order)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var result = await client.PostAsync(Url + "MbCancelPendingOrder", new StringContent(JsonConvert.SerializeObject(order), Encoding.UTF8, "application/json"));
            string jsonString = await result.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<mbActionResult>(jsonString);
        }

        /// <summary>
        /// A GET with the Bearer token. The header list it returns feeds GetTableOrderProducts
        /// through OrderNo.
        /// </summary>
        public async Task<mbActionResult> GetTableOrderHeader(string LangCode)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + $"MbGetListOrderHeaderForTable?LangCode={LangCode}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }

        /// <summary>
        /// OrderNo is an int interpolated after LangCode; the Bearer token is sent.
        /// </summary>
        public async Task<mbActionResult> GetTableOrderProducts(int OrderNo, string LangCode)
        {
            HttpClient client = await GetClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
            var json = await client.GetStringAsync(Url + $"MbGetListOrderProductsForTable?LangCode={LangCode}&OrderNo={OrderNo}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }

        /// <summary>
        /// No parameters and no token. GetListPaymentTypeForFirm narrows the list by FirmaNo and
        /// LangCode.
        /// </summary>
        public async Task<mbActionResult> GetListPaymentType()
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListPaymentType");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// No token; FirmaNo and LangCode are interpolated into the query.
        /// </summary>
        public async Task<mbActionResult> GetListPaymentTypeForFirm(int FirmaNo, string LangCode)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + $"MbGetListPaymentTypeForFirm?FirmaNo={FirmaNo}&LangCode={LangCode}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }

        /// <summary>
        /// Same endpoint and query as GetListSiparisTeslimatZamani.
        /// </summary>
        public async Task<mbActionResult> GetListSiparisTeslimat(string LangCode)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetListSiparisTeslimat?LangCode=" + LangCode);
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        /// <summary>
        /// Four int codes go into the query of a GET without a token. The answer comes back as an
        /// mbActionResult.
        /// </summary>
        public async Task<mbActionResult> ControlSiparisAddress(int FirmaNo, int SehirNo, int IlceNo, int MahalleNo)
        {
            HttpClient client = await GetClient();
            string json = await client.GetStringAsync(Url + $"MbGetIsSendAddress?FirmaNo={FirmaNo}&SehirNo={SehirNo}&IlceNo={IlceNo}&MahalleNo={MahalleNo}");
            var result = JsonConvert.DeserializeObject<mbActionResult>(json);

            return result;
        }
        #endregion

        #region SefimServices
        /// <summary>
        /// Field initializers run when the instance is created and take Settings.Server at that
        /// moment. Every GetClient call then overwrites both fields with the bases chosen by IsBeta
        /// before they are used. Url has no access modifier, so it is private like UrlSfm.
        /// </summary>
        string Url = Settings.Server + "api/FasterPosMobileService/";
        private string UrlSfm = Settings.Server + "api/FasterPosMobileServiceSfm/";
        /// <summary>
        /// Returns UrlSfm when App.DefaultFirma.IsSefim is true, otherwise Url. It reads
        /// App.DefaultFirma at call time, so that firm has to be set before any product or popup
        /// call that routes through here.
        /// </summary>
        private string GetUrl()
        {
            string url = Url;
            if (App.DefaultFirma.IsSefim)
            {
                url = UrlSfm;
            }

            return url;
        }
        #endregion

        #region Maps
        /// <summary>
        /// The address is escaped for the query. The reply is deserialized as a JSON string, so the
        /// endpoint's quoted string value comes back with its quotes removed.
        /// </summary>
        public async Task<string> GetLocationFromAddress(string Address)
        {
            HttpClient client = await GetClient();
            var json = await client.GetStringAsync(Url + "MbGetLocationFromAddress?Address=" + Uri.EscapeDataString(Address));
            var result = JsonConvert.DeserializeObject<string>(json);
            return result;
        }
        #endregion
    }
}
