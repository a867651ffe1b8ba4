/*
 * Builds the home page in code: a countdown label, a details label and a Today button that pushes
 * Page1 onto the navigation stack. A one-second timer counts the shared seconds field up to 30 and
 * shows the time left. At 30 it requests a status endpoint on a background task, parses the JSON
 * array into User2 records and shows the first record's temperature and humidity. It then restarts
 * the count.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cloud_T5
{
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : ContentPage
	{
        /// <summary>
        /// Tick counter shared with the timer callback; it starts at 0 and cycles 1 to 30.
        /// </summary>
        int seconds;
		public MainPage()
		{

			InitializeComponent();

            this.BackgroundColor = Color.LightBlue;
            Label ShowTime = new Label
            {
                FontSize = 30,
                TextColor = Color.Black,
            };

            Label ShowDetails = new Label
            {
                FontSize = 30,
                TextColor = Color.Black,
            };

            Button new_page = new Button
            {
               
                Text = "Today",
                TextColor = Color.Black,
            };

            new_page.Clicked += (sender, e) => {
                Navigation.PushAsync(new Page1());
            };

            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                seconds += 1;
                ShowTime.Text = string.Format("Data will update after: {0}", 30-seconds);
                if (seconds == 30)
                {
                    // The server base comes from CLOUD_T5_SERVER if set, otherwise a built-in
                    // default.
                    var request = WebRequest.Create((Environment.GetEnvironmentVariable("CLOUD_T5_SERVER") ?? "https://automation.example") + "/App/Status_View_Demo1.php");

                    Task.Run(() =>
                    {
                        var response = (HttpWebResponse)request.GetResponse();

                        // A failed status or unknown length (-1) skips the update, so the previous
                        // reading stays on screen.
                        if (response.StatusCode == HttpStatusCode.OK && response.ContentLength > 0)
                        {
                            var reader = new StreamReader(response.GetResponseStream());

                            var rawResponse = reader.ReadToEnd();

                            var result = JsonConvert.DeserializeObject<IEnumerable<User2>>(rawResponse);

                            // Only the first record is shown; any later ones are ignored.
                            string temperature = result.ElementAt(0).temp.ToString();
                            string humidity = result.ElementAt(0).hum.ToString();

                            // The label is set through the main thread because this code runs on a
                            // pool thread.
                            Device.BeginInvokeOnMainThread(() => ShowDetails.Text = string.Format("Temperature: {0} \nHumidity: {1}", temperature, humidity));
                        }
                    });
                }
                // Example: ticks 1 to 30 show 29 down to 0; after the fetch at 30 the count
                // returns to 0, so the next tick shows 29 again.
                if(seconds >= 30)
                {
                    seconds = 0;
                }
                // runs every second
                return true; // return false to stop the timer
            });

            StackLayout stack2 = new StackLayout();
            stack2.Padding= new Thickness(20);
            stack2.Children.Add(ShowTime);
            stack2.Children.Add(ShowDetails);
            stack2.Children.Add(new_page);

            Content = stack2;

        }

        private void Page1_Clicked(object sender, EventArgs e)
        {

            Navigation.PushAsync(new Page1());
        }
    }

    /// <summary>
    /// Maps one JSON record; temp and hum stay strings as received.
    /// </summary>
    class User2
    {
        [JsonProperty(PropertyName = "Date_Time")]
        public DateTime Date_Time { get; set; }

        [JsonProperty(PropertyName = "temp")]
        public string temp { get; set; }

        [JsonProperty(PropertyName = "hum")]
        public string hum { get; set; }

    }

}
