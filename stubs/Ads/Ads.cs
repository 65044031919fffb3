// 替身：作者的 Ads 库。页面基类、提示、评分照常；广告管理和广告控件不出广告。
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace Ads
{
    public class MyPage : PhoneApplicationPage { }

    public static class Com
    {
        public static void msg(string text) => MessageBox.Show(text);
        public static void MsgTit(string text) => MessageBox.Show(text);
        public static void Review() => new MarketplaceReviewTask().Show();
    }

    public class AdsManager
    {
        public string pos;
        public event Action OnInitRequest;
        public void AdsInit() { }
    }

    public class AdsControl : Control
    {
        public UIElement item;
        public int itemY, itemHeight, canAdsY;
        public void Load(AdsManager ads) { }
    }
}

namespace Ads.Util
{
    public static class Fade
    {
        /// <summary>
        /// 透明度渐变；不画，直接到终值
        /// </summary>
        public static void opacity(this UIElement element, double to, int time) => element.Opacity = to;
    }
}
