namespace Dratevia.Beauty.Social
{
    /// <summary>
    /// A social network's OAuth client: the page at AuthorizeUrl signs the user in.
    /// </summary>
    public abstract class SocialClientBase
    {
        protected readonly string AppKey;
        protected readonly string AppSecret;
        protected readonly string RedirectUri;

        protected SocialClientBase(string appKey, string appSecret, string redirectUri)
        {
            AppKey = appKey;
            AppSecret = appSecret;
            RedirectUri = redirectUri;
        }

        public abstract string AuthorizeUrl { get; }
    }
}
