namespace Cloud_T5
{
    public partial class Page1
    {
        private global::Xamarin.Forms.ListView Mylst;
    }
}
