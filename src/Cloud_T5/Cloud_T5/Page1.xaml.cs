using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace Cloud_T5
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page1 : ContentPage
    {
        public Page1()
        {
            InitializeComponent();
            // When CLOUD_T5_SERVER is set, it replaces the base address; it is read once, as the
            // page is built.
            var request = WebRequest.Create((Environment.GetEnvironmentVariable("CLOUD_T5_SERVER") ?? "https://sensorfeed.example") + "/App/Today_Demo1.php");

            Task.Run(() =>
            {
                var response = (HttpWebResponse)request.GetResponse();

                // A body of unknown length (-1) or of zero length is skipped, so the list stays
                // empty.
                if (response.StatusCode == HttpStatusCode.OK && response.ContentLength > 0)
                {
                   var readings =  JsonConvert.DeserializeObject<IEnumerable<User>>(new StreamReader(response.GetResponseStream()).ReadToEnd());
                    // ItemsSource is set on the main thread, since this code runs on a pool
                    // thread.
                    Device.BeginInvokeOnMainThread(() => Mylst.ItemsSource = readings);
                }
            });
        }
        //The Class User is the Class with variables you can store date and time on. I set up some strings which
        //I can manipulate with on XAML-Side
        public class User
        {
           
                public DateTime Date_Time { get; set; }
                public string Temperature { get; set; }
                public string Humidity { get; set; }
            
        }
    }
}
