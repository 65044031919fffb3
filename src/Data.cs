namespace Huyandan
{
    /// <summary>
    /// 分类或一项
    /// </summary>
    public class IndexBtn
    {
        /// <summary>
        /// Text and Id are filled from typename and typeid; Id goes into the Result page query.
        /// </summary>
        public string Text { get; set; }
        public string Id { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// 更多里的一项
    /// </summary>
    public class MoreItem
    {
        public string Text { get; set; }
        public string Img { get; set; }
    }

    /// <summary>
    /// 每条数据
    /// </summary>
    public class Data
    {
    }
}
