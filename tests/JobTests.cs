using System;
using System.IO;
using System.Linq;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 像示例那样从首页走各个功能；服务在进程里启动。替身打印的行经 Console 读，所以都在这一个类里。
    /// </summary>
    public class JobTests
    {
        readonly StringWriter output = new StringWriter();
        Phone phone;

        static JobTests()
        {
            Server.Service.Start();
        }

        /// <summary>
        /// App 在测试里建，UI 队列才装在测试的线程上
        /// </summary>
        string Start()
        {
            Console.SetOut(output);
            phone = new Phone();
            return phone.Screen();
        }

        /// <summary>
        /// 输入里的 {} 换成名字或文字为 element 的元素的编号
        /// </summary>
        string Do(string input, string element = "")
        {
            string line = phone.Screen().Split('\n').First(l => !l.StartsWith(" ") && (l.Contains(" " + element + " ") || l.EndsWith(" " + element)));
            phone.Do(input.Replace("{}", line.Split(' ')[0]));
            return phone.Screen();
        }

        [Fact]
        public void MainPageListsCategoriesSplitByType()
        {
            string screen = Start();
            Assert.Contains("listbox1 \n    0 血常规\n    1 尿常规\n9", screen);
            Assert.Contains("listbox4 \n    0 超声检查(A、B超)\n    1 心电图\n11", screen);
        }

        [Fact]
        public void SearchListsMatchesOrSaysNoneAndSendsNothingWhenEmpty()
        {
            Start();
            Assert.Contains("tishi 搜索“血”的信息，共2条\n7 ListBox listbox3 \n    0 血红蛋白\n    1 血小板计数\n8", Do("type {} 血", "txt"));
            Assert.Contains("tishi 搜索“血”的信息，共2条\n", Do("type {} ", "txt"));
            Assert.Contains("tishi 抱歉，没有找到关于“钙”的信息。\n7 ListBox listbox3 \n8", Do("type {} 钙", "txt"));
        }

        [Fact]
        public void ResultShowsCleanSectionsOrNoData()
        {
            Start();
            Do("type {} 白细胞", "txt");
            string screen = Do("pick {} 0", "listbox3");
            Assert.Contains("piv 白细胞计数\n", screen);
            Assert.Contains("txt1 白细胞抵御感染。 / 缩写：WBC / \n", screen);
            Assert.Contains("txt3 >10：细菌感染；<4：病毒感染。\n", screen);
            phone.Do("back");
            Do("type {} 肝胆", "txt");
            Assert.Contains("txt2 暂无数据\n", Do("pick {} 0", "listbox3"));
            phone.App.RootFrame.Navigate(new Uri("/Pages/Result.xaml?id=99&name=钙", UriKind.Relative));
            phone.App.DoEvents();
            Assert.Equal(3, phone.Screen().Split("暂无数据").Length - 1);
        }

        [Fact]
        public void CopyPutsEachSectionOnTheClipboard()
        {
            Start();
            Do("type {} 血红", "txt");
            Do("pick {} 0", "listbox3");
            phone.Do("tap 6");
            phone.Do("tap 10");
            phone.Do("tap 14");
            Assert.Contains("Clipboard: 红细胞里运氧的蛋白。\nMessageBox: 复制成功！\nClipboard: 男：120～160 g/L\\n女：110～150 g/L\\n\nMessageBox: 复制成功！\nClipboard: 减少见于贫血。\nMessageBox: 复制成功！\n", output.ToString());
        }

        [Fact]
        public void BackClearsTheSelectionSoTheSameItemOpensAgain()
        {
            Start();
            Do("type {} 血", "txt");
            Do("pick {} 1", "listbox3");
            phone.Do("back");
            Assert.Contains("piv 血小板计数", Do("pick {} 1", "listbox3"));
        }

        [Fact]
        public void RateLaunchesTheReviewTask()
        {
            Start();
            Do("pick {} 0", "listbox2");
            Assert.Contains("MarketplaceReviewTask\n", output.ToString());
        }

        [Fact]
        public void AboutOpensTheMakersSite()
        {
            Start();
            Do("pick {} 2", "listbox2");
            Do("tap {}", "http://Elvatec.com");
            Assert.Contains("WebBrowserTask: http://Elvatec.com\n", output.ToString());
        }
    }
}
