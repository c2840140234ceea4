/*
 * Wraps the calls this app makes to its server's mobile service: users, places, companies,
 * products, addresses, orders and payment types. Every method first checks for an internet
 * connection (and usually that its arguments are present); if a check fails it returns null
 * without sending anything. Otherwise it sends a GET or POST to an endpoint under Url and
 * deserializes the JSON reply into an mbActionResult. GetLoginStatus posts the credentials on its
 * own client and stores the returned token and its expiry in Settings. The methods that need a
 * login copy Settings.Token into the shared client's bearer header, so GetLoginStatus has to
 * succeed before they are called.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Plugin.Geolocator;

using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Zalvaren.Dratalio.Mobile.App.Models;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;

namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    public class RestApiServiceManager
    {
        /// <summary>
        /// One client is shared by every call except the login. A header set on its
        /// DefaultRequestHeaders stays set for all later requests made through this instance.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// Field initializers run once per instance, so Settings.Server is read when the object is
        /// built. A later change to Settings.Server only reaches calls made through a new
        /// RestApiServiceManager.
        /// </summary>
        private string Url = Settings.Server + "api/FasterPosMobileService/";
        public RestApiServiceManager()
        {
            client = new HttpClient();
            // Asks for JSON replies on every request this client sends, which matches the
            // JsonConvert parsing each method does on the body.
            client.DefaultRequestHeaders.Add("Accept", "application/json");
        }

        /// <summary>
        /// Only full internet access counts as connected. Any other NetworkAccess value makes the
        /// methods below return null without a request.
        /// </summary>
        bool IsConnected => Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;

        #region User Information
        /// <summary>
        /// Returns true when the server issues a token and false when it refuses. The token, its
        /// expiry, the user name and the flag are written to Settings, which the authorized calls
        /// read later.
        /// </summary>
        public async Task<bool> GetLoginStatus(string username, string password)
        {
            // With an empty name or password, or while offline, nothing is sent. The method then
            // returns whatever Settings.IsAuthenticated already holds, so it can report true from
            // an earlier successful login.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password) && IsConnected)
                using (var loginClient = new HttpClient())
                {
                    // Caps the reply that ReadAsStringAsync buffers at 256000 bytes. A larger body
                    // makes the read throw instead of returning a string.
                    loginClient.MaxResponseContentBufferSize = 256000;
                    // A form body carrying grant_type=password, the fields a token endpoint
                    // expects for a user name and password exchange.
                    HttpContent tokenParameter = new FormUrlEncodedContent(new[]
                     {
                        new KeyValuePair<string, string>("Username", username),
                        new KeyValuePair<string, string>("Password", password),
                        new KeyValuePair<string, string>("grant_type", "password")
                   });
                    // The token endpoint is at the server root under "FasterPos", not under Url.
                    // That is why this call uses Settings.Server directly.
                    var httpResponse = await loginClient.PostAsync(Settings.Server + "FasterPos", tokenParameter);

                    // PostAsync does not throw on an error status, so the body is read whatever
                    // the status. It is only parsed when the status is a success.
                    var content = await httpResponse.Content.ReadAsStringAsync();
                    // A refused login (wrong user name or password) answers without a token: it returns false.
                    var accessToken = httpResponse.IsSuccessStatusCode ? JObject.Parse(content)["access_token"] : null;
                    if (accessToken == null)
                    {
                        Settings.IsAuthenticated = false;
                        return false;
                    }
                    Settings.Token = accessToken.ToString();
                    // expires_in is a lifetime in seconds. For example, 3600 issued at 10:00 sets
                    // TokenExpiresDate to 11:00 local time. If the field is absent,
                    // Convert.ToInt32 of null gives 0, so the expiry equals the moment of login.
                    int expiresin = Convert.ToInt32(JObject.Parse(content)["expires_in"]);
                    Settings.TokenExpiresDate = DateTime.Now.AddSeconds(expiresin);
                    Settings.IsAuthenticated = true;
                    Settings.UserName = username;
                }
            // Reached after a stored token, or when the guard above skipped the request.
            return Settings.IsAuthenticated;
        }

        /// <summary>
        /// Needs a prior login: sends the stored token as a bearer header. GetStringAsync throws on
        /// a non-success status, such as a rejected token, rather than returning a body.
        /// </summary>
        public async Task<mbActionResult> GetProfile()
        {
            if (IsConnected)
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                var response = await client.GetStringAsync(Url + "MbUserProfile");
                // Task.Run moves the JSON parsing onto the thread pool, off the caller's thread.
                // The same pattern ends every method here.
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// Both passwords must be non-empty, otherwise the method returns null without a request.
        /// LangCode is put into the query as given, without escaping.
        /// </summary>
        public async Task<mbActionResult> GetChangePassword(string oldPassword, string newPassword, string LangCode)
        {
            if (!string.IsNullOrEmpty(oldPassword) && !string.IsNullOrEmpty(newPassword) && IsConnected)
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                // The old password goes in the form field "Password" and the new one in
                // "NewPassword". The reply body is parsed even when the status is an error.
                var httpResponse = await client.PostAsync(Url + $"MbChangePassword?LangCode={LangCode}", new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("Password", oldPassword),
                    new KeyValuePair<string, string>("NewPassword", newPassword)
                }));
                var response = await httpResponse.Content.ReadAsStringAsync();
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// Takes no token. The user name is escaped, so characters such as spaces or '&amp;' cannot
        /// break the query string.
        /// </summary>
        public async Task<mbActionResult> SendSmsForForgetPassword(string userName)
        {
            if (!string.IsNullOrEmpty(userName) && IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbSendSmsConfirmForForgetPassword?UserName={Uri.EscapeDataString(userName)}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }


        /// <summary>
        /// All three values must be non-empty before anything is sent. The number is posted in the
        /// form field "number".
        /// </summary>
        public async Task<mbActionResult> SendSmsForNewUser(string userName, string password, string gsm)
        {
            if (IsConnected && !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(gsm))
            {
                var httpResponse = await client.PostAsync(Url + $"MbSendSmsConfirmForNewUser", new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("userName", userName),
                    new KeyValuePair<string, string>("password", password),
                    new KeyValuePair<string, string>("number", gsm)
                }));
                var response = await httpResponse.Content.ReadAsStringAsync();
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// The user object is sent as a JSON body. No bearer header is set here, although one set
        /// by an earlier call on this instance still goes out.
        /// </summary>
        public async Task<mbActionResult> AddShortNewUser(mbFasterUser user)
        {
            if (IsConnected && user != null)
            {
                var httpResponse = await client.PostAsync(Url + $"MbAddShortUser", new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json"));
                var result = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(result));
            }
            return null;
        }

        /// <summary>
        /// Same request shape as AddShortNewUser, posted to the update endpoint. A null user
        /// returns null without a request.
        /// </summary>
        public async Task<mbActionResult> UpdateNewUserInfo(mbFasterUser user)
        {
            if (IsConnected && user != null)
            {
                var httpResponse = await client.PostAsync(Url + $"MbUpdateUserInfo", new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json"));
                var result = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(result));
            }
            return null;
        }

        /// <summary>
        /// The list methods in this region take no token and no query, except for the codes the
        /// later ones pass on.
        /// </summary>
        public async Task<mbActionResult> GetListUlkeler()
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListCountry");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        public async Task<mbActionResult> GetListLanguage()
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListLanguage");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        public async Task<mbActionResult> GetListSehir()
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbListSehir");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        /// <summary>
        /// Each of GetListIlce, GetListMahalle and GetListSokakCadde needs a non-empty code from
        /// the previous list. The code is escaped into the query; an empty code returns null
        /// without a request.
        /// </summary>
        public async Task<mbActionResult> GetListIlce(string sehirKodu)
        {
            if (IsConnected && !string.IsNullOrEmpty(sehirKodu))
            {
                var response = await client.GetStringAsync(Url + $"MbListIlce?sehirKodu={Uri.EscapeDataString(sehirKodu)}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        public async Task<mbActionResult> GetListMahalle(string ilceKodu)
        {
            if (IsConnected && !string.IsNullOrEmpty(ilceKodu))
            {
                var response = await client.GetStringAsync(Url + $"MbListMahalle?ilceKodu={Uri.EscapeDataString(ilceKodu)}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        public async Task<mbActionResult> GetListSokakCadde(string mahalleKodu)
        {
            if (IsConnected && !string.IsNullOrEmpty(mahalleKodu))
            {
                var response = await client.GetStringAsync(Url + $"MbListSokakCadde?mahalleKodu={Uri.EscapeDataString(mahalleKodu)}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        #endregion

        #region Company Information
        /// <summary>
        /// LangCode is put into the query unescaped. GetStringAsync throws on an error status
        /// instead of returning null.
        /// </summary>
        public async Task<mbActionResult> GetListCompanyCategory(string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListCompanyCategory?LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        /// <summary>
        /// The overload without arguments hits the same endpoint as the coordinate overload below,
        /// only without a query string.
        /// </summary>
        public async Task<mbActionResult> GetListCompany()
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + "MbGetListCompany");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// latitude, longitude and domainArea must be non-null, because Replace is called on them.
        /// A null productName is sent as an empty value.
        /// </summary>
        public async Task<mbActionResult> GetListCompanyWithProductName(string productName, string latitude, string longitude, string domainArea, string geoType)
        {
            if (IsConnected)
            {
                // Replacing ',' with '.' sends the numbers in dot form whatever the device's
                // culture. For example, "41,0082" goes out as "41.0082". geoType is passed
                // unescaped.
                var response = await
                    client.GetStringAsync(Url + $"MbGetListCompanyWithProductName?productName={Uri.EscapeDataString(productName ?? string.Empty)}&latitude={latitude.Replace(",", ".")}&longitude={longitude.Replace(",", ".")}&domainArea={domainArea.Replace(",", ".")}&geoType={geoType}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        /// <summary>
        /// Same query shape as GetListCompanyWithProductName, with an escaped barcode in place of
        /// the product name. Null coordinates or area throw when Replace is called on them.
        /// </summary>
        public async Task<mbActionResult> GetListCompanyWithBarcode(string barcode, string latitude, string longitude, string domainArea, string geoType)
        {
            if (IsConnected)
            {
                var response = await
                    client.GetStringAsync(Url + $"MbGetListCompanyWithBarcode?barcode={Uri.EscapeDataString(barcode ?? string.Empty)}&latitude={latitude.Replace(",", ".")}&longitude={longitude.Replace(",", ".")}&domainArea={domainArea.Replace(",", ".")}&geoType={geoType}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        public async Task<mbActionResult> GetSingleCompanyWithFirmNo(int FirmaNo)
        {
            // A FirmaNo of 0 or less returns null without contacting the server.
            if (IsConnected && FirmaNo > 0)
            {
                var response = await
                    client.GetStringAsync(Url + $"MbGetSingleCompanyWithFirmNo?FirmaNo={FirmaNo}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;

        }

        /// <summary>
        /// Adds the category number to the coordinate query. Numbers are built with a dot separator
        /// as in the methods above.
        /// </summary>
        public async Task<mbActionResult> GetListCompany(string latitude, string longitude, string domainArea, string geoType, int category)
        {
            if (IsConnected)
            {
                var response = await
                    client.GetStringAsync(Url + $"MbGetListCompany?latitude={latitude.Replace(",", ".")}&longitude={longitude.Replace(",", ".")}&domainArea={domainArea.Replace(",", ".")}&geoType={geoType}&category={category}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// Coordinate query without a category. latitude, longitude and domainArea must be
        /// non-null.
        /// </summary>
        public async Task<mbActionResult> GetListAnnouncement(string latitude, string longitude, string domainArea, string geoType)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListAnnouncement?latitude={latitude.Replace(",", ".")}&longitude={longitude.Replace(",", ".")}&domainArea={domainArea.Replace(",", ".")}&geoType={geoType}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }


        /// <summary>
        /// Unlike GetSingleCompanyWithFirmNo, FirmaNo is not checked here, so 0 or a negative value
        /// is sent as is.
        /// </summary>
        public async Task<mbActionResult> GetListAnnouncementWithFirmId(int FirmaNo)
        {
            if (IsConnected)
            {
                var response = await
                    client.GetStringAsync(Url + $"MbGetListAnnouncementWithFirmId?FirmaNo={FirmaNo}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// Takes the firm id as a string and sends it escaped, with null sent as an empty value, to
        /// a different endpoint than GetListAnnouncementWithFirmId.
        /// </summary>
        public async Task<mbActionResult> GetListAnnouncement(string FirmaId)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbListDuyurular?FirmaId={Uri.EscapeDataString(FirmaId ?? string.Empty)}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// Coordinate query plus LangCode, all values put into the query as the other geo methods
        /// do.
        /// </summary>
        public async Task<mbActionResult> GetListOpportunity(string latitude, string longitude, string domainArea, string geoType, string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListOpportunity?latitude={latitude.Replace(",", ".")}&longitude={longitude.Replace(",", ".")}&domainArea={domainArea.Replace(",", ".")}&geoType={geoType}&LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        #endregion

        #region Product Information        

        /// <summary>
        /// Wraps the helper and the language code in an mbPostData and posts it as JSON. A null
        /// helper returns null without a request.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithMbProduct(mbFasterProductHelper mbProduct, string LangCode)
        {
            if (IsConnected && mbProduct != null)
            {
                // The mbPostData envelope carries the language next to the request object. The
                // three product POST methods in this region share this body shape.
                var postData = new mbPostData { PostObject = mbProduct, LangCode = LangCode };
                var httpResponse = await client.PostAsync(Url + $"MbGetListProduct", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));

            }
            return null;
        }
        /// <summary>
        /// Same envelope and null check as GetListProductWithMbProduct, sent to the best-selling
        /// endpoint.
        /// </summary>
        public async Task<mbActionResult> GetListProductForBestSelling(mbFasterProductHelper mbProduct, string LangCode)
        {
            if (IsConnected && mbProduct != null)
            {
                var postData = new mbPostData { PostObject = mbProduct, LangCode = LangCode };
                var httpResponse = await client.PostAsync(Url + $"MbGetListProductForBestSelling", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));
            }
            return null;
        }
        public async Task<mbActionResult> GetListProductName()
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbListProductName");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// FirmaID is sent under the query name FirmaNo.
        /// </summary>
        public async Task<mbActionResult> GetListProductNameWithFirm(int FirmaID)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbListProductNameWithFirm?FirmaNo={FirmaID}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// A null Barcode is sent as an empty value; FirmaID is not range-checked.
        /// </summary>
        public async Task<mbActionResult> GetSingleProductWithBarcode(int FirmaID, string Barcode, string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetSingleProductWithBarcode?FirmaID={FirmaID}&Barcode={Uri.EscapeDataString(Barcode ?? string.Empty)}&LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// Coordinate query as in the company searches, plus an escaped barcode and LangCode. The
        /// coordinate and area strings must be non-null.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithBarcode(string latitude, string longitude, string domainArea, string geoType, string Barcode, string LangCode)
        {
            if (IsConnected)
            {
                var response = await
                    client.GetStringAsync(Url + $"MbGetListProductWithBarcode?latitude={latitude.Replace(",", ".")}&longitude={longitude.Replace(",", ".")}&domainArea={domainArea.Replace(",", ".")}&geoType={geoType}&Barcode={Uri.EscapeDataString(Barcode ?? string.Empty)}&LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;

        }
        /// <summary>
        /// Same envelope and null check as the other product POSTs, sent to the opportunity
        /// endpoint.
        /// </summary>
        public async Task<mbActionResult> GetListProductForOpp(mbFasterProductHelper mbProduct, string LangCode)
        {
            if (IsConnected && mbProduct != null)
            {
                var postData = new mbPostData { PostObject = mbProduct, LangCode = LangCode };
                var httpResponse = await client.PostAsync(Url + $"MbGetListProductForOpp", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));
            }
            return null;
        }

        /// <summary>
        /// Sends FirmaID under the name FirmaID. GetListProductCategory below sends it as FirmaNo.
        /// </summary>
        public async Task<mbActionResult> GetListCantaPoset(int FirmaID, string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetPosetCanta?FirmaID={FirmaID}&LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        public async Task<mbActionResult> GetListProductCategory(int FirmaID, string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListKategori?FirmaNo={FirmaID}&LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// category must be non-null; it has no null guard and throws if null is passed. FirmaId is
        /// written into the caller's object before sending, so the caller sees the changed FirmaID
        /// afterwards.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithCategory(mbFasterProductCategory category, int FirmaId, string LangCode)
        {
            if (IsConnected)
            {
                category.FirmaID = FirmaId;
                var postData = new mbPostData { PostObject = category, LangCode = LangCode };
                var httpResponse = await client.PostAsync(Url + $"MbGetListProductWithCategory", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));
            }
            return null;
        }


        /// <summary>
        /// Same envelope as GetListProductWithCategory, also writing FirmaId into the passed
        /// category, sent to the search endpoint.
        /// </summary>
        public async Task<mbActionResult> GetListProductWithSearch(mbFasterProductCategory category, int FirmaId, string LangCode)
        {
            if (IsConnected)
            {
                category.FirmaID = FirmaId;
                var postData = new mbPostData { PostObject = category, LangCode = LangCode };
                var httpResponse = await client.PostAsync(Url + $"MbGetListProductWithSearch", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));
            }
            return null;
        }

        public async Task<mbActionResult> GetListRelatedProductWithAmount(decimal Tutar, int FirmaID, string LangCode)
        {
            if (IsConnected)
            {
                // decimal.ToString uses the current culture and adds no group separators. Swapping
                // ',' for '.' therefore gives a dot decimal: 12,50 in a comma culture becomes
                // "12.50".
                string tutarText = Tutar.ToString().Replace(",", ".");
                var response = await client.GetStringAsync(Url + $"MbGetListRelatedProductWithAmount?FirmaNo={FirmaID}&Tutar={tutarText}&LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        /// <summary>
        /// A null UrunKodu is sent as an empty value, escaped like the other free-text query
        /// values.
        /// </summary>
        public async Task<mbActionResult> GetListSimilarProduct(int FirmaNo, string UrunKodu, string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListSimilarProduct?FirmaNo={FirmaNo}&UrunKodu={Uri.EscapeDataString(UrunKodu ?? string.Empty)}&LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        #endregion

        #region Settings
        /// <summary>
        /// The address calls in this region need a prior login and send the stored token as a
        /// bearer header.
        /// </summary>
        public async Task<mbActionResult> GetListAddress()
        {

            if (IsConnected)
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                var response = await client.GetStringAsync(Url + $"MbGetListAddress");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        /// <summary>
        /// The address goes in an mbPostData envelope with the language code. AddUserAddress below
        /// posts the bare address instead.
        /// </summary>
        public async Task<mbActionResult> DeleteAddressForUser(mbAddress mb, string LangCode)
        {
            if (IsConnected)
            {
                var postData = new mbPostData { PostObject = mb, LangCode = LangCode };
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                var httpResponse = await client.PostAsync(Url + $"MbDeleteAddressForUser", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));
            }
            return null;
        }

        /// <summary>
        /// The address is serialized directly as the JSON body; mb and mbAddress are not
        /// null-checked.
        /// </summary>
        public async Task<mbActionResult> AddUserAddress(mbAddress mbAddress)
        {
            if (IsConnected)
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                var httpResponse = await client.PostAsync(Url + $"MbAddUserAddress", new StringContent(JsonConvert.SerializeObject(mbAddress), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));
            }
            return null;
        }
        #endregion

        #region Order
        /// <summary>
        /// Requests the same endpoint and query as GetListSiparisTeslimat, so both return the same
        /// reply.
        /// </summary>
        public async Task<mbActionResult> GetListSiparisTeslimatZamani(string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListSiparisTeslimat?LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        /// <summary>
        /// The language comes from Settings.LanguageCode rather than a parameter. The basket is
        /// posted with the stored token in the mbPostData envelope.
        /// </summary>
        public async Task<mbActionResult> GetSendOrderProduct(mbBasketCardModel basketCard)
        {
            if (IsConnected)
            {
                var postData = new mbPostData { PostObject = basketCard, LangCode = Settings.LanguageCode };
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                var httpResponse = await client.PostAsync(Url + $"MbOrderProduct", new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));
            }
            return null;
        }
        /// <summary>
        /// filter is sent as the Filter query value; the method does not check its range.
        /// </summary>
        public async Task<mbActionResult> GetOrderHistory(int filter)
        {
            if (IsConnected)
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                var response = await client.GetStringAsync(Url + $"MbOrderHistory?Filter={filter}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        /// <summary>
        /// Needs a prior login; sends the token and takes no arguments.
        /// </summary>
        public async Task<mbActionResult> GetPendingOrder()
        {
            if (IsConnected)
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                var response = await client.GetStringAsync(Url + $"MbPendingOrders");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        /// <summary>
        /// The order is serialized directly as the JSON body, without the mbPostData envelope, and
        /// the reply is parsed whatever the status.
        /// </summary>
        public async Task<mbActionResult> SendOrderCancel(mbOrder order)
        {
            if (IsConnected)
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);
                var httpResponse = await client.PostAsync(Url + $"MbCancelPendingOrder", new StringContent(JsonConvert.SerializeObject(order), Encoding.UTF8, "application/json"));
                var actionResult = await httpResponse.Content.ReadAsStringAsync();

                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(actionResult));
            }
            return null;
        }
        #endregion # Order

        #region OdemeTipi
        /// <summary>
        /// No token and no query: returns the general list of payment types.
        /// </summary>
        public async Task<mbActionResult> GetListPaymentType()
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListPaymentType");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        /// <summary>
        /// FirmaNo and LangCode are put into the query as given; FirmaNo is not range-checked.
        /// </summary>
        public async Task<mbActionResult> GetListPaymentTypeForFirm(int FirmaNo,string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListPaymentTypeForFirm?FirmaNo={FirmaNo}&LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }

        #endregion // OdemeTipi
        #region SiparisTeslimatZamani
        /// <summary>
        /// Same endpoint and query as GetListSiparisTeslimatZamani in the Order region.
        /// </summary>
        public async Task<mbActionResult> GetListSiparisTeslimat(string LangCode)
        {
            if (IsConnected)
            {
                var response = await client.GetStringAsync(Url + $"MbGetListSiparisTeslimat?LangCode={LangCode}");
                return await Task.Run(() => JsonConvert.DeserializeObject<mbActionResult>(response));
            }
            return null;
        }
        #endregion // SiparisTeslimatZamani
    }
}
