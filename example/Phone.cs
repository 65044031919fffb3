// 手机的一方：建 App，导航到首页，每屏显示成编号的行，把输入交给页面。
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Huyandan;
using Microsoft.Phone.Controls;

namespace Example;

public class Phone
{
    /// <summary>
    /// Creating the App also makes it this thread's synchronization context, so web replies the
    /// pages wait for run only inside DoEvents.
    /// </summary>
    public readonly App App = new App();
    /// <summary>
    /// Read fresh on every use, since each navigation changes the top of the frame's stack.
    /// </summary>
    public PhoneApplicationPage Page => (PhoneApplicationPage)App.RootFrame.Content;

    public Phone()
    {
        App.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        // Runs queued callbacks until no request is pending, so the first screen already shows the
        // loaded lists.
        App.DoEvents();
    }

    public string Screen()
    {
        // Each element gets one line that starts with its index, the number Do takes. For example,
        // "7 ListBox listbox3 " is followed by the list's items, indented and numbered from 0.
        string screen = "== " + Page.GetType().Name + " ==\n";
        foreach (var (el, n) in Page.Elements.Select((el, n) => (el, n)))
        {
            // Only properties that exist on the element and currently hold a string are shown;
            // object-typed Header or Title count when they hold text.
            var texts = new[] { "Title", "Header", "Content", "Text" }.Select(p => el.GetType().GetProperty(p)?.GetValue(el)).OfType<string>();
            // Line breaks become " / " so that each element stays on one line.
            screen += n + " " + el.GetType().Name + " " + (el as FrameworkElement)?.Name + " " + string.Join(" ", texts).Replace("\n", " / ") + "\n";
            var list = el as ListBox;
            // An element that is not a ListBox, or has no ItemsSource, lists no items.
            foreach (var (item, i) in (list?.ItemsSource ?? new object[0]).Cast<object>().Select((item, i) => (item, i)))
            {
                // Without DisplayMemberPath an item prints through ToString; otherwise the named
                // property is read by reflection.
                screen += "    " + i + " " + (string.IsNullOrEmpty(list.DisplayMemberPath) ? item : item.GetType().GetProperty(list.DisplayMemberPath).GetValue(item)) + "\n";
            }
        }
        return screen;
    }

    /// <summary>
    /// tap N、pick N i、type N 文字（再按回车）、back；首页上 back 为 false，退出
    /// </summary>
    public bool Do(string input)
    {
        // The two added spaces guarantee three parts: "back" gives "back", "", "", and "type 3 血"
        // gives "type", "3", "血  ", which is why the text is trimmed below.
        string[] word = (input + "  ").Split(' ', 3);
        // The number is the element index that Screen prints.
        object el = word[1] == "" ? null : Page.Elements[int.Parse(word[1])];
        // Returning false on the first page ends the loop in Main.
        if (word[0] == "back" && !App.RootFrame.CanGoBack)
            return false;
        if (word[0] == "back")
            App.RootFrame.GoBack();
        if (word[0] == "tap")
            Raise(el, "Click", new RoutedEventArgs());
        if (word[0] == "pick")
            ((ListBox)el).SelectedIndex = int.Parse(word[2]);
        if (word[0] == "type")
        {
            ((TextBox)el).Text = word[2].Trim();
            // The text is set first, then the Enter key-up is raised as pressing the key would.
            Raise(el, "KeyUp", new KeyEventArgs { Key = Key.Enter });
        }
        // Lets the replies to any request started by this action arrive before the next Screen.
        App.DoEvents();
        return true;
    }

    /// <summary>
    /// Calls an event's handlers through the private delegate field of the same name that holds
    /// them. Base types are searched because the event may be declared on Button while the element
    /// is a subclass. If no such field exists, nothing happens.
    /// </summary>
    static void Raise(object el, string name, EventArgs e)
    {
        for (Type t = el.GetType(); t != null; t = t.BaseType)
        {
            (t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(el) as Delegate)?.DynamicInvoke(el, e);
        }
    }

    /// <summary>
    /// Prints the screen, then runs one command per input line until input ends or back is given on
    /// the first page.
    /// </summary>
    static void Main()
    {
        var phone = new Phone();
        string input;
        Console.Write(phone.Screen());
        while ((input = Console.ReadLine()) != null && phone.Do(input))
        {
            Console.Write(phone.Screen());
        }
    }
}
