/*
 * Runs the app end to end against the sensor server from stubs, which reads a temporary CSV of two
 * readings from today and listens on port 8931 on a background thread. The static constructor
 * starts that server before any test runs and waits until the port accepts connections. Server
 * sets the CLOUD_T5_SERVER variable, and the tests switch it between port 1, where nothing
 * listens, and 8931. One test checks the status countdown and the newest reading; the other checks
 * the order of the Today list.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Cloud_T5;
using Xamarin.Forms;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Both the CSV rows and Row use this value, so they share one date string.
    /// </summary>
    static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

    static JobTests()
    {
        var csv = Path.GetTempFileName();
        File.WriteAllLines(csv, new[] { Today + " 08:00:00,20.5,40", Today + " 09:30:00,21.5,45" });
        new Thread(() => SensorServer.Main(new[] { "http://localhost:8931/", csv })) { IsBackground = true }.Start();
        Server("http://localhost:8931");
        // Waits up to 10 seconds; a connection succeeds only after HttpListener.Start has run on
        // the server thread.
        SpinWait.SpinUntil(() => { try { new TcpClient("localhost", 8931).Dispose(); return true; } catch (SocketException) { return false; } }, 10000);
    }

    static void Server(string address) => Environment.SetEnvironmentVariable("CLOUD_T5_SERVER", address);

    static StackLayout Content(Page page) => (StackLayout)((ContentPage)page).Content;

    [Fact]
    public void StatusCountsDownThenShowsTheNewestReading()
    {
        Server("http://localhost:1");
        var labels = Content(((NavigationPage)new App().MainPage).CurrentPage).Children.OfType<Label>().ToArray();
        // The countdown must reach 0 and then start again at 29.
        Assert.True(SpinWait.SpinUntil(() => labels[0].Text == "Data will update after: 0", 40000));
        Assert.True(SpinWait.SpinUntil(() => labels[0].Text != "Data will update after: 0", 10000));
        Assert.Equal("Data will update after: 29", labels[0].Text);
        Server("http://localhost:8931");
        // The server sorts rows by their date-time text, newest first, and returns only the first,
        // so the expected reading is 09:30:00 with 21.5 and 45.
        Assert.True(SpinWait.SpinUntil(() => labels[1].Text == "Temperature: 21.5 \nHumidity: 45", 40000));
    }

    [Fact]
    public void TodayListsTodaysReadingsNewestFirst()
    {
        var navigation = (NavigationPage)new App().MainPage;
        var today = Content(navigation.CurrentPage).Children.OfType<Button>().Single();
        // The first tap happens while nothing listens, and the list is read from the page on top
        // after the second tap.
        Server("http://localhost:1");
        today.SendClicked();
        Server("http://localhost:8931");
        today.SendClicked();
        var list = (ListView)Content(Assert.IsType<Page1>(navigation.CurrentPage)).Children.Single();
        Assert.True(SpinWait.SpinUntil(() => list.Cells.Any(), 10000));
        // Joins each cell's label texts with "|", which is the form Row builds.
        var rows = list.Cells.Select(cell => string.Join("|", ((StackLayout)cell.View).Children.Cast<Label>().Select(label => label.Text)));
        Assert.Equal(new[] { Row("09:30:00", "21.5", "45"), Row("08:00:00", "20.5", "40") }, rows);
    }

    /// <summary>
    /// The date column is the row's date and time parsed and then printed in the current culture,
    /// not the raw CSV text.
    /// </summary>
    static string Row(string time, string temperature, string humidity) => $" Date|{DateTime.Parse(Today + " " + time)}| Temperature|{temperature}| Humidity|{humidity}";
}
