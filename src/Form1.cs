/*
 * Downloads or patches a client into the program's folder from the server named by the
 * UpdateServer app setting. Clicking Download fetches a manifest, Files.txt, whose lines each give
 * a local file, the zip that carries it, and that file's MD5. Each file that is missing or whose
 * hash differs gets a zip URL queued in _downloadUrls and an archive/target pair queued in
 * _unzips, in the same order. Downloads then run one at a time, and each completion extracts the
 * next archive over its local file and starts the next download. Background threads only hand work
 * back through BeginInvoke, so the parsing, hashing, extraction and queue access all run on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.IO.Compression;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MineVik
{
    public partial class Form1 : Form
    {
        //AutoUpdater Function
        private Queue<string> _downloadUrls = new Queue<string>();
        /// <summary>
        /// Filled in lockstep with _downloadUrls, one "archivePath,targetFile" string per URL, so
        /// the Nth download pairs with the Nth extraction.
        /// </summary>
        private Queue<string> _unzips = new Queue<string>();
        /// <summary>
        /// One MD5 instance shared by the hash helpers; every caller reaches it from the UI thread.
        /// </summary>
        MD5 Md5 = System.Security.Cryptography.MD5.Create();
        int TotalFiles = 0;
        /// <summary>
        /// Cleared when a download starts or an archive is being extracted and set again
        /// afterwards; client_DownloadFileCompleted only shows the finished message while it is
        /// true.
        /// </summary>
        bool ready = false;
        /// <summary>
        /// Holds the first failure of a run (later ones are ignored via ??), and is shown in place
        /// of the completion message.
        /// </summary>
        string error;
        string path;
        string zipfile;
        string files;
        string FileName;
        string gethash;
        byte[] hash2;
        /// <summary>
        /// Restarted for each download so the kb/s figure covers only the current file.
        /// </summary>
        Stopwatch sw = new Stopwatch();
        /// <summary>
        /// Fetches only Files.txt and is reused across clicks.
        /// </summary>
        WebClient patch = new WebClient();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool ReleaseCapture();

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the borderless form be dragged from its background or labels.
        /// </summary>
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                // 0xA1 is WM_NCLBUTTONDOWN and 2 is HTCAPTION, so Windows treats the press as a
                // grab of the title bar.
                SendMessage(Handle, 0xA1, 0x2, 0);
            }
        }

        /// <summary>
        /// Starts a run by fetching the manifest; the button stays disabled until a completion or
        /// error handler re-enables it.
        /// </summary>
        private void DownloadButton_Click(object sender, EventArgs e)
        {
            //Download Items
            error = null;
            progressBarEx1.ShowText = true;
            progressBarEx1.Text = "Checking files...";
            DownloadButton.Enabled = false;
            Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + @"\Update");
            // Removing before adding keeps one subscription on the reused WebClient, so repeated
            // clicks do not run the check several times.
            patch.DownloadFileCompleted -= new AsyncCompletedEventHandler(patch_DownloadFileCompleted);
            patch.DownloadFileCompleted += new AsyncCompletedEventHandler(patch_DownloadFileCompleted);
            patch.DownloadFileAsync(new Uri(ConfigurationManager.AppSettings["UpdateServer"] + "Files.txt"), System.Windows.Forms.Application.StartupPath + @"\Update\Files.txt");
        }

        /// <summary>
        /// On success starts the manifest check; on failure shows the message and re-enables
        /// Download.
        /// </summary>
        private void patch_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ShowError(e.Error.Message);
                return;
            }

            Thread checkversion = new Thread(CheckForClientUpdates);
            checkversion.IsBackground = true;
            checkversion.Start();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Enables TLS 1.1 and 1.2 for the WebClient connections that follow.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Returns the raw 16-byte digest; BytesToString turns such bytes into lowercase hex, two
        /// characters per byte.
        /// </summary>
        private byte[] GetHashMD5(string filename)
        {
            //get hash file
            using (FileStream fs = File.OpenRead(filename))
                return Md5.ComputeHash(fs);
        }

        public static string BytesToString(byte[] bytes)
        {
            var result = "";
            foreach (var b in bytes) result += b.ToString("x2");
            return result;
        }

        /// <summary>
        /// Leaves the lowercase hex digest in the gethash field as well as returning it;
        /// CheckForClientUpdates reads the field.
        /// </summary>
        public string GetMD5(string file)
        {
            using (FileStream fs = File.OpenRead(file))
            {
                hash2 = Md5.ComputeHash(fs);
                gethash = "";
                foreach (var b in hash2) gethash += b.ToString("x2");
                return gethash;
            }
        }

        private void CheckForClientUpdates()
        {
            // The whole check runs on the UI thread, so the form does not respond until every
            // listed file has been hashed.
            this.BeginInvoke((MethodInvoker)(() =>
            {
                try
                {
                    // This is the manifest DownloadButton_Click saved.
                    foreach (var line in File.ReadAllLines(System.Windows.Forms.Application.StartupPath + @"//Update//Files.txt"))
                    {
                        // A line without a comma gives -1 here, Substring throws, and the catch
                        // empties both queues and shows the message.
                        var comma = line.IndexOf(",");

                        files = line.Substring(0, comma);

                        // For "Data\Maps\town.dat,town.zip,abc" this gives path "Data\Maps"; a
                        // line without a backslash gives "".
                        if (line.Contains("\\"))
                        {
                            path = line.Substring(0, line.LastIndexOf(@"\"));
                        }
                        else
                        {
                            path = "";
                        }

                        // Cuts the line at its last comma and then skips the file part and its
                        // comma, leaving "town.zip"; hash takes the rest, "abc".
                        zipfile = line.Substring(0, line.LastIndexOf(","));
                        zipfile = zipfile.Substring(files.Length + 1);

                        string hash = line.Substring(line.LastIndexOf(",") + 1);

                        if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\" + files))
                        {
                            GetMD5(System.Windows.Forms.Application.StartupPath + @"\" + files);

                            // The comparison is case-sensitive against lowercase hex, so the
                            // manifest hash must be lowercase to match.
                            if (gethash != hash)
                            {

                                string dir = files;
                                // Keeps the trailing backslash ("Data\Maps\"); with no backslash
                                // LastIndexOf is -1 and dir becomes "", so only existing folders
                                // are created.
                                dir = dir.Substring(0, dir.LastIndexOf(@"\") + 1);

                                Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + @"\" + dir);
                                Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + @"\Downloads\" + dir);

                                string url = ConfigurationManager.AppSettings["UpdateServer"] + path + @"\" + zipfile;

                                _downloadUrls.Enqueue(url);
                                // The archive path here must equal where DownloadFile saves the
                                // zip, Downloads\Data\Maps\town.zip in the example.
                                _unzips.Enqueue(System.Windows.Forms.Application.StartupPath + @"\Downloads\" + path + @"\" + zipfile + "," + System.Windows.Forms.Application.StartupPath + @"\" + files);
                                ready = true;
                            }
                        }

                        // A file that failed the hash check still exists at this point, so it is
                        // not queued twice.
                        if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\" + files))
                        {

                            string dir = files;

                            dir = dir.Substring(0, dir.LastIndexOf(@"\") + 1);

                            Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + @"\" + dir);
                            Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + @"\Downloads\" + dir);

                            string url = ConfigurationManager.AppSettings["UpdateServer"] + path + @"\" + zipfile;

                            _downloadUrls.Enqueue(url);
                            _unzips.Enqueue(System.Windows.Forms.Application.StartupPath + @"\Downloads\" + path + @"\" + zipfile + "," + System.Windows.Forms.Application.StartupPath + @"\" + files);
                            ready = true;
                        }
                    }

                    // Nothing to fetch: reports completion at once; the thread started below then
                    // finds the queue empty and does nothing.
                    if (_downloadUrls.Count==0)
                    {
                        progressBarEx1.ShowText = true;
                        progressBarEx1.Text = "";
                        ready = true;
                        DownloadButton.Enabled = true;
                        StatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        StatusLabel1.Text = "Client Has Been Downloaded";
                        StatusLabel2.Text = "";
                        StatusLabel3.Text = "";
                    }

                    ready = true;

                    sw.Start();

                    // Count before any download is dequeued.
                    TotalFiles = _downloadUrls.Count;

                    Thread DataThread = new Thread(DownloadFile);
                    DataThread.IsBackground = true;
                    DataThread.Start();
                }
                catch (Exception ex)
                {
                    _downloadUrls.Clear();
                    _unzips.Clear();
                    ShowError(ex.Message);
                }
            }));

        }

        private void ShowError(string message)
        {
            this.BeginInvoke((MethodInvoker)(() =>
            {
                StatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                StatusLabel1.Text = message;
                StatusLabel2.Text = "";
                StatusLabel3.Text = "";
                progressBarEx1.Text = "";
                DownloadButton.Enabled = true;
            }));
        }

        /// <summary>
        /// Starts at most one download; the next is started from client_DownloadFileCompleted.
        /// </summary>
        private void DownloadFile()
        {
            this.BeginInvoke((MethodInvoker)(() =>
            {
                try
                {
                    if (_downloadUrls.Any())
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                        WebClient client = new WebClient();
                        client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                        client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                        string addr = _downloadUrls.Dequeue();

                        // Takes the text after the last forward slash; in the example that is
                        // "Data\Maps\town.zip", so the relative folders are kept and the zip lands
                        // in the Downloads subfolder created during the check.
                        FileName = addr.Substring(addr.LastIndexOf("/") + 1, (addr.Length) - (addr.LastIndexOf("/") + 1));
                        ready = false;
                        sw.Restart();
                        // FileName is passed as user state so the progress handler can show which
                        // file is loading.
                        client.DownloadFileAsync(new Uri(addr), System.Windows.Forms.Application.StartupPath + @"//Downloads//" + FileName, FileName);
                    }
                }
                catch (Exception ex)
                {

                }
            }));
        }

        /// <summary>
        /// Runs once per download; a failed download still triggers UnZip, which dequeues its pair
        /// so the two queues stay aligned, and the failed open is recorded as the error.
        /// </summary>
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            this.BeginInvoke((MethodInvoker)(() =>
            {
                if (e.Error != null)
                {
                    error = error ?? e.Error.Message;
                }

                if (e.Cancelled)
                {

                }

                if (_downloadUrls.Count==0)
                {
                    // DownloadFile has just set ready false, so this is true only if an UnZip call
                    // has finished since then; otherwise UnZip reports completion.
                    if (ready)
                    {
                        StatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        StatusLabel1.Text = error ?? "Client Has Been Downloaded";
                        StatusLabel2.Text = "";
                        StatusLabel3.Text = "";
                        progressBarEx1.ShowPercentage = false;
                        DownloadButton.Enabled = true;
                        progressBarEx1.Text = "";
                    }
                }

                // Extracts the front pair of _unzips, the one queued together with the download
                // that just finished.
                Thread startzip = new Thread(UnZip);
                startzip.IsBackground = true;
                startzip.Start();
             
                Thread DataThread = new Thread(DownloadFile);
                DataThread.IsBackground = true;
                DataThread.Start();
            }));
        }

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {

            this.BeginInvoke((MethodInvoker)(() =>
            {
                var d = double.Parse(e.BytesReceived.ToString());
                var b = double.Parse(e.TotalBytesToReceive.ToString());
                // 3 MB received of 12 MB gives 25, and Truncate keeps whole percent.
                double cal = d / b * 100;

                progressBarEx1.Value = int.Parse(Math.Truncate(cal).ToString());
                progressBarEx1.ShowText = true;
                progressBarEx1.Text = "Files Remaining " + _downloadUrls.Count;
                StatusLabel1.Text = e.UserState.ToString();
                StatusLabel2.Text = string.Format("{0} MB / {1} MB",
                    (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
                    (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
                // Bytes received over seconds since sw.Restart, e.g. 2,048,000 bytes after 10 s
                // shows 200.00 kb/s.
                StatusLabel3.Text = string.Format("{0} kb/s",
                    (e.BytesReceived / 1024d / sw.Elapsed.TotalSeconds).ToString("  0.00"));

                DownloadButton.Enabled = false;

            }));

        }

        /// <summary>
        /// Handles one queued pair per call, and after the last pair removes the work folders and
        /// shows the final status.
        /// </summary>
        public void UnZip()
        {
            this.BeginInvoke((MethodInvoker)(() =>
            {
                try
                {
                    if (_unzips.Any())
                    {
                        string getfiles = _unzips.Dequeue();
                        // The pair is split at its last comma into archive path and target file.
                        string localfile = getfiles.Substring(getfiles.LastIndexOf(",") + 1);
                        string fname = getfiles.Substring(0, getfiles.LastIndexOf(","));

                        using (ZipArchive archive = ZipFile.OpenRead(fname))
                        {
                            // Each entry is written to the same target, so in a multi-entry zip
                            // the last entry is what remains.
                            foreach (ZipArchiveEntry entry in archive.Entries)
                            {
                                ready = false;
                                // File.Delete does not fail when the file is missing, and removing
                                // it first lets ExtractToFile, which will not overwrite, succeed.
                                File.Delete(localfile);
                                entry.ExtractToFile(localfile);
                            }
                        }
                    }


                    if (_unzips.Count==0)
                    {
                        // Deletes the manifest and every downloaded zip recursively once the last
                        // extraction is done.
                        Directory.Delete(System.Windows.Forms.Application.StartupPath + @"//Update", true);
                        Directory.Delete(System.Windows.Forms.Application.StartupPath + @"//Downloads", true);

                        ready = true;

                        StatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        StatusLabel1.Text = error ?? "Client Has Been Downloaded";
                        StatusLabel2.Text = "";
                        StatusLabel3.Text = "";
                        progressBarEx1.ShowPercentage = false;
                        DownloadButton.Enabled = true;
                        progressBarEx1.Text = "";
                    }

                    ready = true;
                }
                catch (Exception ex)
                {
                    // Only the first error is kept, and it is shown only when no extractions
                    // remain, so later pairs still get processed.
                    error = error ?? ex.Message;
                    if (_unzips.Count==0)
                    {
                        ShowError(error);
                    }
                }
            }));
        }

        /// <summary>
        /// Ends the message loop; background threads, being marked IsBackground, do not keep the
        /// process alive.
        /// </summary>
        private void ExitButton_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
