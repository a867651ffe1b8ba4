// Stand-in for the two web servers that Cloud_T5 reads: serves the readings of a CSV file.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;

public static class SensorServer
{
    public static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(args[0]);
        listener.Start();
        while (true)
        {
            var context = listener.GetContext();
            var readings = File.ReadAllLines(args[1]).Select(line => line.Split(',')).OrderByDescending(reading => reading[0]);
            var today = DateTime.Now.ToString("yyyy-MM-dd");
            var body = JsonSerializer.SerializeToUtf8Bytes(context.Request.Url.AbsolutePath == "/App/Today_Demo1.php"
                ? readings.Where(reading => reading[0].StartsWith(today)).Select(reading => new { Date_Time = reading[0], Temperature = reading[1], Humidity = reading[2] })
                : (object)readings.Take(1).Select(reading => new { Date_Time = reading[0], temp = reading[1], hum = reading[2] }));
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
