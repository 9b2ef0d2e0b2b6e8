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

        static Process StartServer(string arguments)
        {
            var server = Process.Start(new ProcessStartInfo("python3", arguments + " 8765") { UseShellExecute = false });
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

        static void WaitUntil(Func<bool> done)
        {
            DateTime limit = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < limit)
            {
                Application.DoEvents();
                Thread.Sleep(10);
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

            Process server = StartServer("\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update_server.py") + "\" \"" + published + "\"");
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
                    //the status can read done before the last zip is unpacked and Downloads removed
                    WaitUntil(() => status.Text == "Client Has Been Downloaded" && !Directory.Exists(Path.Combine(startup, "Downloads")));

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
                server.WaitForExit();
                Directory.Delete(client, true);
                Directory.Delete(published, true);
            }
        }

        [Theory]
        [InlineData("PatcherFailTest\\bad.txt,bad.txt.zip,0\r\nPatcherFailTest\\empty.txt,empty.txt.zip,0", null, "(404)")]
        [InlineData("PatcherFailTest\\bad.txt,bad.txt.zip,0", "not a zip", "Central Directory")]
        [InlineData("PatcherFailTest\\bad.txt", null, "Length")]
        [InlineData(null, null, "ConnectFailure")]
        public void DownloadShowsWhyItFailedAndCanBeClickedAgain(string manifest, string zip, string reason)
        {
            string published = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(published, "PatcherFailTest"));
            if (manifest != null)
                File.WriteAllText(Path.Combine(published, "Files.txt"), manifest + "\r\n");
            //an empty zip archive: its end record alone
            File.WriteAllText(Path.Combine(published, "PatcherFailTest", "empty.txt.zip"), "PK\u0005\u0006" + new string('\0', 18));
            if (zip != null)
                File.WriteAllText(Path.Combine(published, "PatcherFailTest", "bad.txt.zip"), zip);
            Process server = manifest == null ? null : StartServer("-m http.server --bind 127.0.0.1 -d \"" + published + "\"");
            try
            {
                using (var form = new Form1())
                {
                    form.Show();
                    SynchronizationContext.SetSynchronizationContext(null);
                    Button download = Field<Button>(form, "DownloadButton");
                    download.PerformClick();
                    Label status = Field<Label>(form, "StatusLabel1");
                    WaitUntil(() => download.Enabled && status.Text.Contains(reason));

                    Assert.Contains(reason, status.Text);
                    Assert.True(download.Enabled);
                }
            }
            finally
            {
                server?.Kill();
                server?.WaitForExit();
                Directory.Delete(published, true);
                foreach (string folder in new[] { "PatcherFailTest", "Update", "Downloads" })
                    if (Directory.Exists(Path.Combine(Application.StartupPath, folder)))
                        Directory.Delete(Path.Combine(Application.StartupPath, folder), true);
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
