using System.Drawing;
using System.Linq;
using Xunit;
using MineVik;

namespace Patcher.Tests
{
    public class ProgressBarExTests
    {
        static Bitmap Draw(ProgressBarEx bar)
        {
            var bitmap = new Bitmap(bar.Width, bar.Height);
            bar.DrawToBitmap(bitmap, new Rectangle(0, 0, bar.Width, bar.Height));
            return bitmap;
        }

        static int WhitePixels(Bitmap bitmap)
        {
            return Enumerable.Range(0, bitmap.Width).Sum(x => Enumerable.Range(0, bitmap.Height).Count(y => bitmap.GetPixel(x, y).GetBrightness() > 0.9f));
        }

        [Fact]
        public void DrawsValueShareAndTextOnlyWhenShown()
        {
            using (var bar = new ProgressBarEx { Size = new Size(200, 20), BackgroundColor = Color.Black, ProgressColor = Color.Blue, GradiantColor = Color.Blue, BorderColor = Color.Red, ForeColor = Color.White, ShowPercentage = false, Value = 25, Text = "Files Remaining 3" })
            {
                using (Bitmap bitmap = Draw(bar))
                {
                    Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(45, 3).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(55, 3).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, 10).ToArgb());
                    Assert.Equal(0, WhitePixels(bitmap));
                }

                bar.ShowText = true;
                using (Bitmap bitmap = Draw(bar))
                    Assert.True(WhitePixels(bitmap) > 20);
            }
        }
    }
}
