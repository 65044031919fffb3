/*
 * Holds the shared ads manager and a flag for the app. It creates the root navigation frame after
 * loading the App XAML, and offers a helper that makes each request address unique.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Ads;

namespace Huyandan
{
    public partial class App : Application
    {
        public static AdsManager ads = new AdsManager();
        public static bool isListBtnADS = false;
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();
            RootFrame = new PhoneApplicationFrame();
        }

        /// <summary>
        /// 地址加上时间，不用缓存
        /// </summary>
        public static string MarkUrl(string url)
        {
            // Appends "?t=" and the current tick count, so two calls seldom give the same address;
            // because the query string is already started, callers add their own parameters with
            // "&".
            return url + "?t=" + DateTime.Now.Ticks;
        }
    }
}
