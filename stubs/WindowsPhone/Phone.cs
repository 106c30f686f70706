// Stand-in for a Windows Phone 8 handset: starts the app, takes typed taps, writes its screen to screen.png.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using SkiaSharp;

namespace WindowsPhone
{
    public static class Phone
    {
        public static void Main(string[] args)
        {
            var app = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            var frame = ((Application)Activator.CreateInstance(app.GetTypes().First(t => t.IsSubclassOf(typeof(Application))))).RootVisual;
            var manifest = Path.Combine(Path.GetDirectoryName(app.Location), "Properties", "WMAppManifest.xml");
            var start = XDocument.Load(manifest).Descendants().Attributes("NavigationPage").First().Value;
            var xaml = XDocument.Load(app.GetManifestResourceStream("/" + start)).Root;
            var page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(xaml.Attributes().First(a => a.Name.LocalName == "Class").Value));
            frame.Children.Add(page);
            // The screen is always 480 by 800 here, while Windows Phone 8 handsets also come at
            // 768 by 1280 and 720 by 1280.
            frame.Width = 480;
            frame.Height = 800;
            var buttons = page.ApplicationBar.Buttons;
            for (int i = 0; i < buttons.Count; i++)
                Console.WriteLine((i + 1) + " " + buttons[i].Text);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line == "back")
                {
                    var e = new CancelEventArgs();
                    page.OnBackKeyPress(e);
                    if (!e.Cancel)
                        return;
                }
                else if (int.TryParse(line, out int n))
                    buttons.ElementAtOrDefault(n - 1)?.Tap();
                using var screen = File.Create("screen.png");
                new WriteableBitmap(frame, null).Bitmap.Encode(screen, SKEncodedImageFormat.Png, 100);
            }
        }
    }
}
