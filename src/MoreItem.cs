namespace Huyandan
{
    /// <summary>
    /// 更多里的一项
    /// </summary>
    public class MoreItem
    {
        public string Text { get; set; }
        public string Img { get; set; }
    }
}
