using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Models.IyzicoPay;

namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    /// <summary>
    /// Payment calls. They go to the backend that Settings.Server names (set by ServiceManager on
    /// every call, so it is the backend the order was just sent to) with the user's token.
    /// </summary>
    public class OdemeServiceManager
    {
        private string Url
        {
            get
            {
                return Settings.Server + "api/FasterPosMobileService/";
            }
        }

        private HttpClient GetClient()
        {
            HttpClient client = new HttpClient
            {
                DefaultRequestHeaders =
                {
                    { "Accept", "application/json" },
                },
            };
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Settings.Token);

            return client;
        }

        /// <summary>
        /// Starts the Garanti bank payment of an order. On success result_OBJECT holds the bank's
        /// 3-D Secure form as HTML.
        /// </summary>
        public async Task<mbActionResult> PaymentGarantiBank(DratalioGarantiModel model)
        {
            try
            {
                HttpClient client = GetClient();
                var result = await client.PostAsync(Url + "MbPaymentGarantiBank", new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));
                string jsonString = await result.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<mbActionResult>(jsonString) ?? NotTaken();
            }
            catch (Exception)
            {
                return NotTaken();
            }
        }

        /// <summary>
        /// Pays an order by card through iyzico with the shop's keys.
        /// </summary>
        public async Task<mbActionResult> PaymentIyizico(IyzicoPayment payment)
        {
            try
            {
                HttpClient client = GetClient();
                var result = await client.PostAsync(Url + "MbPaymentIyizico", new StringContent(JsonConvert.SerializeObject(payment), Encoding.UTF8, "application/json"));
                string jsonString = await result.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<mbActionResult>(jsonString) ?? NotTaken();
            }
            catch (Exception)
            {
                return NotTaken();
            }
        }

        /// <summary>
        /// The answer of a payment call that fails or gets an empty or unreadable answer: a refusal
        /// that asks to check the connection, so the caller shows it and keeps the basket.
        /// </summary>
        private static mbActionResult NotTaken()
        {
            return new mbActionResult { result_BOOL = false, result_STR = ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz };
        }
    }
}
