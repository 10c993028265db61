namespace Dratevia.Beauty.Domain
{
    /// <summary>
    /// A classification's video lists: Elite the featured videos, Hot the most played, All the newest.
    /// </summary>
    public enum ClassificationVideosSubType
    {
        Elite,
        Hot,
        All
    }
}
