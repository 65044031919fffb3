/*
 * List page for one pinyin initial. On load it titles itself with the py query value and loads the
 * matching items through TypeList.getData.
 */
using System.Windows;

namespace Huyandan.Pages
{
    public partial class Pinyin : TypeList
    {
        public Pinyin()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Pinyin_Loaded);
        }

        /// <summary>
        /// 拼音首字母的各项
        /// </summary>
        void Pinyin_Loaded(object sender, RoutedEventArgs e)
        {
            title.Text = NavigationContext.QueryString["py"];
            // MarkUrl has already started the query string, so the letter is joined with "&".
            getData(App.MarkUrl(MyCom.GetPinyinUrl) + "&py=" + title.Text, listbox, _progress);
        }
    }
}
