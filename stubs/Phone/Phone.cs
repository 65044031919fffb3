// 替身：Windows Phone 运行时的导航和 Microsoft.Phone.*，只有应用和页面用到的成员；启动的任务打印成一行。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }
    public class NavigationContext { public Dictionary<string, string> QueryString { get; } = new Dictionary<string, string>(); }

    public class NavigationService
    {
        readonly Stack<PhoneApplicationPage> pages = new Stack<PhoneApplicationPage>();
        public object Content => pages.Peek();
        public bool CanGoBack => pages.Count > 1;

        /// <summary>
        /// 打开 Uri 的 .xaml 所指的页面，查询串放进 NavigationContext
        /// </summary>
        public bool Navigate(Uri source)
        {
            string[] uri = source.OriginalString.TrimStart('/').Split('?');
            var page = (PhoneApplicationPage)Activator.CreateInstance(Application.ClassOf(uri[0]));
            page.NavigationService = this;
            foreach (string[] pair in uri.Skip(1).SelectMany(q => q.Split('&')).Select(p => p.Split('=', 2)))
            {
                page.NavigationContext.QueryString[pair[0]] = Uri.UnescapeDataString(pair[1]);
            }
            if (pages.Count > 0)
                pages.Peek().OnNavigatedFrom(new NavigationEventArgs());
            pages.Push(page);
            page.OnLoaded();
            return true;
        }

        public void GoBack()
        {
            pages.Pop().OnNavigatedFrom(new NavigationEventArgs());
            pages.Peek().OnLoaded();
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : NavigationService { }

    public class PhoneApplicationPage : UserControl
    {
        /// <summary>
        /// 宿主用：页面 XAML 里的元素，按文档顺序
        /// </summary>
        public List<object> Elements { get; } = new List<object>();
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        public ApplicationBar ApplicationBar { get; set; }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
    }

    public class Pivot : ItemsControl { public object Title { get; set; } }
    public class PivotItem : ContentControl { public object Header { get; set; } }
    public class ContextMenu : ItemsControl { }
    public class MenuItem : Button { public object Header { get; set; } }
}

namespace Microsoft.Phone.Shell
{
    /// <summary>
    /// Only holds the flag; the platform's indicator shows a progress bar in the system tray.
    /// </summary>
    public class ProgressIndicator { public bool IsVisible { get; set; } }
    public class ApplicationBar { }
    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public event EventHandler Click;
    }
}

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }
        public void Show() => Console.WriteLine("WebBrowserTask: " + Uri.OriginalString);
    }
    public class MarketplaceReviewTask { public void Show() => Console.WriteLine("MarketplaceReviewTask"); }
}
