using System;
using System.Windows;

namespace Franck.Shared
{
    // The About box: the program's title, version and years. Its OK button, as cancel button, closes the dialog.
    public partial class AboutWindow : Window
    {
        public AboutWindow(string title, string version, int firstYear)
        {
            InitializeComponent();
            Title = "About " + title;
            TitleText.Text = title;
            VersionText.Text = "Version " + version;
            CopyrightText.Text = "© " + firstYear + "–" + DateTime.Now.Year + " Dravinex";
        }
    }
}
