// Stand-in for the Windows Phone 8 runtime: only what PhotosSample calls, drawing with SkiaSharp, asking on the console.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Shell;
using SkiaSharp;

namespace System.Windows
{
    public class UIElement
    {
        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public List<UIElement> Children { get; } = new List<UIElement>();

        public object FindName(string name) => Name == name ? this : Children.Select(c => c.FindName(name)).FirstOrDefault(f => f != null);

        // A grid, a page or a frame stacks its children top to bottom.
        internal virtual void Draw(SKCanvas canvas)
        {
            canvas.Save();
            foreach (var child in Children)
            {
                child.Draw(canvas);
                canvas.Translate(0, (float)child.Height);
            }
            canvas.Restore();
        }
    }

    public class Application
    {
        public UIElement RootVisual { get; set; }

        // Elements by type name, attributes by property name; the rest is passed over.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var stream = component.GetType().Assembly.GetManifestResourceStream(resourceLocator.OriginalString);
            Build((UIElement)component, XDocument.Load(stream).Root);
        }

        static void Build(UIElement parent, XElement xml)
        {
            foreach (var child in xml.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                var element = (UIElement)Activator.CreateInstance(Type.GetType("System.Windows.Controls." + child.Name.LocalName));
                foreach (var attribute in child.Attributes())
                {
                    // Canvas.Left and Canvas.Top become plain Left and Top properties of the
                    // element, whereas Silverlight keeps them as attached properties of Canvas.
                    var property = element.GetType().GetProperty(attribute.Name.LocalName.Replace("Canvas.", ""));
                    property?.SetValue(element, Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
                }
                parent.Children.Add(element);
                Build(element, child);
            }
        }
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine(caption + "\n" + messageBoxText + (button == MessageBoxButton.OK ? "" : "\nok or cancel?"));
            // With OK alone this returns OK without reading a line, whereas the phone blocks until
            // the box is dismissed; with OKCancel any reply but ok counts as Cancel.
            return button == MessageBoxButton.OK || Console.ReadLine() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Controls
{
    public class Grid : UIElement { }

    public class Canvas : UIElement
    {
        internal override void Draw(SKCanvas canvas)
        {
            foreach (var child in Children)
            {
                canvas.Save();
                canvas.Translate((float)child.Left, (float)child.Top);
                child.Draw(canvas);
                canvas.Restore();
            }
        }
    }

    public class Image : UIElement
    {
        public WriteableBitmap Source { get; set; }

        internal override void Draw(SKCanvas canvas)
        {
            // The bitmap is stretched to fill Width by Height, unlike Silverlight's Image, whose
            // default Stretch of Uniform keeps its aspect ratio.
            if (Source != null)
                canvas.DrawBitmap(Source.Bitmap, new SKRect(0, 0, (float)Width, (float)Height));
        }
    }
}

namespace System.Windows.Ink
{
    class Stroke { }
}

namespace System.Windows.Media.Animation
{
    class Storyboard { }
}

namespace System.Windows.Media
{
    public class Transform { }
}

namespace System.Windows.Media.Imaging
{
    public class WriteableBitmap
    {
        internal SKBitmap Bitmap;

        internal WriteableBitmap(SKBitmap bitmap) => Bitmap = bitmap;

        public WriteableBitmap(UIElement element, Transform transform)
        {
            // The transform argument is ignored here, whereas Silverlight applies it when
            // rendering.
            Bitmap = new SKBitmap((int)element.Width, (int)element.Height);
            using var canvas = new SKCanvas(Bitmap);
            element.Draw(canvas);
        }

        public int PixelWidth => Bitmap.Width;
        public int PixelHeight => Bitmap.Height;
    }

    public static class Extensions
    {
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            using var sized = bitmap.Bitmap.Resize(new SKImageInfo(targetWidth, targetHeight), SKSamplingOptions.Default);
            sized.Encode(targetStream, SKEncodedImageFormat.Jpeg, quality);
        }
    }
}

namespace Microsoft.Phone
{
    public static class PictureDecoder
    {
        public static WriteableBitmap DecodeJpeg(Stream source) => new WriteableBitmap(SKBitmap.Decode(source));
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : UIElement { }

    public class PhoneApplicationPage : UIElement
    {
        public ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public bool IsVisible { get; set; }
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
    }

    public class ApplicationBarIconButton
    {
        public ApplicationBarIconButton(Uri iconUri) { }

        public string Text { get; set; }
        public event EventHandler Click;

        internal void Tap() => Click?.Invoke(this, EventArgs.Empty);
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult { None, OK, Cancel }

    public class PhotoResult : EventArgs
    {
        public TaskResult TaskResult { get; set; }
        public Stream ChosenPhoto { get; set; }
    }

    public class PhotoChooserTask
    {
        public bool ShowCamera { get; set; }
        public event EventHandler<PhotoResult> Completed;

        public void Show()
        {
            Console.WriteLine("photo file:");
            var path = Console.ReadLine();
            var chosen = !string.IsNullOrEmpty(path);
            // Completed fires before Show returns, whereas on the phone the chooser runs outside
            // the app and Completed comes later; an empty line counts as Cancel.
            Completed?.Invoke(this, new PhotoResult { TaskResult = chosen ? TaskResult.OK : TaskResult.Cancel, ChosenPhoto = chosen ? File.OpenRead(path) : null });
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public class Picture { }

    public class MediaLibrary
    {
        public Picture SavePicture(string name, Stream source)
        {
            Directory.CreateDirectory("Saved Pictures");
            using var file = File.Create(Path.Combine("Saved Pictures", name));
            source.CopyTo(file);
            return new Picture();
        }
    }
}
