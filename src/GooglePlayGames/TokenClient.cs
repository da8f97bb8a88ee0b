/*
 * Declares the sign-in token contract. Callers set request flags, the web client ID, the account
 * name, scopes and popup hiding, and FetchTokens reports an int result to its callback. The
 * getters return the email, auth code and ID token, and NeedsToRun and Signout complete the
 * interface.
 */
using System;

namespace GooglePlayGames
{
    internal interface TokenClient
    {
        string GetEmail();

        string GetAuthCode();

        string GetIdToken();

        void Signout();

        void SetRequestAuthCode(bool flag, bool forceRefresh);

        void SetRequestEmail(bool flag);

        void SetRequestIdToken(bool flag);

        void SetWebClientId(string webClientId);

        void SetAccountName(string accountName);

        void AddOauthScopes(string[] scopes);

        void SetHidePopups(bool flag);

        bool NeedsToRun();

        void FetchTokens(Action<int> callback);
    }
}
