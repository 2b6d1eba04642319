using Amazon;
using Amazon.CognitoIdentityProvider;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.Runtime;
using System;
using System.Threading.Tasks;

/// <summary>
/// Signs a user in to an Amazon Cognito user pool in the ap-southeast-2 region, either with
/// username and password through the SRP flow or by trading a refresh token for new tokens. Both
/// methods build a fresh anonymous client, pool and user on each call with the Prod pool and client
/// IDs, and both throw instead of returning a response that lacks an authentication result.
/// </summary>
public class CognitoHelper
{
    static string userPoolIdStage = "YOUR_STAGE_USER_POOL_ID";
    static string clientIdStage = "YOUR_STAGE_CLIENT_ID";

    static string userPoolIdProd = "YOUR_PROD_USER_POOL_ID";
    static string clientIdProd = "YOUR_PROD_CLIENT_ID";
    /// <summary>
    /// Null means the user is built without a client secret.
    /// </summary>
    static string clientSecret = null;

    public static async Task<AuthFlowResponse> GetCredsAsync(string username, string password)
    {
        var provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.APSoutheast2);
        CognitoUserPool userPool = new CognitoUserPool(userPoolIdProd, clientIdProd, provider);
        CognitoUser user = new CognitoUser(username, clientIdProd, userPool, provider, clientSecret);

        InitiateSrpAuthRequest authRequest = new InitiateSrpAuthRequest()
        {
            Password = password
        };
        AuthFlowResponse authResponse = await user.StartWithSrpAuthAsync(authRequest).ConfigureAwait(false);
        // A reply with no AuthenticationResult, such as one that asks for a further challenge, is
        // turned into an exception.
        if (authResponse == null || authResponse.AuthenticationResult == null) { throw new Exception("Idtoken Authentication failed"); }
        return authResponse;
    }
    public static async Task<AuthFlowResponse> RefreshCredsAsync(string username, string RefreshToken)
    {
        var provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.APSoutheast2);
        CognitoUserPool userPool = new CognitoUserPool(userPoolIdProd, clientIdProd, provider);
        CognitoUser user = new CognitoUser(username, clientIdProd, userPool, provider, clientSecret);
        // This flow needs only the refresh token, so the ID and access tokens are left null; the
        // 24-hour expiry is set locally.
        user.SessionTokens = new CognitoUserSession(null, null, RefreshToken, DateTime.Now, DateTime.Now.AddHours(24));
        InitiateRefreshTokenAuthRequest refreshRequest = new InitiateRefreshTokenAuthRequest() { AuthFlowType = AuthFlowType.REFRESH_TOKEN_AUTH };
        AuthFlowResponse authResponse = await user.StartWithRefreshTokenAuthAsync(refreshRequest);
        if (authResponse == null || authResponse.AuthenticationResult == null) { throw new Exception("Refreshtoken Authentication failed"); }
        return authResponse;
    }
}
