/*
 * Declares a delegate that reports progress for an id and answers through a bool callback, and an
 * internal sign-in client interface: its setters choose which credentials and options to request,
 * FetchTokens answers through an int callback, and its getters read the email, auth code and id
 * token.
 */
namespace GooglePlayGames {
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
    internal interface TokenClient {
        string GetEmail();
        string GetAuthCode();
        string GetIdToken();
        void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, System.Action<string> callback);
        void Signout();
        void SetRequestAuthCode(bool flag, bool forceRefresh);
        void SetRequestEmail(bool flag);
        void SetRequestIdToken(bool flag);
        void SetWebClientId(string webClientId);
        void SetAccountName(string accountName);
        void AddOauthScopes(params string[] scopes);
        void SetHidePopups(bool flag);
        void FetchTokens(bool silent, System.Action<int> callback);
    }
}
