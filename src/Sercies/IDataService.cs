using System.Collections.Generic;
using System.Threading.Tasks;
using Dratevia.Beauty.Domain;

namespace Dratevia.Beauty.Sercies
{
    /// <summary>
    /// The video site's web API. Pages start at 1; every call returns null when it fails.
    /// </summary>
    public interface IDataService
    {
        Task<IEnumerable<VideoInfo>> GetClassificationVideos(string id, ClassificationVideosSubType subType, int page, int size);
        Task<IEnumerable<VideoInfo>> GetUserVideos(string userId, int page, int size);
        Task<IEnumerable<RelatedInfo>> GetRelatedVideos(string id, int page, int size);
        Task<IEnumerable<CommentInfo>> GetCommentInfos(string id, int page, int size);
        Task<VideoInfo> GetVideo(string id);
    }
}
