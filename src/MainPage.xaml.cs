/*
 * Builds the start page: on first load it downloads the category list as XML, sorts each entry by
 * its type field into one of two collections, and binds them to two list boxes, while a fixed menu
 * list is bound in the constructor. The search box sends the trimmed term to a search URL, refills
 * a third collection from the reply and writes a colored summary of the hit count. Selecting an
 * item in any list navigates to another page, passing values from the item in the query string.
 * Leaving the page clears every selection so the same item can be picked again on return.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Input;
using Ads;
using Ads.Util;


namespace Huyandan
{
    public partial class MainPage : MyPage
    {
        /// <summary>
        /// 分类
        /// </summary>
        public ObservableCollection<IndexBtn> Items = new ObservableCollection<IndexBtn>();
        /// <summary>
        /// 其他分类
        /// </summary>
        private ObservableCollection<IndexBtn> Items1 = new ObservableCollection<IndexBtn>();
        /// <summary>
        /// Bottom menu entries; listbox2_SelectionChanged picks the action by comparing Text, so
        /// the texts used here and there must match exactly.
        /// </summary>
        private ObservableCollection<MoreItem> Items2 = new ObservableCollection<MoreItem>();
        /// <summary>
        /// Search results, cleared before each search and refilled by getData.
        /// </summary>
        private ObservableCollection<IndexBtn> Items3 = new ObservableCollection<IndexBtn>();    
        /// <summary>
        /// Trimmed term of the latest search, appended to the search URL by getData.
        /// </summary>
        string word = "";

        // 构造函数
        public MainPage()
        {
            InitializeComponent();
            // The category download waits for Loaded, while setMore runs at once because it only
            // needs the list box to exist.
            Loaded += new RoutedEventHandler(MainPage_Loaded);
            setMore();            
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again each time the user navigates back to this page, so the count
            // check stops a second request from duplicating the categories; after a failed request
            // Items is still empty and the next Loaded retries.
            if (Items.Count == 0) {
                getIndexBtn();
            }
        }

        /// <summary>
        /// 获取广告
        /// </summary>
        private void ShowAds()
        {
            // The handler is attached before AdsInit is called; it inserts the "精品软件" entry at
            // index 0 so it heads the menu, and it configures homeAD with the category list box
            // and position values before loading it.
            App.ads.OnInitRequest += () =>
            {
                /*热门软件*/
                App.ads.pos = "1";
                App.isListBtnADS = true;
                Items2.Insert(0, new MoreItem { Text = "精品软件", Img = "/Images/more_01.png" });
                homeAD.item = listbox1;
                homeAD.itemY = 30;
                homeAD.itemHeight = 30;
                homeAD.canAdsY = 40;

                homeAD.Load(App.ads);
            };
            // The flag is reset here and set to true only inside the callback.
            App.isListBtnADS = false;
            App.ads.AdsInit();
        }
       
        /// <summary>
        /// 获取分类
        /// </summary>
        private void getIndexBtn()
        {
            // The request URL is produced by App.MarkUrl from the base index URL; the progress
            // indicator stays visible until the callback hides it.
            string url = App.MarkUrl(MyCom.GetIndexUrl);
            _progress.IsVisible = true;
            var webc = new WebClient();
            webc.OpenReadCompleted += delegate (object _, OpenReadCompletedEventArgs args) {
                // On a network error nothing is added, so Items stays empty and the next Loaded
                // tries again.
                if (args.Error != null)
                {
                    Com.msg("网络错误，请检查网络是否连接好！");
                    _progress.IsVisible = false;
                    return;
                }
                using (Stream xmlStream = args.Result) {
                    var dt = XElement.Load(xmlStream);

                    // The reply root holds resultinfo elements whose result attribute is "1" on
                    // success; the bigtype category elements are siblings of resultinfo under the
                    // same root, not its children.
                    var data1 = from el in dt.Elements("resultinfo")
                                select el;
                    //加载分类数据
                    foreach (XElement item in data1)
                    {
                        if (item.Attribute("result").Value == "1")
                        {
                            var data2 = from el in dt.Elements("bigtype")
                                        select el;
                            foreach (XElement item2 in data2)
                            {
                                string typeTxt = item2.Element("type").Value;
                               
                                // The Replace shortens one label, so a name ending in "（B超、A超）" is
                                // shown ending in "(A、B超)".
                                IndexBtn ib = new IndexBtn
                                {
                                    Text = item2.Element("name").Value.Replace("（B超、A超）", "(A、B超)"),
                                    Id = item2.Element("id").Value,
                                    type = typeTxt
                                };
                                // Type "1" goes to Items (listbox1); every other value, including
                                // an empty one, goes to Items1 (listbox4).
                                if (typeTxt == "1")
                                {
                                    Items.Add(ib);
                                }
                                else { 
                                    //检验其他
                                   Items1.Add(ib);                                    
                                }  
                            }
                            // Binding happens after the loop, but because both collections are
                            // observable, any items added later would appear as well.
                            listbox1.DataContext = Items;
                            listbox4.DataContext = Items1; 
                        }
                        else
                        {
                            Com.msg("暂无数据！");
                        }
                    }

                    _progress.IsVisible = false;
                }
            };
            // OpenReadAsync returns at once and the handler above runs when the reply arrives; the
            // WebClient passed as user state is not read by the handler.
            webc.OpenReadAsync(new Uri(url), webc);           
        }

        /// <summary>
        /// 设置下面菜单的按钮
        /// </summary>
        private void setMore()
        {
            // Fixed order of the menu; the ad entry, if added, is inserted ahead of these.
            Items2.Add(new MoreItem { Img = "/Images/more_05.png", Text = "给我们评分" });            
            Items2.Add(new MoreItem { Img = "/Images/more_02.png", Text = "意见反馈" });
            Items2.Add(new MoreItem { Img = "/Images/more_03.png", Text = "关于" });
            listbox2.DataContext = Items2;
        }

        private void listbox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {           
            // SelectedItem is null when OnNavigatedFrom resets the selection, which also raises
            // this event; the check keeps that reset from triggering an action.
            MoreItem item = listbox2.SelectedItem as MoreItem;
            if (item == null)
                return;
            if (item.Text == "精品软件")
            {
                // This page lives in the Ads assembly, so it is addressed with a component URI.
                NavigationService.Navigate(new Uri("/Ads;component/Pages/Soft.xaml", UriKind.Relative));
            }
            else if (item.Text == "意见反馈")
            {
                NavigationService.Navigate(new Uri("/Pages/Feedback.xaml", UriKind.Relative));              
            }else if (item.Text == "给我们评分")
            {
                // This entry does not navigate within the app, so its selection stays set until
                // OnNavigatedFrom runs, and tapping it again meanwhile raises no SelectionChanged.
                Com.Review();
            }
            else if (item.Text == "关于")
            {
                NavigationService.Navigate(new Uri("/Pages/About.xaml", UriKind.Relative));
            }
        }

        private void listbox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender is used instead of a fixed list box, so any list box wired to this
            // handler works; its Tag supplies the type parameter.
            ListBox lb = sender as ListBox;
            IndexBtn ib = lb.SelectedItem as IndexBtn;
            if (ib == null)
                return;
            
            // For example, Text "X", Id "5" and Tag "1" give
            // "/Pages/Types.xaml?name=X&id=5&type=1".
            NavigationService.Navigate(new Uri("/Pages/Types.xaml?name=" + ib.Text + "&id=" + ib.Id + "&type=" + lb.Tag, UriKind.Relative));            
        }
        
        /// <summary>
        /// 返回时清空选择           
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Resetting to -1 lets the same item be chosen again after returning; each reset
            // raises SelectionChanged with a null item, which the handlers ignore.
            if (listbox1.SelectedIndex != -1)
            {
              listbox1.SelectedIndex = -1;
            }
            if (listbox2.SelectedIndex != -1)
            {
               listbox2.SelectedIndex = -1;
            }
            if (listbox3.SelectedIndex != -1)
            {
              listbox3.SelectedIndex = -1;
            }
            if (listbox4.SelectedIndex != -1)
            {
              listbox4.SelectedIndex = -1;
            }            
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// 拼音搜索
        /// </summary>
        private void Click_Py(object sender, EventArgs e) {
            NavigationService.Navigate(new Uri("/Pages/Py.xaml", UriKind.Relative));
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void ButtonSearch_Click(object sender, RoutedEventArgs e)
        {
            // An empty box only gets focus back; a box holding only spaces passes this check and
            // searches with an empty trimmed term.
            if (txt.Text == "") {
                txt.Focus();
                return;
            }
            //关闭虚拟键盘或隐藏键盘
            this.Focus();

            //清空数据源
            Items3.Clear();
            // Items3 was cleared first, so the count in the summary reflects only this search.
            word = txt.Text.Trim();
            getData();
        }
        private void Input_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the same path as the button; passing null is fine because
            // ButtonSearch_Click does not read its arguments.
            if (e.Key == Key.Enter)
                ButtonSearch_Click(null, null);
        }

        /// <summary>
        /// 获取搜索结果
        /// </summary>
        private void getData()
        {                      
            //显示加载图标
            _progress.IsVisible = true;
            // The term is added as the word parameter after the marked search URL.
            var url = App.MarkUrl(MyCom.SearchUrl) + "&word="+word;
            WebClient webc = new WebClient();
            webc.OpenReadCompleted += delegate(object _, OpenReadCompletedEventArgs args)
            {
                // On error Items3 stays empty and the summary and result panel are left unchanged.
                if (args.Error != null)
                {
                    Com.msg("网络错误，请检查网络是否连接好！");
                    _progress.IsVisible = false;
                    return;
                }
                using (Stream xmlStream = args.Result)
                {
                    var dt = XElement.Load(xmlStream);
                    var data1 = from el in dt.Elements("resultinfo")
                                select el;
                    //找到返回数据
                    foreach (XElement item in data1)
                    {
                        if (item.Attribute("result").Value == "1")
                        {
                            // Each result is a type element at the root level carrying typeid and
                            // typename.
                            var data2 = from el in dt.Elements("type")
                                        select el;
                            foreach (XElement item2 in data2)
                            {
                                Items3.Add(new IndexBtn {
                                    Id = item2.Element("typeid").Value, 
                                    Text = item2.Element("typename").Value
                                });
                            }
                            listbox3.DataContext = Items3;
                        }                       
                    }
                    _progress.IsVisible = false;
                }
                // grd2 starts at opacity 0 and is shown on the first search that gets this far;
                // later searches skip the call.
                if (grd2.Opacity == 0) {
                    grd2.opacity(1,200);
                }
                if (Items3.Count == 0)
                {
                    // Setting Text to "" clears the Inlines left by the previous search so the
                    // runs do not pile up; the term is shown in red between white runs.
                    tishi.Text = "";
                    tishi.Inlines.Add(new Run
                    {
                        Text = "抱歉，没有找到关于“",
                        Foreground = new SolidColorBrush(Colors.White)
                    });
                    tishi.Inlines.Add(new Run
                    {
                        Text = txt.Text.Trim(),
                        Foreground = new SolidColorBrush(Colors.Red)
                    });
                    tishi.Inlines.Add(new Run
                    {
                        Text = "”的信息。",
                        Foreground = new SolidColorBrush(Colors.White)
                    });
                    return;
                }
                else if (Items3.Count != 0) {
                    tishi.Text = "";
                    tishi.Inlines.Add(new Run
                    {
                        Text = "搜索“",
                        Foreground = new SolidColorBrush(Colors.White)
                    });
                    tishi.Inlines.Add(new Run
                    {
                        Text = txt.Text.Trim(),
                        Foreground = new SolidColorBrush(Colors.Red)
                    });
                    // For example, three hits for "abc" read 搜索“abc”的信息，共3条.
                    tishi.Inlines.Add(new Run
                    {
                        Text = "”的信息，共" + Items3.Count + "条",
                        Foreground = new SolidColorBrush(Colors.White)
                    });
                }
            };
            webc.OpenReadAsync(new Uri(url), webc);
        }

        private void listbox3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IndexBtn item = listbox3.SelectedItem as IndexBtn;
            if (item == null)
                return;
            // Result reads the id and name keys from this query string.
            NavigationService.Navigate(new Uri("/Pages/Result.xaml?id=" + item.Id + "&name=" + item.Text, UriKind.Relative));
        }
    }
}
