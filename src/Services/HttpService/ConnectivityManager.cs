using Amazon.Extensions.CognitoAuthentication;
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Configuration;
using System.Net.Http;
using System.Text;

namespace Retailer.Services.HttpService
{
    /// <summary>
    /// Signs the retailer in and talks to the retailer service at the ServiceUrl app setting,
    /// with the id token saved in the settings.
    /// </summary>
    public class ConnectivityManager
    {
        // The Pyramid scanner's USB ids
        public static int vendorID = 0x0C2E;
        public static int[] productIDs = { 0x0B61, 0x0B6A };

        private static string refreshToken;
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Returns the id token of the sign-in, and keeps its refresh token; throws when refused.
        /// </summary>
        public static string IsRetailerValid(string username, string password)
        {
            AuthFlowResponse response = CognitoHelper.GetCredsAsync(username, password).Result;
            refreshToken = response.AuthenticationResult.RefreshToken;
            return response.AuthenticationResult.IdToken;
        }

        public static string GetRefreshedIdToken(string username, string password)
        {
            return CognitoHelper.RefreshCredsAsync(username, refreshToken).Result.AuthenticationResult.IdToken;
        }

        public static bool IsShopperIdValid(string shopperId)
        {
            return Send(HttpMethod.Get, "shoppers/" + Uri.EscapeDataString(shopperId), null).IsSuccessStatusCode;
        }

        /// <summary>
        /// False when the service refuses the receipt or can't be reached, so that it can be retried.
        /// </summary>
        public static bool SendReceipt(Receipt receipt)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(receipt), Encoding.UTF8, "application/json");
                return Send(HttpMethod.Post, "receipts", content).IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The address of a newer installer, or "Nah".
        /// </summary>
        public static string GetDownloadURL()
        {
            return Send(HttpMethod.Get, "update", null).Content.ReadAsStringAsync().Result.Trim();
        }

        private static HttpResponseMessage Send(HttpMethod method, string path, HttpContent content)
        {
            var request = new HttpRequestMessage(method, ConfigurationManager.AppSettings["ServiceUrl"].TrimEnd('/') + "/" + path);
            request.Content = content;
            request.Headers.TryAddWithoutValidation("Authorization", Settings.CurrentSettings.idToken);
            return client.SendAsync(request).Result;
        }
    }
}
