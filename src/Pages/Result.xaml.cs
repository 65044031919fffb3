/*
 * Shows the detail for one entry: on load it reads the id and name from the query string, uses the
 * name as the pivot title and downloads XML for that typeid. The intro, normal and mean sections
 * each have their <b> tags removed and HTML entities decoded, then go into one of three text
 * blocks, with any <br/> turned into line breaks and a placeholder shown for empty or failed data.
 * Context menu items copy one block's text to the clipboard, chosen by the item's Tag.
 */
using System;
using System.Net;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Ads;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Huyandan.Pages {
    public partial class Result : MyPage {
        /// <summary>
        /// Empty until the first Loaded reads the query string; Loaded fires again on return, and
        /// the check keeps the first value.
        /// </summary>
        private string id = "";
        /// <summary>
        /// 每条数据
        /// </summary>
        public ObservableCollection<Data> Items = new ObservableCollection<Data>();

        public Result() {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Result_Loaded);
        }
        private void Result_Loaded(object sender, RoutedEventArgs e) {
            if (id == "") {
                id = NavigationContext.QueryString["id"];
                piv.Title = NavigationContext.QueryString["name"];
            }         
            if (Items.Count == 0) {
                getData(id);
            }
        }        

        /// <summary>
        /// 获取数据
        /// </summary>
        private void getData(string _id)
        {
            _progress.IsVisible = true;
            // The id is passed as the typeid parameter after the marked detail URL.
            string url = App.MarkUrl(MyCom.GetDetailUrl) + "&typeid=" + _id;
            WebClient webc = new WebClient();

            webc.OpenReadCompleted += delegate(object _, OpenReadCompletedEventArgs args) {
                    // On a network error all three blocks show the placeholder instead of staying
                    // blank.
                    if (args.Error != null)
                    {
                        Com.msg("网络错误，请检查网络是否连接好！");
                        //添加标题
                        txt1.Text = txt2.Text = txt3.Text = "暂无数据";
                        _progress.IsVisible = false;
                        return;
                    }
                    using (Stream xmlStream = args.Result)
                    {
                            var dt = XElement.Load(xmlStream);

                            var data1 = from el in dt.Elements("resultinfo")
                                        select el;

                            foreach (XElement item1 in data1)
                            {
                                if (item1.Attribute("result").Value == "1")
                                {
                                    // The single content element is a sibling of resultinfo under
                                    // the root and holds all sections as child elements.
                                    var item2 = dt.Element("content");
                                    TextConv(item2.Element("name").Value);
                                    TextConv(item2.Element("title").Value);
                                    // Decoding runs before the <br/> check, so an encoded break
                                    // becomes a real one: "a&lt;br/&gt;b" decodes to "a<br/>b" and
                                    // is split into "a" and "b".
                                    string txta = TextConv(item2.Element("intro").Value.Replace("<b>", "").Replace("</b>", ""));
                                    string txtb = TextConv(item2.Element("normal").Value.Replace("<b>", "").Replace("</b>", ""));
                                    string txtc = TextConv(item2.Element("mean").Value.Replace("<b>", "").Replace("</b>", ""));

                                    if (txta != "")
                                    {
                                        //有换行才显示换行
                                        if (txta.IndexOf("<br/>") == -1)
                                        {
                                            txt1.Text = txta;
                                        }
                                        else
                                        {
                                            // Each piece is followed by a LineBreak, so "a<br/>b"
                                            // yields Run a, break, Run b, break, leaving a
                                            // trailing break; setting Text to "" first empties the
                                            // inlines.
                                            string[] str0 = Regex.Split(txta, "<br/>", RegexOptions.IgnoreCase);
                                            txt1.Text = "";
                                            foreach (string item in str0)
                                            {
                                                txt1.Inlines.Add(new Run { Text = item });
                                                txt1.Inlines.Add(new LineBreak());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        txt1.Text =  "暂无数据" ;
                                    }
                                    if (txtb != "")
                                    {
                                        //有换行才显示换行
                                        if (txtb.IndexOf("<br/>") == -1)
                                        {
                                            txt2.Text = txtb;
                                        }
                                        else
                                        {
                                            // Same handling as the intro block, for the normal
                                            // section in txt2.
                                            string[] str0 = Regex.Split(txtb, "<br/>", RegexOptions.IgnoreCase);
                                            txt2.Text = "";
                                            foreach (string item in str0)
                                            {
                                                txt2.Inlines.Add(new Run { Text = item });
                                                txt2.Inlines.Add(new LineBreak());
                                            }
                                        }                                        
                                    }
                                    else
                                    {
                                        txt2.Text = "暂无数据" ;
                                    }
                                    if (txtc != "")
                                    {
                                        //有换行才显示换行
                                        if (txtc.IndexOf("<br/>") == -1)
                                        {
                                            txt3.Text = txtc;
                                        }
                                        else
                                        {
                                            // Same handling as the intro block, for the mean
                                            // section in txt3.
                                            string[] str0 = Regex.Split(txtc, "<br/>", RegexOptions.IgnoreCase);
                                            txt3.Text = "";
                                            foreach (string item in str0)
                                            {
                                                txt3.Inlines.Add(new Run { Text = item });
                                                txt3.Inlines.Add(new LineBreak());
                                            }
                                        }                                        
                                    }
                                    else
                                    {
                                        txt3.Text = "暂无数据" ;
                                    }
                                }
                                else {
                                    // A result other than "1" shows the placeholder in all three
                                    // blocks.
                                    txt1.Text = txt2.Text = txt3.Text =  "暂无数据";
                                }
                            }
                            _progress.IsVisible = false;
                    }
                };
            // The request runs asynchronously; the handler above does all the UI updates.
            webc.OpenReadAsync(new Uri(url), webc);
        }
        private void MenuItem_Click(object sender, RoutedEventArgs e) {
            MenuItem item = sender as MenuItem;
            string value = "";
            // Tags "1", "2" and "3" select txt1, txt2 and txt3; any other Tag leaves value empty
            // and an empty string is copied.
            string txt = item.Tag.ToString();
            if (txt == "1")
            {
                value = txt1.Text;
            }
            else if (txt == "2")
            {
                value = txt2.Text;
            }
            else if (txt == "3") {
                value = txt3.Text;
            }

            Clipboard.SetText(value);
            Com.MsgTit("复制成功！");
        }

        /// <summary>
        /// 转换HTML特殊字符
        /// </summary>
        private string TextConv(string str)
        {
            // Each entity is decoded in a single pass in this order, so "&amp;lt;" becomes "&lt;"
            // and not "<".
            return str.Replace("&gt;", ">")
                .Replace("&lt;", "<")
                .Replace("&amp;", "&")
                .Replace("&quot;", "\"")
                .Replace("&#176;", "°");
        }
    }
}
