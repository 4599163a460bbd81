/*
 * Runs the Host assembly's Main in this process with a script on standard input, captures what it
 * prints, and checks that gold earned in one run is still there in the next.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class HostTests : GameTest
{
    static string RunHost(string script)
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        var screen = new StringWriter();
        Console.SetIn(new StringReader(script));
        Console.SetOut(screen);
        try
        {
            // Main is reached by reflection as a non-public static method and given an empty
            // argument array; the finally block restores both console streams even if it throws.
            Assembly.Load("Host").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        return screen.ToString();
    }

    [Fact]
    public void TheExampleReachesTheMenuThenTheShopAndASecondRunKeepsTheGold()
    {
        string screen = RunHost(File.ReadAllText("example.txt"));
        // The output is split at the first echoed click: the menu must appear before it and the
        // shop after it.
        string shop = screen.Substring(screen.IndexOf("> click"));
        Assert.Contains("InGameMainWnd(Clone)", screen.Substring(0, screen.IndexOf("> click")));
        Assert.Contains("LabelGold \"30000\"", screen);
        Assert.Contains("ShopWnd(Clone)", shop);

        // Every run in this test shares one save folder, so the 500 sign-in gold from the second
        // run is still shown by a run that only quits.
        screen = RunHost("click GuideWnd(Clone)/ButtonSkip\nclick InGameMainWnd(Clone)/AnchorTopLeft/ButtonSignin\n"
            + "click SigninWnd(Clone)/Scroll View/ItemGrid/ItemControl(Clone)\nquit\n");
        Assert.Contains("LabelGold \"30500\"", screen);
        Assert.Contains("LabelGold \"30500\"", RunHost("quit\n"));
    }
}
