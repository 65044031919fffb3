/*
 * Feedback page that sends the trimmed text of the box to the feedback address as a POST.
 * Whitespace-only input or a network error only shows a message. After the reply reports success,
 * the page goes back to the one it came from.
 */
using System;
using System.Net;
using System.Windows;
using System.Xml.Linq;
using Ads;

namespace Huyandan.Pages
{
    public partial class Feedback : MyPage
    {
        public Feedback()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 发送反馈
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Input of spaces only counts as empty, and no request is made.
            if (txt.Text.Trim() == "")
            {
                Com.msg("请输入您的意见！");
                txt.Focus();
                return;
            }
            // The indicator stays on until the completion callback turns it off, whether the
            // request failed or not.
            _progress.IsVisible = true;
            WebClient webc = new WebClient();
            webc.UploadStringCompleted += delegate(object _, UploadStringCompletedEventArgs args)
            {
                _progress.IsVisible = false;
                if (args.Error != null)
                {
                    Com.msg("网络错误，请检查网络是否连接好！");
                    return;
                }
                // A result other than "1" leaves the page open and shows nothing.
                if (XElement.Parse(args.Result).Element("resultinfo").Attribute("result").Value == "1")
                {
                    Com.msg("谢谢您的反馈！");
                    NavigationService.GoBack();
                }
            };
            // The request body is the bare text, not a form field.
            webc.UploadStringAsync(new Uri(App.MarkUrl(MyCom.FeedbackUrl)), "POST", txt.Text.Trim());
        }
    }
}
