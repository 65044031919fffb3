namespace Huyandan
{
    /// <summary>
    /// 每条数据
    /// </summary>
    public class Data
    {
    }
}
