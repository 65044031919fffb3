namespace Huyandan
{
    /// <summary>
    /// 分类或一项
    /// </summary>
    public class IndexBtn
    {
        public string Text { get; set; }
        public string Id { get; set; }
        public string type { get; set; }
    }
}
