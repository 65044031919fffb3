/*
 * Service addresses, each built from the base address plus one path; the pages pass them through
 * App.MarkUrl before requesting.
 */
namespace Huyandan
{
    /// <summary>
    /// 服务的地址（本机）
    /// </summary>
    public class MyCom
    {
        /// <summary>
        /// The trailing slash is why the paths below are appended without one.
        /// </summary>
        public const string BaseUrl = "http://localhost:8088/";
        public const string GetIndexUrl = BaseUrl + "index";
        public const string SearchUrl = BaseUrl + "search";
        public const string GetDetailUrl = BaseUrl + "detail";
        public const string GetTypesUrl = BaseUrl + "types";
        public const string GetPinyinUrl = BaseUrl + "pinyin";
        public const string FeedbackUrl = BaseUrl + "feedback";
    }
}
