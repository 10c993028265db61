/*
 * Each public method builds a relative API path, escaping IDs with Uri.EscapeDataString, and sends
 * it through Get. Get reads the JSON with a new HttpClient on each call and turns any failure into
 * default(T), which is null for every result type here.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Dratevia.Beauty.Beauty.Core;
using Dratevia.Beauty.Domain;

namespace Dratevia.Beauty.Sercies
{
    /// <summary>
    /// Reads the video API's JSON over HTTP from the address in the ServiceUrl setting.
    /// </summary>
    public class DataService : IDataService
    {
        /// <summary>
        /// Web defaults read camelCase names, match properties case-insensitively and accept
        /// numbers written as quoted strings.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        public Task<IEnumerable<VideoInfo>> GetClassificationVideos(string id, ClassificationVideosSubType subType, int page, int size)
        {
            // The enum is written by name, so subType Hot, page 2 and size 20 give
            // type=Hot&page=2&size=20.
            return Get<IEnumerable<VideoInfo>>(string.Format("classifications/{0}/videos?type={1}&page={2}&size={3}", Uri.EscapeDataString(id), subType, page, size));
        }

        public Task<IEnumerable<VideoInfo>> GetUserVideos(string userId, int page, int size)
        {
            return Get<IEnumerable<VideoInfo>>(string.Format("users/{0}/videos?page={1}&size={2}", Uri.EscapeDataString(userId), page, size));
        }

        public Task<IEnumerable<RelatedInfo>> GetRelatedVideos(string id, int page, int size)
        {
            return Get<IEnumerable<RelatedInfo>>(string.Format("videos/{0}/related?page={1}&size={2}", Uri.EscapeDataString(id), page, size));
        }

        public Task<IEnumerable<CommentInfo>> GetCommentInfos(string id, int page, int size)
        {
            return Get<IEnumerable<CommentInfo>>(string.Format("videos/{0}/comments?page={1}&size={2}", Uri.EscapeDataString(id), page, size));
        }

        public Task<VideoInfo> GetVideo(string id)
        {
            return Get<VideoInfo>("videos/" + Uri.EscapeDataString(id));
        }

        private static async Task<T> Get<T>(string path)
        {
            try
            {
                // ServiceUrl is read on each call, so a changed setting applies to the next
                // request; paths resolve below the base only when it ends in a slash.
                using (var client = new HttpClient { BaseAddress = new Uri(SettingHelper.Get("ServiceUrl", "http://localhost:5080/")) })
                {
                    return JsonSerializer.Deserialize<T>(await client.GetStringAsync(path), Options);
                }
            }
            catch (Exception)
            {
                // A bad address, a network error, a non-success status and malformed JSON all end
                // here, so callers get null instead of an exception.
                return default(T);
            }
        }
    }
}
