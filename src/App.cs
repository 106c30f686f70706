/*
 * Starts the application with a new phone frame as its root visual and keeps one static bitmap.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;

namespace PhotosSample
{
    public class App : Application
    {
        public static WriteableBitmap CapturedImage;

        public App()
        {
            RootVisual = new PhoneApplicationFrame();
        }
    }
}
