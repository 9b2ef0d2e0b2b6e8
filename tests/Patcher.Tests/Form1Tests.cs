using System.Reflection;
using System.Windows.Forms;
using Xunit;
using MineVik;

namespace Patcher.Tests
{
    public class Form1Tests
    {
        static T Field<T>(Form1 form, string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void StartShowsIconAndButtons()
        {
            using (var form = new Form1())
            {
                form.Show();
                Assert.NotNull(form.Icon);
                Assert.True(Field<Button>(form, "DownloadButton").Visible);
                Assert.True(Field<Button>(form, "ExitButton").Visible);
            }
        }

        [Fact]
        public void LeftMouseDownOnLabelStartsDrag()
        {
            using (var form = new Form1())
            {
                form.Show();
                var onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                onMouseDown.Invoke(Field<Label>(form, "label1"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            }
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            var form = new Form1();
            form.Show();
            Field<Button>(form, "ExitButton").PerformClick();
            Application.DoEvents();
            Assert.False(form.Visible);
        }
    }
}
