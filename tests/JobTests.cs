using System;
using System.IO;
using System.Linq;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 像示例那样经 App 和它的框架从首页走各个功能；服务在进程里启动。
    /// 替身打印的行经 Console 读，所以都在这一个类里。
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
        /// 在测试里建 App，UI 队列才装在测试的线程上
        /// </summary>
        string Start()
        {
            Console.SetOut(output);
            phone = new Phone();
            return phone.Screen();
        }

        /// <summary>
        /// 用户的输入，{名字或文字} 换成那个元素的编号；返回新的一屏
        /// </summary>
        string Do(string input, string element)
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
    }
}
