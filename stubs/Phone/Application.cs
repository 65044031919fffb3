// 替身：Windows Phone 运行时的 Application。UI 线程是 new App() 装上的一个队列，宿主排空它；
// LoadComponent 照手机载入页面的 XAML：建元素，进属性元素，设属性，接事件，填 x:Name 字段。
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows;

/// <summary>
/// In Silverlight, Application derives from object and its UI work goes through a Dispatcher; here
/// the application itself is the SynchronizationContext.
/// </summary>
public class Application : SynchronizationContext
{
    static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
    readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
    int pending;
    public static new Application Current { get; private set; }

    public Application()
    {
        Current = this;
        SetSynchronizationContext(this);
    }

    public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
    public override void OperationStarted() => Interlocked.Increment(ref pending);
    public override void OperationCompleted() => Interlocked.Decrement(ref pending);

    /// <summary>
    /// 宿主用：执行队列里的事，直到没有未完成的请求
    /// </summary>
    public void DoEvents()
    {
        while (pending > 0 || queue.Count > 0)
        {
            if (queue.TryTake(out Action a, 20))
                a();
        }
    }

    static XElement Xaml(string path) => XElement.Load(Current.GetType().Assembly.GetManifestResourceStream(path));
    internal static Type ClassOf(string path) => Current.GetType().Assembly.GetType((string)Xaml(path).Attribute(X + "Class"));

    public static void LoadComponent(object component, Uri resourceLocator)
    {
        // Only a Uri containing ";component/" works here, and the part after it is read as a
        // manifest resource of the App's assembly.
        Fill(component, Xaml(resourceLocator.OriginalString.Split(";component/")[1]), component);
    }

    static void Fill(object el, XElement xaml, object page)
    {
        Type type = el.GetType();
        foreach (XAttribute a in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != X + "Class"))
        {
            EventInfo ev = type.GetEvent(a.Name.LocalName);
            PropertyInfo p = type.GetProperty(a.Name.LocalName);
            if (a.Name == X + "Name")
            {
                page.GetType().GetField(a.Value, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, el);
                type.GetProperty("Name")?.SetValue(el, a.Value);
            }
            else if (ev != null)
                ev.AddEventHandler(el, Delegate.CreateDelegate(ev.EventHandlerType, page, a.Value));
            else if (a.Value == "{Binding}")
                ((FrameworkElement)el).binding = p;
            else
                p.SetValue(el, p.PropertyType == typeof(object) ? a.Value : TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(a.Value));
        }
        foreach (XElement child in xaml.Elements())
        {
            // 属性元素（Owner.Property）设到页面有的属性上；内容只建出来，不排版
            string[] name = child.Name.LocalName.Split('.');
            object value = Create(name.Length == 2 ? child.Elements().Single() : child, page);
            if (name.Length == 2)
                type.GetProperty(name[1])?.SetValue(el, value);
        }
    }

    static object Create(XElement xaml, object page)
    {
        string ns = xaml.Name.NamespaceName;
        string name = (ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "System.Windows.Controls") + "." + xaml.Name.LocalName;
        object el = Activator.CreateInstance(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null));
        (page as PhoneApplicationPage)?.Elements.Add(el);
        Fill(el, xaml, page);
        return el;
    }
}
