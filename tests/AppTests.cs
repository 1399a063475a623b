/*
 * Drives the badge app end to end through the text host. Each test writes a temporary site with a
 * generated attendees file, feeds typed commands as console input, and checks the printed visual
 * tree with regular expressions. Run, Printed and Matches are the helpers shared by all tests, and
 * one test calls AveryBadges5395 directly. Run replaces the process-wide console streams, so two
 * tests running at once would mix each other's input and output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Neodynamic.Silverlight;
using SilverlightBarcodeAveryBadgesCS;
using Xunit;

// The app's state is static (Application.Current, the dispatcher).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppTests
{
    // Starts the app as the host does, on a site whose data file holds the given number of
    // attendees (none when negative) after the extra markup, typing the input; returns what the
    // host printed.
    static string Run(int attendees, string input, TextWriter errors, string extra = "")
    {
        // A fresh folder for each run, so no test sees another test's data file.
        string site = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(Path.Combine(site, "data"));
        // Example: attendees 2 writes <Attendees><Attendee Name="Name 1" ID="1001"/><Attendee
        // Name="Name 2" ID="1002"/></Attendees>. With -1 no file is written and the data folder
        // stays empty.
        if (attendees >= 0)
            File.WriteAllText(Path.Combine(site, "data", "attendees.xml"), "<Attendees>" + extra + string.Concat(Enumerable.Range(1, attendees).Select(i => "<Attendee Name=\"Name " + i + "\" ID=\"" + (1000 + i) + "\"/>")) + "</Attendees>");
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        Console.SetError(errors);
        // Returns only when the input runs out or reads quit, because Host.Run keeps reading
        // Console lines until then.
        Host.Run(typeof(App).Assembly, site);
        return output.ToString();
    }

    static string Printed(string output)
    {
        // Cuts from the first "Printed" line up to the last occurrence of MainPage, which starts
        // the final screen dump, leaving only the trees of the printed pages.
        return output.Substring(output.IndexOf("Printed"), output.LastIndexOf("MainPage") - output.IndexOf("Printed"));
    }

    static string[] Matches(string text, string pattern)
    {
        // Gives the first capture group of each match, in order of appearance.
        return Regex.Matches(text, pattern).Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void LoadingListsPagesAndShowsPageOne()
    {
        string screen = Run(10, "", TextWriter.Null);
        Assert.Contains("ComboBox #cboPages 60 x NaN \"[1] 2\"", screen);
        // Eight badges in two columns at x 66.048 and 426.048, with rows 240 apart starting at y
        // 57.024.
        Assert.Equal(new string[] { "66.048, 57.024", "426.048, 57.024", "66.048, 297.024", "426.048, 297.024", "66.048, 537.024", "426.048, 537.024", "66.048, 777.024", "426.048, 777.024" }, Matches(screen, @"Badge at \((.*)\)"));
        Assert.Equal(Enumerable.Range(1, 8).Select(i => "Name " + i), Matches(screen, "#txtName \"(.*)\""));
        Canvas backgroundCanvas = (Canvas)((FrameworkElement)Application.Current.RootVisual).FindName("backgroundCanvas");
        Canvas sheet = (Canvas)((AveryBadges5395)backgroundCanvas.Children[0]).FindName("LayoutRoot");
        // Codes 1001 to 1008 are the ID attributes of the first eight attendees.
        Assert.Equal(Enumerable.Range(1001, 8).Select(i => i.ToString()), sheet.Children.Select(b => ((BarcodeProfessional)((Badge)b).FindName("bcBarcode")).Code));
    }

    [Fact]
    public void SiteWithoutDataFileListsNoPages()
    {
        string screen = Run(-1, "", TextWriter.Null);
        Assert.Contains("ComboBox #cboPages 60 x NaN \"\"", screen);
        Assert.DoesNotContain("AveryBadges5395", screen);
    }

    [Fact]
    public void SheetHoldsTwoColumnsOfAtMostEightAndShrinksForPrinting()
    {
        AveryBadges5395 page = new AveryBadges5395();
        Canvas sheet = (Canvas)page.FindName("LayoutRoot");
        // Nine badges given with true still leave eight on the sheet. The sheet then takes the
        // smaller size 749.952 x 998.976 instead of 816 x 1056.
        page.GenerateBadges(Enumerable.Range(1, 9).Select(i => new BadgeInfo("Name " + i, i.ToString())).ToList(), true);
        Assert.Equal(8, sheet.Children.Count);
        Assert.Equal(new double[] { 749.952, 998.976, 426.048, 777.024 }, new double[] { page.Width, page.Height, (double)sheet.Children[7].GetValue(Canvas.LeftProperty), (double)sheet.Children[7].GetValue(Canvas.TopProperty) }.Select(d => Math.Round(d, 3)));
        page.GenerateBadges(new List<BadgeInfo> { new BadgeInfo("Name", "1") }, false);
        Assert.Single(sheet.Children);
        Assert.Equal(new double[] { 816, 1056 }, new double[] { page.Width, page.Height });
    }

    [Fact]
    public void PagingStopsAtEitherEnd()
    {
        // Twenty attendees make three pages of 8, 8 and 4 badges. Prev on page 1 and Next on page
        // 3 leave the selection as it is, so the six screens (the start plus five commands) show
        // pages 1, 1, 2, 3, 3, 2.
        string screens = Run(20, "click btnPrev\nclick btnNext\nclick btnNext\nclick btnNext\nselect cboPages 2\n", TextWriter.Null);
        Assert.Equal(new string[] { "[1] 2 3", "[1] 2 3", "1 [2] 3", "1 2 [3]", "1 2 [3]", "1 [2] 3" }, Matches(screens, "#cboPages 60 x NaN \"(.*)\""));
        // Screens 0 to 3 hold 8, 8, 8 and 4 names, so index 28 is the first name on the fifth
        // screen, still page 3.
        Assert.Equal("Name 17", Matches(screens, "#txtName \"(.*)\"")[8 + 8 + 8 + 4]);
        StringWriter errors = new StringWriter();
        // With no data file, the paging buttons must write nothing to standard error, which is
        // also where Eval scripts go.
        Run(-1, "click btnPrev\nclick btnNext\n", errors);
        Assert.Empty(errors.ToString());
    }

    [Fact]
    public void ZoomScalesTheSheetAndResets()
    {
        string screens = Run(10, "slide sldZoom 50\nclick btnZoom\n", TextWriter.Null);
        // The slider at 50 halves the background canvas to 408 x 528 and sets the sheet's scale to
        // 0.5. btnZoom brings back 100%.
        Assert.Equal(new string[] { "100%", "50%", "100%" }, Matches(screens, "Zoom: (.*)\""));
        Assert.Equal(new string[] { "816 x 1056", "408 x 528", "816 x 1056" }, Matches(screens, "#backgroundCanvas (.*)"));
        Assert.Equal(new string[] { "1", "0.5", "1" }, Matches(screens, "AveryBadges5395 816 x 1056 scale (.*)"));
    }

    [Fact]
    public void PrintCurrentPagePrintsOneSheet()
    {
        string output = Run(10, "select cboPages 2\nclick btnPrint\n", TextWriter.Null);
        // Page 2 of ten attendees holds only Name 9 and Name 10, and a single page is printed at
        // the smaller print size.
        Assert.Equal(new string[] { "1: 749.952 x 998.976" }, Matches(output, "Printed BarcodeBadges page (.*)"));
        Assert.Equal(new string[] { "Name 9", "Name 10" }, Matches(Printed(output), "#txtName \"(.*)\""));
        StringWriter errors = new StringWriter();
        Run(-1, "click btnPrint\n", errors);
        Assert.Empty(errors.ToString());
    }

    [Fact]
    public void PrintAllPrintsEverySheetInOrder()
    {
        string output = Run(20, "click btnPrintAll\n", TextWriter.Null);
        // The group (.) takes one character, which is enough for pages 1 to 3.
        Assert.Equal(new string[] { "1", "2", "3" }, Matches(output, "Printed BarcodeBadges page (.): 749.952 x 998.976"));
        Assert.Equal(Enumerable.Range(1, 20).Select(i => "Name " + i), Matches(Printed(output), "#txtName \"(.*)\""));
    }

    [Fact]
    public void UnhandledErrorIsReportedToTheBrowserAndTheAppGoesOn()
    {
        StringWriter errors = new StringWriter();
        // The Attendee without an ID comes before the generated one. The assertion expects a
        // thrown-error script on standard error, the stream Eval writes to, and the zoom command
        // after it must still take effect.
        string screens = Run(1, "slide sldZoom 50\n", errors, "<Attendee Name=\"No ID\"/>");
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Object reference", errors.ToString());
        Assert.Contains("Zoom: 50%", screens);
    }
}
