namespace RENNOTIA
{
    /// <summary>
    /// 分享信息类型,预留用于将来根据不同的分享类型获取的制定的文案
    /// </summary>
    public enum EShareMessage
    {
        /// <summary>
        /// 绘画猩球
        /// </summary>
        Painting = 0,
        /// <summary>
        /// 建构猩球
        /// </summary>
        Buildingblocks,
        /// <summary>
        /// 故事猩球
        /// </summary>
        Story,
        /// <summary>
        /// 烘焙猩球
        /// </summary>
        Baking
    }
}
