using System;
using System.IO;
using SkiaSharp;
using WindowsPhone;
using Xunit;

namespace PhotosSample.Tests
{
    // Each test types its lines into the phone started on the app, as a user would.
    public class PhoneTests
    {
        /// <summary>
        /// Made once when the class is first used: 100 by 150 pixel JPEGs, filled red and blue.
        /// </summary>
        static readonly string Red = Photo(SKColors.Red), Blue = Photo(SKColors.Blue);

        static string Photo(SKColor color)
        {
            var path = Path.GetTempFileName();
            using var bitmap = new SKBitmap(100, 150);
            using var file = File.Create(path);
            bitmap.Erase(color);
            bitmap.Encode(file, SKEncodedImageFormat.Jpeg, 90);
            return path;
        }

        static string Run(params string[] lines)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            // Once the lines run out ReadLine gives null and Phone's loop ends.
            Console.SetIn(new StringReader(string.Join("\n", lines)));
            Phone.Main(new[] { typeof(App).Assembly.Location });
            return output.ToString();
        }

        static void AssertColor(SKColor expected, string file, int x, int y)
        {
            using var bitmap = SKBitmap.Decode(file);
            var p = bitmap.GetPixel(x, y);
            // Passes when the four channel differences sum below 60, leaving room for JPEG error;
            // SKColors.Empty has every channel 0, so checking against it asks for a transparent
            // pixel.
            Assert.True(Math.Abs(p.Red - expected.Red) + Math.Abs(p.Green - expected.Green) + Math.Abs(p.Blue - expected.Blue) + Math.Abs(p.Alpha - expected.Alpha) < 60, $"{p} at {x},{y}");
        }

        [Fact]
        public void StartShowsTheFourButtons()
        {
            Assert.Equal("1 选择图片1\n2 选择图片2\n3 合并\n4 保存\n", Run());
        }

        [Fact]
        public void ChosenPhotosFillTheirHalvesAndCancelKeepsThem()
        {
            // The last chooser gets an empty line, which cancels, so the left photo must stay red.
            Run("1", Red, "2", Blue, "1", "");
            AssertColor(SKColors.Red, "screen.png", 100, 160);
            AssertColor(SKColors.Blue, "screen.png", 380, 160);
        }

        [Fact]
        public void MergeCopiesTheCanvasAsItIsWhenTapped()
        {
            Run("1", Red, "3");
            AssertColor(SKColors.Red, "screen.png", 100, 480);
            AssertColor(SKColors.Empty, "screen.png", 380, 480);
            Run("2", Blue, "3", "2", Red);
            AssertColor(SKColors.Red, "screen.png", 380, 160);
            AssertColor(SKColors.Blue, "screen.png", 380, 480);
        }

        [Fact]
        public void SaveWritesThePairToThePictureLibrary()
        {
            Assert.Contains("保存成功！", Run("1", Red, "2", Blue, "4"));
            var saved = Path.Combine("Saved Pictures", "SavedPicture.jpg");
            using (var bitmap = SKBitmap.Decode(saved))
                Assert.Equal((480, 320), (bitmap.Width, bitmap.Height));
            AssertColor(SKColors.Red, saved, 100, 160);
            AssertColor(SKColors.Blue, saved, 380, 160);
        }

        [Fact]
        public void BackKeyLeavesOnlyOnOk()
        {
            // With cancel the loop goes on and 1 opens the chooser; with ok Main returns before 1
            // is read.
            var kept = Run("back", "cancel", "1");
            Assert.Contains("操作 提示\n你确定要退出编辑页面?", kept);
            Assert.Contains("photo file", kept);
            Assert.DoesNotContain("photo file", Run("back", "ok", "1"));
        }
    }
}
