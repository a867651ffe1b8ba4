// Stands in for the phone: shows the page on top as text and taps the button whose text is typed.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

var navigation = (NavigationPage)new Cloud_T5.App().MainPage;
var buttons = new List<Button>();
string line = null;
do
{
    // Looks only among buttons drawn on the last pass; the first pass has none, so it taps
    // nothing.
    buttons.Find(button => button.Text == line)?.SendClicked();
    buttons.Clear();
    Console.WriteLine(Show(((ContentPage)navigation.CurrentPage).Content));
}
while ((line = Console.ReadLine()) != null);

string Show(View view) => view switch
{
    Label label => label.Text,
    Button button => Tappable(button),
    StackLayout stack => string.Join(stack.Orientation == StackOrientation.Horizontal ? " " : "\n", stack.Children.Select(Show)),
    ListView list => string.Join("\n", list.Cells.Select(cell => Show(cell.View))),
    _ => "",
};

string Tappable(Button button)
{
    // Only buttons that Show draws can be tapped by typing their text.
    buttons.Add(button);
    return "[" + button.Text + "]";
}
