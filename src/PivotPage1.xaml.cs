/*
 * Lets the user pick or shoot two photos, shows them in image3 and image2, renders the canvas
 * element into image1 on merge, and saves a JPEG rendering of the canvas to the phone's media
 * library. Each chooser's Completed handler decodes the chosen JPEG into the shared static
 * App.CapturedImage and then displays it, so that static always holds whichever photo arrived
 * last. Merge and save each take their own snapshot of the canvas as it looks at that moment, so
 * saving does not depend on merging first. Pressing Back asks for confirmation because unsaved
 * edits are lost.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Media;

namespace PhotosSample
{
    public partial class PivotPage1 : PhoneApplicationPage
    {
        private ApplicationBarIconButton btnChoose1;
        private ApplicationBarIconButton btnChoose2;
        private ApplicationBarIconButton btnMerge;
        private ApplicationBarIconButton btnSave;
        /// <summary>
        /// Two separate chooser tasks let each Completed handler know which image control its
        /// result belongs to.
        /// </summary>
        private PhotoChooserTask photoChooser1;
        private PhotoChooserTask photoChooser2;
       
        
        public PivotPage1()
        
        {
            
            InitializeComponent();
            // The application bar is built in code, and buttons appear in the order they are added
            // below.
            this.ApplicationBar = new ApplicationBar();
            this.ApplicationBar.IsVisible = true;
            btnChoose1 = new ApplicationBarIconButton(new Uri("/Icons/MB_0012_landskape.png", UriKind.Relative));
            btnChoose2 = new ApplicationBarIconButton(new Uri("/Icons/MB_0012_landskape.png", UriKind.Relative));
            btnMerge = new ApplicationBarIconButton(new Uri("/Icons/appbar.check.rest.png", UriKind.Relative));
            btnSave = new ApplicationBarIconButton(new Uri("/Icons/appbar.save.rest.png", UriKind.Relative));
            btnChoose1.Text = "选择图片1";
            btnChoose2.Text = "选择图片2";
            btnMerge.Text = "合并";
            btnSave.Text = "保存";         
            btnChoose1.Click += btnChoose1_Click;
            btnChoose2.Click += btnChoose2_Click;
            btnMerge.Click += btnMerge_Click;
            btnSave.Click += btnSave_Click;
            this.ApplicationBar.Buttons.Add(btnChoose1);
            this.ApplicationBar.Buttons.Add(btnChoose2);
            this.ApplicationBar.Buttons.Add(btnMerge);
            this.ApplicationBar.Buttons.Add(btnSave);
            // Completed is subscribed in the constructor so the result can still be delivered when
            // the page is recreated after the app returns from the chooser.
            photoChooser1 = new PhotoChooserTask();
            photoChooser2 = new PhotoChooserTask();   
            photoChooser1.Completed += photoChooser1_Completed;
            photoChooser2.Completed += photoChooser2_Completed;

        }

        #region 选择图片
        private void btnChoose1_Click(object sender, EventArgs e)
        {
            // ShowCamera adds an option to take a new photo instead of picking an existing one.
            photoChooser1.ShowCamera = true;
            photoChooser1.Show();
            
        }
        void photoChooser1_Completed(object sender, PhotoResult e)
        {
            // A cancelled chooser or a missing stream leaves the current image unchanged.
            if (e.TaskResult != TaskResult.OK || e.ChosenPhoto == null)
                return;

            //Put the captured photo into a static place accessible by all
            App.CapturedImage = PictureDecoder.DecodeJpeg(e.ChosenPhoto);

            // This overwrites any photo the second chooser stored in App.CapturedImage.
            image3.Source = App.CapturedImage;
        }
        private void btnChoose2_Click(object sender, EventArgs e)
        {
            photoChooser2.ShowCamera = true;
            photoChooser2.Show();

        }
        void photoChooser2_Completed(object sender, PhotoResult e)
        {
            if (e.TaskResult != TaskResult.OK || e.ChosenPhoto == null)
                return;

            //Put the captured photo into a static place accessible by all
            App.CapturedImage = PictureDecoder.DecodeJpeg(e.ChosenPhoto);

            // Like the first handler, this replaces App.CapturedImage, so only the most recent
            // choice survives there.
            image2.Source = App.CapturedImage;
        }
        #endregion


        #region 合并
        private void btnMerge_Click(object sender, EventArgs e)
        {
           
                    // The null transform renders the canvas at its current layout size and
                    // position, giving a flat bitmap of everything drawn on it.
                    image1.Source = new WriteableBitmap(canvas, null);
           
        }
        #endregion
        #region 退出前提示
        protected override void OnBackKeyPress(CancelEventArgs e)
        
        {
            // Only OK lets navigation continue; closing the dialog any other way cancels the back
            // navigation.
            if (MessageBox.Show("你确定要退出编辑页面?如果图片未保存，编辑图片将丢失。", "操作 提示", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                e.Cancel = true;
            }
            else
            {
                base.OnBackKeyPress(e);
            }
        }
        #endregion
        #region 保存
        private void btnSave_Click(object sender, EventArgs e)
        {
           
                String fName = "TempJPEG.jpg";
                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                // A leftover temp file from an earlier save is removed so each save starts from a
                // fresh file.
                if (store.FileExists(fName))
                {
                    store.DeleteFile(fName);
                }
                //Creating temp jpeg in isolated storage
                IsolatedStorageFileStream fileStream = store.CreateFile(fName);
                // The canvas is rendered three times, and width and height come from those
                // renders; the arguments are orientation 0 and JPEG quality 85 out of 100.
                new WriteableBitmap(canvas, null).SaveJpeg(fileStream, new WriteableBitmap(canvas, null).PixelWidth, new WriteableBitmap(canvas, null).PixelHeight, 0, 85);
                // Closing flushes the written JPEG before the same file is reopened for reading.
                fileStream.Close();
                //Now save the file from isolated storage into MediaLibrary
                using (fileStream = store.OpenFile(fName, FileMode.Open, FileAccess.Read))
                {
                    // SavePicture copies the stream's JPEG data into the device picture library.
                    MediaLibrary library = new MediaLibrary();
                    // The picture library gets the same name on every save.
                    library.SavePicture("SavedPicture.jpg", fileStream);

                    fileStream.Close();
                }
                // This message appears only if every earlier step finished without throwing.
                MessageBox.Show("保存成功！");
           
        }
        #endregion
    }
}
