using System;

namespace Dratevia.Beauty.Social
{
    public class WeiboClient : SocialClientBase
    {
        public WeiboClient(string appKey, string appSecret, string redirectUri) : base(appKey, appSecret, redirectUri)
        {
        }

        /// <summary>
        /// Asks for an authorization code for the app key, sent back to the redirect address.
        /// </summary>
        public override string AuthorizeUrl
        {
            get
            {
                return string.Format("https://api.weibo.com/oauth2/authorize?client_id={0}&redirect_uri={1}&response_type=code",
                    Uri.EscapeDataString(AppKey), Uri.EscapeDataString(RedirectUri));
            }
        }
    }
}
