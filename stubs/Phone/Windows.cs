// 替身：Windows Phone 运行时的 System.Windows.*，只有应用和页面用到的成员；不画，不排版。
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class RoutedEventArgs : EventArgs { }
    public class UIElement { public double Opacity { get; set; } = 1; }

    public class FrameworkElement : UIElement
    {
        object dataContext;
        internal PropertyInfo binding;
        public string Name { get; set; }
        public object Tag { get; set; }
        public event RoutedEventHandler Loaded;
        internal void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());

        /// <summary>
        /// Silverlight passes DataContext down to child elements; here it sets only the property
        /// this element bound with {Binding}.
        /// </summary>
        public object DataContext
        {
            get { return dataContext; }
            set
            {
                dataContext = value;
                binding?.SetValue(this, value);
            }
        }
    }

    /// <summary>
    /// Prints one line and returns nothing, where Silverlight shows a modal dialog and returns a
    /// MessageBoxResult.
    /// </summary>
    public static class MessageBox { public static void Show(string text) => Console.WriteLine("MessageBox: " + text); }
    public static class Clipboard { public static void SetText(string text) => Console.WriteLine("Clipboard: " + text.Replace("\n", "\\n")); }
}

namespace System.Windows.Controls
{
    public class SelectionChangedEventArgs : RoutedEventArgs { }
    public class Panel : FrameworkElement { }
    public class Grid : Panel { }
    public class StackPanel : Panel { }
    /// <summary>
    /// Always true here; Silverlight returns false when the control cannot take focus.
    /// </summary>
    public class Control : FrameworkElement { public bool Focus() => true; }

    public class ContentControl : Control { public object Content { get; set; } }

    public class UserControl : ContentControl { }
    public class HyperlinkButton : Button { }
    public class Button : ContentControl { public event RoutedEventHandler Click; }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
        public event EventHandler<KeyEventArgs> KeyUp;
    }

    public class TextBlock : FrameworkElement
    {
        public List<Inline> Inlines { get; } = new List<Inline>();

        public string Text
        {
            get { return string.Concat(Inlines.Select(i => i is Run r ? r.Text : "\n")); }
            set { Inlines.Clear(); Inlines.Add(new Run { Text = value }); }
        }
    }

    public class ItemsControl : Control
    {
        public IEnumerable ItemsSource { get; set; }
        public string DisplayMemberPath { get; set; }
    }

    public class ListBox : ItemsControl
    {
        int selectedIndex = -1;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public object SelectedItem => ItemsSource?.Cast<object>().ElementAtOrDefault(selectedIndex);

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }
}

namespace System.Windows.Documents
{
    public class Inline { }
    public class LineBreak : Inline { }

    public class Run : Inline
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
    }
}

namespace System.Windows.Media
{
    public struct Color { }
    public class Brush { }
    public static class Colors { public static readonly Color White, Red; }

    public class SolidColorBrush : Brush { public SolidColorBrush(Color color) { } }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// 应用的 using 要这里有个类型；不画，没有动画
    /// </summary>
    public class Storyboard { }
}

namespace System.Windows.Input
{
    public enum Key { Enter = 3 }

    public class KeyEventArgs : RoutedEventArgs { public Key Key { get; set; } }
}
