// 替身：作者的 Web 服务。在 http://localhost:8088/ 上用自己的数据文件 data.xml 作答，筛选、查找、保存都真做。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace Server;

public static class Service
{
    static readonly XElement data = XElement.Load(typeof(Service).Assembly.GetManifestResourceStream("data.xml"));
    public static readonly List<string> Feedbacks = new List<string>();

    public static void Start()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:8088/");
        listener.Start();
        Task.Run(() =>
        {
            while (true)
                Answer(listener.GetContext());
        });
    }

    static void Main()
    {
        Start();
        Thread.Sleep(Timeout.Infinite);
    }

    static void Answer(HttpListenerContext context)
    {
        var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
        var items = data.Descendants("item");
        string path = context.Request.Url.AbsolutePath;
        if (path == "/feedback")
            Feedbacks.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
        var found = (path switch
        {
            "/index" => data.Elements("bigtype").Select(b => new XElement("bigtype", b.Attributes().Select(a => new XElement(a.Name, a.Value)))),
            "/search" => List(items.Where(i => ((string)i.Attribute("name")).Contains(query["word"]))),
            "/types" => List(items.Where(i => (string)i.Parent.Attribute("id") == query["id"])),
            "/pinyin" => List(items.Where(i => (string)i.Attribute("py") == query["py"])),
            "/detail" => items.Where(i => (string)i.Attribute("id") == query["typeid"])
                .Select(i => new XElement("content", new XElement("name", (string)i.Attribute("name")), new XElement("title", (string)i.Parent.Attribute("name")), i.Elements())),
            _ => Enumerable.Empty<XElement>()
        }).ToList();
        new XElement("root", new XElement("resultinfo", new XAttribute("result", found.Any() || path == "/feedback" ? 1 : 0)), found).Save(context.Response.OutputStream);
        context.Response.Close();
    }

    static IEnumerable<XElement> List(IEnumerable<XElement> items)
    {
        return items.Select(i => new XElement("type", new XElement("typeid", (string)i.Attribute("id")), new XElement("typename", (string)i.Attribute("name"))));
    }
}
