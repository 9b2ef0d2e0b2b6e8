using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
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

        static Process StartServer(string folder)
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update_server.py");
            var server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" \"" + folder + "\" 8765") { UseShellExecute = false });
            for (int tries = 0; ; tries++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", 8765))
                        return server;
                }
                catch (SocketException) when (tries < 100)
                {
                    Thread.Sleep(100);
                }
            }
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
        public void DownloadFetchesMissingAndChangedFilesOnly()
        {
            string published = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string source = Path.Combine(published, "PatcherDownloadTest");
            string startup = Application.StartupPath;
            string client = Path.Combine(startup, "PatcherDownloadTest");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "missing.txt"), "missing file");
            File.WriteAllText(Path.Combine(source, "changed.txt"), "new content");
            File.WriteAllText(Path.Combine(source, "sub", "same.txt"), "same content");
            Directory.CreateDirectory(Path.Combine(client, "sub"));
            File.WriteAllText(Path.Combine(client, "changed.txt"), "old content");
            File.WriteAllText(Path.Combine(client, "sub", "same.txt"), "same content");
            var untouched = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(Path.Combine(client, "sub", "same.txt"), untouched);

            Process server = StartServer(published);
            try
            {
                using (var form = new Form1())
                {
                    form.Show();
                    //Mono posts every WindowsFormsSynchronizationContext to the thread that first made one, which
                    //under xunit may be another test's; Form1's handlers BeginInvoke onto the form themselves
                    SynchronizationContext.SetSynchronizationContext(null);
                    Field<Button>(form, "DownloadButton").PerformClick();
                    Label status = Field<Label>(form, "StatusLabel1");
                    DateTime limit = DateTime.Now.AddSeconds(60);
                    //the status can read done before the last zip is unpacked and Downloads removed
                    while ((status.Text != "Client Has Been Downloaded" || Directory.Exists(Path.Combine(startup, "Downloads"))) && DateTime.Now < limit)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }

                    Assert.Equal("Client Has Been Downloaded", status.Text);
                }

                Assert.Equal("missing file", File.ReadAllText(Path.Combine(client, "missing.txt")));
                Assert.Equal("new content", File.ReadAllText(Path.Combine(client, "changed.txt")));
                Assert.Equal("same content", File.ReadAllText(Path.Combine(client, "sub", "same.txt")));
                Assert.Equal(untouched, File.GetLastWriteTimeUtc(Path.Combine(client, "sub", "same.txt")));
                Assert.False(Directory.Exists(Path.Combine(startup, "Update")));
                Assert.False(Directory.Exists(Path.Combine(startup, "Downloads")));
            }
            finally
            {
                server.Kill();
                Directory.Delete(client, true);
                Directory.Delete(published, true);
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
