/*
 * Category page. On load it titles itself with the name query value and loads the items of the
 * category given by the id query value, through TypeList.getData.
 */
using System.Windows;

namespace Huyandan.Pages
{
    public partial class Types : TypeList
    {
        public Types()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Types_Loaded);
        }

        /// <summary>
        /// 分类的各项
        /// </summary>
        void Types_Loaded(object sender, RoutedEventArgs e)
        {
            title.Text = NavigationContext.QueryString["name"];
            // The id goes on unchanged after MarkUrl's "?t=" part.
            getData(App.MarkUrl(MyCom.GetTypesUrl) + "&id=" + NavigationContext.QueryString["id"], listbox, _progress);
        }
    }
}
