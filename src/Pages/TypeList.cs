/*
 * Shared base of the category and pinyin pages. getData fetches an XML list once and fills Items
 * with id and name pairs. It then binds Items to the page's ListBox. Picking an entry opens Result
 * with that id and name. Leaving the page clears the selection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;
using Ads;

namespace Huyandan.Pages
{
    /// <summary>
    /// 分类页和拼音页共用：列出各项，选一项看解读
    /// </summary>
    public class TypeList : MyPage
    {
        /// <summary>
        /// Kept for the life of the page instance, so it survives later Loaded events.
        /// </summary>
        private ObservableCollection<IndexBtn> Items = new ObservableCollection<IndexBtn>();
        private ListBox list;

        /// <summary>
        /// 获取各项
        /// </summary>
        protected void getData(string url, ListBox listbox, ProgressIndicator _progress)
        {
            // Stored before the early return, because listbox_SelectionChanged and OnNavigatedFrom
            // read it on every visit.
            list = listbox;
            // Loaded fires again when the user comes back to this page; a page that already has
            // items sends no second request.
            if (Items.Count != 0)
                return;
            _progress.IsVisible = true;
            WebClient webc = new WebClient();
            webc.OpenReadCompleted += delegate(object _, OpenReadCompletedEventArgs args)
            {
                _progress.IsVisible = false;
                if (args.Error != null)
                {
                    Com.msg("网络错误，请检查网络是否连接好！");
                    return;
                }
                using (Stream xmlStream = args.Result)
                {
                    var dt = XElement.Load(xmlStream);
                    // Any result other than "1" means no data, and the list stays empty.
                    if (dt.Element("resultinfo").Attribute("result").Value != "1")
                    {
                        Com.msg("暂无数据！");
                        return;
                    }
                    foreach (XElement item in dt.Elements("type"))
                    {
                        Items.Add(new IndexBtn { Id = item.Element("typeid").Value, Text = item.Element("typename").Value });
                    }
                    // Bound once after all adds, so the list shows the full set in one step.
                    listbox.DataContext = Items;
                }
            };
            webc.OpenReadAsync(new Uri(url), webc);
        }

        protected void listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IndexBtn item = list.SelectedItem as IndexBtn;
            if (item == null)
                return;
            NavigationService.Navigate(new Uri("/Pages/Result.xaml?id=" + item.Id + "&name=" + item.Text, UriKind.Relative));
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Without the reset, picking the same index after coming back would not change
            // SelectedIndex and would raise no event. The reset itself raises SelectionChanged
            // with no item, which the null check above ignores.
            list.SelectedIndex = -1;
            base.OnNavigatedFrom(e);
        }
    }
}
