/*
 * Supplies the account email, access token and id token. The email is offered both synchronously
 * and through a status-code callback.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using System;

    internal interface TokenClient
    {
        string GetEmail();
        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
