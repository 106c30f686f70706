using System;
using System.Windows;
using System.Windows.Controls;

namespace PhotosSample
{
    public partial class PivotPage1
    {
        internal Canvas canvas;
        internal Image image1;
        internal Image image2;
        internal Image image3;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/PivotPage1.xaml", UriKind.Relative));
            canvas = (Canvas)FindName("canvas");
            image1 = (Image)FindName("image1");
            image2 = (Image)FindName("image2");
            image3 = (Image)FindName("image3");
        }
    }
}
