// Stand-in for Xamarin.Forms (not served here): holds what the app sets, draws nothing, builds pages from their .xaml.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Compile }

    public class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions options) { }
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Color is an enum of five names here, while the Xamarin.Forms Color is a struct.
    /// </summary>
    public enum Color { Black, LightBlue, Violet, Red, Green }

    public enum StackOrientation { Vertical, Horizontal }

    public struct Thickness
    {
        /// <summary>
        /// The argument is dropped here, while the Xamarin.Forms Thickness sets all four sides to
        /// it.
        /// </summary>
        public Thickness(double uniformSize) { }
    }

    public class Element
    {
        protected void InitializeComponent()
        {
            Fill(this, XElement.Load(GetType().Assembly.GetManifestResourceStream(GetType().Name + ".xaml")), null);
        }

        object Build(XElement element, object item)
        {
            if (element.Name.LocalName == "DataTemplate")
            {
                return new DataTemplate(each => Build(element.Elements().First(), each));
            }
            var built = Activator.CreateInstance(typeof(Element).Assembly.GetType("Xamarin.Forms." + element.Name.LocalName));
            Fill(built, element, item);
            return built;
        }

        void Fill(object target, XElement element, object item)
        {
            var type = target.GetType();
            var children = type.GetProperty("Children")?.GetValue(target) as IList;
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                var text = attribute.Value;
                if (attribute.Name.Namespace == XNamespace.None)
                {
                    var property = type.GetProperty(attribute.Name.LocalName);
                    property.SetValue(target, text.StartsWith("{Binding ") ? item.GetType().GetProperty(text.Substring(9).TrimEnd('}')).GetValue(item)?.ToString()
                        : property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, text) : text == "Medium" ? 18.0 : (object)text);
                }
                else if (attribute.Name.LocalName == "Name")
                {
                    GetType().GetField(text, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, target);
                }
            }
            foreach (var child in element.Elements())
            {
                var parts = child.Name.LocalName.Split('.');
                if (parts.Length == 2)
                {
                    type.GetProperty(parts[1]).SetValue(target, Build(child.Elements().First(), item));
                }
                else if (children != null)
                {
                    children.Add(Build(child, item));
                }
                else
                {
                    (type.GetProperty("Content") ?? type.GetProperty("View")).SetValue(target, Build(child, item));
                }
            }
        }
    }

    public class Application : Element
    {
        public Page MainPage { get; set; }
        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
    }

    public class Page : Element
    {
        public NavigationPage Navigation { get; internal set; }
        public Color BackgroundColor { get; set; }
    }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }

    public class NavigationPage : Page
    {
        readonly Stack<Page> pages = new Stack<Page>();

        public NavigationPage(Page root)
        {
            PushAsync(root);
        }

        public Page CurrentPage => pages.Peek();

        public Task PushAsync(Page page)
        {
            page.Navigation = this;
            pages.Push(page);
            return Task.CompletedTask;
        }
    }

    public class View
    {
    }

    public class Label : View
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
        public Color TextColor { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public event EventHandler Clicked;
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class StackLayout : View
    {
        public StackOrientation Orientation { get; set; }
        public Thickness Padding { get; set; }
        public IList<View> Children { get; } = new List<View>();
    }

    public class ListView : View
    {
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public IEnumerable<ViewCell> Cells => ItemsSource?.Cast<object>().Select(item => (ViewCell)ItemTemplate.Make(item)) ?? new ViewCell[0];
    }

    public class ViewCell
    {
        public View View { get; set; }
    }

    public class DataTemplate
    {
        internal readonly Func<object, object> Make;
        internal DataTemplate(Func<object, object> make) { Make = make; }
    }

    public static class Device
    {
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // The callback runs on a thread-pool thread here, whereas Xamarin.Forms runs timer
            // callbacks on the main thread.
            Task.Run(async () => { do await Task.Delay(interval); while (callback()); });
        }

        /// <summary>
        /// Runs the action at once on the calling thread, unlike Xamarin.Forms, which queues it for
        /// the main thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
