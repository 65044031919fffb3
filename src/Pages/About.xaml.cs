/*
 * Shows the about page, whose link button opens an external web address in the phone's browser
 * through WebBrowserTask.
 */
using System;
using System.Windows;
using Ads;
using Microsoft.Phone.Tasks;

namespace Huyandan.Pages
{
    public partial class About : MyPage
    {
        public About()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 下载链接
        /// </summary>
        private void HyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask web = new WebBrowserTask();
            web.Uri = new Uri("http://Elvatec.com");
            web.Show();
            return;
        }
    }
}
