/*
 * End-to-end tests that drive the app through Phone commands against the local Server.Service and
 * check the printed screen and console lines. xUnit creates a new instance for each test, so each
 * test starts with a fresh Phone and output buffer. Go runs commands, drains the UI queue and
 * returns the screen. Expected strings depend on the element numbering from Screen and on the
 * service's data file.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Xunit;

namespace Tests;

/// <summary>
/// 替身打印的行经 Console 读，所以都在这一个类里
/// </summary>
public class JobTests
{
    /// <summary>
    /// Collects every line printed during the test, such as message boxes, clipboard text and
    /// launched tasks.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    Phone phone;

    static JobTests()
    {
        // Runs once for the class, so the listener on the fixed port is started only once.
        Server.Service.Start();
    }

    /// <summary>
    /// App 在测试里建，UI 队列才在测试的线程上
    /// </summary>
    string Go(params string[] inputs)
    {
        Console.SetOut(output);
        // Reused within one test, so each later Go continues from the page the previous one left
        // open.
        phone = phone ?? new Phone();
        foreach (string input in inputs)
        {
            phone.Do(input);
        }
        // Also covers a Go with no inputs, such as after the direct Navigate in
        // ResultShowsCleanSectionsOrNoData.
        phone.App.DoEvents();
        return phone.Screen();
    }

    [Fact]
    public void MainPageListsCategoriesSplitByType()
    {
        string screen = Go();
        // The "9" that follows proves the next element's line begins there, so listbox1 holds
        // exactly these two items.
        Assert.Contains("listbox1 \n    0 血常规\n    1 尿常规\n9", screen);
        Assert.Contains("listbox4 \n    0 超声检查(A、B超)\n    1 心电图\n11", screen);
    }

    [Fact]
    public void SearchListsMatchesOrSaysNoneAndSendsNothingWhenEmpty()
    {
        Assert.Contains("tishi 搜索“血”的信息，共2条\n7 ListBox listbox3 \n    0 血红蛋白\n    1 血小板计数\n8", Go("type 3 血"));
        // The empty search leaves the previous hint unchanged, which shows that no request was
        // made.
        Assert.Contains("tishi 搜索“血”的信息，共2条\n", Go("type 3 "));
        Assert.Contains("tishi 抱歉，没有找到关于“钙”的信息。\n7 ListBox listbox3 \n8", Go("type 3 钙"));
    }

    [Fact]
    public void ResultShowsCleanSectionsOrNoData()
    {
        string screen = Go("type 3 白细胞", "pick 7 0");
        Assert.Contains("piv 白细胞计数\n", screen);
        Assert.Contains("txt1 白细胞抵御感染。 / 缩写：WBC / \n", screen);
        Assert.Contains("txt3 >10：细菌感染；<4：病毒感染。\n", screen);
        // "back" returns to the main page before the second search.
        Assert.Contains("txt2 暂无数据\n", Go("back", "type 3 肝胆", "pick 7 0"));
        phone.App.RootFrame.Navigate(new Uri("/Pages/Result.xaml?id=99&name=钙", UriKind.Relative));
        // Splitting into 4 parts means the text appears three times, once per section of the page.
        Assert.Equal(4, Go().Split("暂无数据").Length);
    }

    [Fact]
    public void CopyPutsEachSectionOnTheClipboard()
    {
        Go("type 3 血红", "pick 7 0", "tap 6", "tap 10", "tap 14");
        // The "\\n" pieces come from the clipboard line, which prints newlines as backslash-n.
        Assert.Contains("Clipboard: 红细胞里运氧的蛋白。\nMessageBox: 复制成功！\nClipboard: 男：120～160 g/L\\n女：110～150 g/L\\n\nMessageBox: 复制成功！\nClipboard: 减少见于贫血。\nMessageBox: 复制成功！\n", output.ToString());
    }

    [Fact]
    public void BackClearsTheSelectionSoTheSameItemOpensAgain()
    {
        // Passes only because leaving the result page reset the list's selection.
        Assert.Contains("piv 血小板计数", Go("type 3 血", "pick 7 1", "back", "pick 7 1"));
    }

    [Fact]
    public void RateLaunchesTheReviewTask()
    {
        Go("pick 11 0");
        Assert.Contains("MarketplaceReviewTask\n", output.ToString());
    }

    [Fact]
    public void AboutOpensTheMakersSite()
    {
        Go("pick 11 2", "tap 3");
        Assert.Contains("WebBrowserTask: http://Elvatec.com\n", output.ToString());
    }

    [Fact]
    public void CategoryListsItsItemsAndOpensOne()
    {
        Assert.Contains("title 超声检查(A、B超)\n3 ListBox listbox \n    0 肝胆B超\n", Go("pick 10 0"));
        Assert.Contains("piv 肝胆B超", Go("pick 3 0"));
    }

    [Fact]
    public void PinyinListsTheLettersItemsOrSaysNone()
    {
        Assert.Contains("title X\n3 ListBox listbox \n    0 血红蛋白\n    1 血小板计数\n", Go("tap 13", "pick 2 22"));
        Assert.Contains("piv 血小板计数", Go("pick 3 1"));
        // Two backs lead from the result page through the X list to the letter list; the letter at
        // index 23 has no items, so only the message appears.
        Go("back", "back", "pick 2 23");
        Assert.Contains("MessageBox: 暂无数据！", output.ToString());
    }

    [Fact]
    public void FeedbackIsRefusedWhenEmptyThenSent()
    {
        Go("pick 11 1", "tap 4");
        Assert.Contains("MessageBox: 请输入您的意见！", output.ToString());
        Assert.Empty(Server.Service.Feedbacks);
        // A screen starting with MainPage shows that a successful reply sent the page back.
        Assert.StartsWith("== MainPage ==", Go("type 3 很好用", "tap 4"));
        Assert.Equal("很好用", Server.Service.Feedbacks.Single());
    }
}
