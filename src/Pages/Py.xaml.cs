/*
 * Shows a list of initial letters bound to one list box; picking a letter opens the Pinyin page
 * with that letter as the py query value, and leaving the page clears the selection so the same
 * letter can be picked again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Collections.ObjectModel;

namespace Huyandan.Pages
{
    public partial class Py : Ads.MyPage
    {
        ObservableCollection<string> Items = new ObservableCollection<string> { 
        
        };
        public Py()
        {
            InitializeComponent();
            // The empty collection from the field initializer is replaced here before binding.
            Items = new ObservableCollection<string> { "A","B", "C", "D", "E", "F", "G", "H", "I", "J",
            "K","L","M","N","O","P","Q","R","S","T","U","W","X","Y","Z"
            };
            listbox.DataContext = Items;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            if (listbox.SelectedIndex != -1)
            {
                listbox.SelectedIndex = -1;
            }
            base.OnNavigatedFrom(e);
        }

        private void listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null item comes from the reset in OnNavigatedFrom and must not navigate.
            string _py = listbox.SelectedItem as string;
            if (_py == null)
                return;
            NavigationService.Navigate(new Uri("/Pages/Pinyin.xaml?py=" + _py, UriKind.Relative));
        }
    }
}
