// Stand-in for the members of the AWS SDK (Amazon.*) that CognitoHelper calls. Sign-in goes to
// POST {AWS_ENDPOINT_URL}auth (default http://localhost:8080/, the stand-in of stubs/server.py);
// a refused sign-in throws with the service's message.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint APSoutheast2 = new RegionEndpoint("ap-southeast-2");

        private RegionEndpoint(string systemName) { SystemName = systemName; }

        public string SystemName { get; private set; }
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials { }

    public class AnonymousAWSCredentials : AWSCredentials { }
}

namespace Amazon.CognitoIdentityProvider.Model
{
    public class AuthenticationResultType
    {
        public string IdToken { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }
}

namespace Amazon.CognitoIdentityProvider
{
    public enum AuthFlowType { USER_SRP_AUTH, REFRESH_TOKEN_AUTH }

    public class AmazonCognitoIdentityProviderClient
    {
        private static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// Credentials and region are ignored here, while the SDK's client uses them to sign and
        /// route its calls.
        /// </summary>
        public AmazonCognitoIdentityProviderClient(Amazon.Runtime.AWSCredentials credentials, RegionEndpoint region) { }

        internal async Task<AuthenticationResultType> AuthAsync(object request)
        {
            string endpoint = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL");
            if (String.IsNullOrEmpty(endpoint)) endpoint = "http://localhost:8080/";
            var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await http.PostAsync(endpoint.TrimEnd('/') + "/auth", content).ConfigureAwait(false);
            string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception((string)JObject.Parse(body)["message"] ?? response.ReasonPhrase);
            }
            return JsonConvert.DeserializeObject<AuthenticationResultType>(body);
        }
    }
}

namespace Amazon.Extensions.CognitoAuthentication
{
    public class CognitoUserPool
    {
        public CognitoUserPool(string poolID, string clientID, AmazonCognitoIdentityProviderClient provider) { }
    }

    public class CognitoUserSession
    {
        /// <summary>
        /// Only the refresh token is kept, while the library's session also holds the ID and access
        /// tokens and both times.
        /// </summary>
        public CognitoUserSession(string idToken, string accessToken, string refreshToken, DateTime issuedTime, DateTime expirationTime)
        {
            RefreshToken = refreshToken;
        }

        public string RefreshToken { get; private set; }
    }

    public class InitiateSrpAuthRequest
    {
        public string Password { get; set; }
    }

    public class InitiateRefreshTokenAuthRequest
    {
        public AuthFlowType AuthFlowType { get; set; }
    }

    public class AuthFlowResponse
    {
        public AuthenticationResultType AuthenticationResult { get; set; }
    }

    public class CognitoUser
    {
        private readonly string userID;
        private readonly AmazonCognitoIdentityProviderClient provider;

        public CognitoUser(string userID, string clientID, CognitoUserPool pool, AmazonCognitoIdentityProviderClient provider, string clientSecret = null)
        {
            this.userID = userID;
            this.provider = provider;
        }

        public CognitoUserSession SessionTokens { get; set; }

        public async Task<AuthFlowResponse> StartWithSrpAuthAsync(InitiateSrpAuthRequest srpRequest)
        {
            // Username and password go out as plain JSON, whereas the library runs the SRP
            // exchange and never sends the password itself.
            var result = await provider.AuthAsync(new { username = userID, password = srpRequest.Password }).ConfigureAwait(false);
            return new AuthFlowResponse { AuthenticationResult = result };
        }

        public async Task<AuthFlowResponse> StartWithRefreshTokenAuthAsync(InitiateRefreshTokenAuthRequest refreshTokenRequest)
        {
            var result = await provider.AuthAsync(new { username = userID, refreshToken = SessionTokens?.RefreshToken }).ConfigureAwait(false);
            return new AuthFlowResponse { AuthenticationResult = result };
        }
    }
}
