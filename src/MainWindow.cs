/*
 * Records a live stream to local FLV files, starting from a room number the user enters. Start
 * saves the settings to config.dat, then a background thread looks the room up through one of two
 * lookup methods, retrying every ten seconds while the streamer is offline. Once a stream URL
 * comes back, Down copies the HTTP stream to disk on another thread. When that copy ends, whether
 * by a split interval, a dropped connection or an error, its finally block calls the Start handler
 * again, so recording continues until Stop clears isrun. A one-second timer shows elapsed time and
 * download speed from shared fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using Newtonsoft.Json;

namespace LiveRecording
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Drives ChangeSpeed on a pool thread; it is created in MainWindow_Loaded.
        /// </summary>
        private System.Threading.Timer timer;
        /// <summary>
        /// Shown in the window title at load and when recording starts.
        /// </summary>
        private string version = "1.8";
        /// <summary>
        /// Settings saved as JSON to config.dat by serialize and read back at load. The split
        /// interval is kept as the raw text box contents, so an empty value is replaced by "60" on
        /// load.
        /// </summary>
        [Serializable]
        public class localconfig
        {
            public string savepath { get; set; }
            public string roomnumber { get; set; }
            public bool isxy { get; set; }
            public bool ischeckSeparateFile { get; set; }
            public string timeToSeparateFile { get; set; }
        }
        public MainWindow()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            this.Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
        }

        /// <summary>
        /// Closing while recording runs the Stop logic, so the download and lookup loops see isrun
        /// cleared.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (btnEnd.IsEnabled)
            {
                btnEnd_Click(null, null);
            }
        }

        /// <summary>
        /// Starts the updater on a background thread, restores the saved settings, then starts the
        /// per-second timer.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = "追影熊猫TV录制助手-" + version;
            bool update = false;
            KnightsWarriorAutoupdater.IAutoUpdater autoUpdater = null;
            try
            {
                autoUpdater = new KnightsWarriorAutoupdater.AutoUpdater();
                Thread thup = new Thread(() => { autoUpdater.Update(); });
                thup.IsBackground = true;
                thup.Start();
            }
            catch (Exception ex)
            {
                // Only an exception while creating or starting the updater thread lands here;
                // exceptions thrown inside Update run on that thread and are not caught by this
                // block.
                update = true;
                MessageBox.Show("检查更新失败，请检查原因");
                this.Close();
            }
            finally
            {
                if (update)
                {
                    try
                    {
                        // RollBack is attempted only after that failure, and any exception it
                        // throws is ignored.
                        autoUpdater.RollBack();
                    }
                    catch (Exception ex) { }
                }
            }
            // A missing or unreadable config.dat yields null and leaves the controls at their
            // defaults.
            var local = serializeToobject();
            if (local != null)
            {
                localconfig lo = local as localconfig;
                this.txtselectFolderPath.Text = lo.savepath;
                this.txtrootNum.Text = lo.roomnumber;
                this.checkxb.IsChecked = lo.isxy;
                this.checkSeparateFile.IsChecked = lo.ischeckSeparateFile;
                this.txtTimeToSeparateFile.Text = string.IsNullOrEmpty(lo.timeToSeparateFile) ? "60" : lo.timeToSeparateFile;
            }
            btnEnd.IsEnabled = false;
            // First tick fires immediately, then every 1000 ms; ChangeSpeed relies on that
            // one-second period to turn the byte count into a per-second rate.
            timer = new System.Threading.Timer(ChangeSpeed, null, 0, 1000);
        }

        /// <summary>
        /// Bytes written since the last tick; the download thread adds to it and ChangeSpeed reads
        /// and resets it, so it is a per-second total.
        /// </summary>
        long count = 0;
        /// <summary>
        /// True while the lookup thread waits for an offline streamer; ChangeSpeed does not advance
        /// the clock then.
        /// </summary>
        bool isjc = false;
        /// <summary>
        /// True while a lookup thread runs; btnEnd_Click waits for it to clear before resetting the
        /// controls.
        /// </summary>
        bool ischeckonline = false;

        /// <summary>
        /// Cleared by Stop; the lookup loop, the download loop and WaitAfterError poll it to end
        /// early.
        /// </summary>
        bool isrun = false;
        /// <summary>
        /// Copies the stream at url into a new file on a background thread. The file name is the
        /// save folder joined with filename plus the local time as
        /// year-month-day-hour-minute-second, so each restart after a split or a drop writes a new
        /// file. The control values are read here on the UI thread and captured by the thread.
        /// </summary>
        private void Down(string filename, string url)
        {
            string filePrefix = string.IsNullOrEmpty(txtselectFolderPath.Text) ? filename : System.IO.Path.Combine(txtselectFolderPath.Text, filename);
            bool isSeparateFile = checkSeparateFile.IsChecked.HasValue && checkSeparateFile.IsChecked.Value;
            string file = filePrefix + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".flv";
            int timesfile;
            // Leading zeros are stripped so "0" or "000" count as empty and keep the 60-minute
            // default, and "05" parses as 5; pasted text that is no number also keeps 60.
            if (!int.TryParse(txtTimeToSeparateFile.Text.TrimStart(new char[] { '0' }), out timesfile))
                timesfile = 60;

            // Network and file work run on a background thread so the window stays responsive; the
            // thread does not keep the process alive.
            Thread t = new Thread(new ThreadStart(() =>
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                    webRequest.KeepAlive = false;
                    // Raises the per-host connection limit that ServicePointManager applies to
                    // later requests.
                    ServicePointManager.DefaultConnectionLimit = 50;
                    using (WebResponse response = webRequest.GetResponse())
                    {
                        using (var myread = response.GetResponseStream())
                        {
                            using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write))
                            {
                                var buffer = new byte[1024 * 4];
                                //获取返回的流
                                int byteRead = myread.Read(buffer, 0, buffer.Length);
                                int stoptime = 0;
                                // The loop ends when a split is due, and only while splitting is
                                // checked. With a 60-minute interval it stops when time reaches
                                // 3600, 7200 and so on. ChangeSpeed advances time once a second,
                                // and the finally block adds one more, so the restarted file does
                                // not stop at once on the same value.
                                while (isrun && !(((time % (timesfile * 60)) == 0 && time > 0) && isSeparateFile))
                                {
                                    //将读到的数据写入文件
                                    if (byteRead > 0)
                                    {
                                        fs.Write(buffer, 0, byteRead);
                                        // Flushing after every chunk keeps the file on disk
                                        // current if the process stops mid-recording.
                                        fs.Flush();
                                        // Interlocked, because ChangeSpeed swaps count to zero on
                                        // the UI thread.
                                        Interlocked.Add(ref count, byteRead);
                                        stoptime = 0;
                                    }
                                    try
                                    {
                                        byteRead = myread.Read(buffer, 0, buffer.Length);
                                    }
                                    catch
                                    {
                                        // A read error is treated like an empty read, so it counts
                                        // toward the ten-second drop limit rather than ending the
                                        // file at once.
                                        byteRead = 0;
                                    }
                                    // Each empty read waits one second and increments stoptime,
                                    // and any data resets it above. Ten consecutive empty seconds
                                    // therefore end this file.
                                    if (byteRead <= 0)
                                    {
                                        Thread.Sleep(1000);
                                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                                        {
                                            blockLog.Text = "已断开连接" + stoptime + "秒,10秒后结束录制，并重新检测主播是否在线";
                                        });
                                        stoptime++;
                                    }
                                    if (stoptime >= 10)
                                        break;
                                }

                                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                                {
                                    blockLog.Text = "";
                                });
                                // Aborts the request before the response and its stream are
                                // disposed, dropping the live connection.
                                webRequest.Abort();
                            }
                        }

                    }
                }
                catch (System.Net.WebException ex)
                {
                    WaitAfterError(ex);
                }
                catch (Exception ex)
                {
                    WaitAfterError(ex);
                }
                finally
                {
                    // Runs after every exit path, including Stop. On the UI thread it bumps time
                    // and, unless recording was stopped, calls btnStart_Click to look the room up
                    // again and open a new file.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                    {
                        time++;
                        if (isrun) btnStart_Click(null, null);
                    });
                }
            }));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// A failed request or file shows why and waits ten seconds, as a dropped connection does,
        /// before the finally block in Down looks the room up again.
        /// </summary>
        private void WaitAfterError(Exception ex)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
            {
                blockLog.Text = "录制失败:" + ex.Message + ",10秒后重新检测主播是否在线";
            });
            // The wait ends early once Stop clears isrun.
            for (int i = 0; i < 10 && isrun; i++)
                Thread.Sleep(1000);
        }

        /// <summary>
        /// Saves all settings as soon as a folder is chosen; cancelling the dialog keeps the old
        /// path and saves nothing.
        /// </summary>
        private void folderSelect_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            var r = dlg.ShowDialog();
            if (r == System.Windows.Forms.DialogResult.Cancel)
                return;
            var selectedPath = dlg.SelectedPath.Trim();
            txtselectFolderPath.Text = selectedPath;

            localconfig config = new localconfig();
            config.roomnumber = txtrootNum.Text;
            config.savepath = selectedPath;
            config.isxy = checkxb.IsChecked.Value;
            config.ischeckSeparateFile = checkSeparateFile.IsChecked.HasValue ? checkSeparateFile.IsChecked.Value : false;
            config.timeToSeparateFile = txtTimeToSeparateFile.Text;
            this.serialize(config);
        }

        /// <summary>
        /// Validates the room and folder, locks the inputs, saves the settings, then looks the room
        /// up on a background thread. Down's finally block also calls it with null arguments to
        /// resume after each file ends.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtrootNum.Text))
            {
                MessageBox.Show("请输入主播房间号");
            }
            else if (string.IsNullOrEmpty(txtselectFolderPath.Text))
            {
                MessageBox.Show("请选择视频文件保存路径");
            }
            else
            {
                // An empty or all-zero interval is written back as 60, matching the default that
                // Down falls back to.
                if (string.IsNullOrEmpty(txtTimeToSeparateFile.Text.TrimStart(new char[] { '0' })))
                    txtTimeToSeparateFile.Text = "60";
                btnStart.IsEnabled = false;
                btnEnd.IsEnabled = true;
                checkSeparateFile.IsEnabled = false;
                checkxb.IsEnabled = false;
                txtrootNum.IsEnabled = false;
                txtTimeToSeparateFile.IsEnabled = false;
                this.Title = "追影熊猫TV录制助手-" + version + " - 房间:" + txtrootNum.Text;
                isrun = true;
                // The lookup mode is read once here; the thread uses this copy and the room number
                // in num, not the controls.
                var isxy = checkxb.IsChecked.HasValue ? checkxb.IsChecked.Value : false;
                localconfig config = new localconfig() { roomnumber = txtrootNum.Text, savepath = txtselectFolderPath.Text, isxy = isxy };
                config.ischeckSeparateFile = checkSeparateFile.IsChecked.HasValue ? checkSeparateFile.IsChecked.Value : false;
                config.timeToSeparateFile = txtTimeToSeparateFile.Text;

                this.serialize(config);

                var num = txtrootNum.Text;
                // Set before the thread starts, so a stop during the first lookup waits for it.
                ischeckonline = true;
                Thread r = new Thread(() =>
                {
                    string url = string.Empty;
                    if (!isxy) url = getdata(num); else url = getxbdata(num);
                    // "3" means offline and empty means the lookup failed; both retry every ten
                    // seconds, shown as two five-second status messages. The loop ends on a stream
                    // URL or once Stop clears isrun.
                    while ((url == "3" || url == string.Empty) && isrun)
                    {
                        // Stays true until a download starts, which keeps ChangeSpeed from
                        // advancing the clock.
                        isjc = true;
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                        {
                            blockLog.Text = "主播不在线...";
                        });
                        Thread.Sleep(5000);

                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                        {
                            blockLog.Text = "看看主播在线不...";
                        });
                        Thread.Sleep(5000);
                        if (!isxy) url = getdata(num); else url = getxbdata(num);
                    }
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                    {
                        // Empty or "3" can only reach this point after Stop, because otherwise the
                        // loop keeps retrying.
                        if (string.IsNullOrEmpty(url))
                        {
                            blockLog.Text = "解析失败...";
                        }
                        else if (url == "3")
                        {
                            blockLog.Text = "";
                        }
                        // A stop during the lookup starts no download.
                        else if (isrun)
                        {
                            isjc = false;
                            blockLog.Text = "正在下载";
                            Down("panda_" + txtrootNum.Text + "_", url);
                        }
                    });
                    // Cleared after the UI update is queued, so the reset that btnEnd_Click queues
                    // afterwards runs later and its status text wins.
                    ischeckonline = false;
                });
                r.IsBackground = true;
                r.Start();
            }
        }

        /// <summary>
        /// Clears isrun on a worker thread and waits for any lookup thread before restoring the
        /// controls. A running download is not waited for; it stops at its next loop check.
        /// </summary>
        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            btnEnd.IsEnabled = false;
            Thread r = new Thread(() =>
            {
                isrun = false;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                {
                    btnEnd.Content = "等待结束...";
                });
                while (ischeckonline)
                {
                    Thread.Sleep(200);
                }
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                {
                    // Resetting time restarts the clock and the split count for the next
                    // recording.
                    time = 0;
                    blockLog.Text = "结束";
                    btnEnd.Content = "结束";
                    btnStart.IsEnabled = true;
                    checkSeparateFile.IsEnabled = true;
                    checkxb.IsEnabled = true;
                    txtrootNum.IsEnabled = true;
                    blockdownspeed.Text = "";
                    txtTimeToSeparateFile.IsEnabled = true;
                });
            });
            r.IsBackground = true;
            r.Start();
        }

        /// <summary>
        /// Seconds recorded since Start, counted by ChangeSpeed; Down also uses it to decide when
        /// to split.
        /// </summary>
        double time = 0;
        /// <summary>
        /// Timer callback; it posts to the UI thread because the timer fires on a pool thread.
        /// </summary>
        private void ChangeSpeed(object o)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
            {
                if (!btnStart.IsEnabled && !isjc)
                {
                    time++;
                    // For 3661 seconds this shows 01:01:01.
                    blockTime.Text = TimeSpan.FromSeconds(time).ToString();
                    long bytes = Interlocked.Exchange(ref count, 0);
                    // 838860.8 bytes is 0.8 MB, so 900000 bytes shows as 0.9MB/s and 500000 bytes
                    // as 488.3KB/s.
                    if (bytes >= 838860.8)
                        blockdownspeed.Text = (bytes / 1024.0 / 1024.0).ToString("0.0") + "MB/s";
                    else
                        blockdownspeed.Text = (bytes / 1024.0).ToString("0.0") + "KB/s";
                }
                else
                {
                    blockTime.Text = string.Empty;
                }
            });
        }
        /// <summary>
        /// Returns a stream URL, "3" when the room status is "3", or empty on any failure. The
        /// query carries the current Unix time in seconds.
        /// </summary>
        private string getdata(string room)
        {
            try
            {
                string url = "http://www.panda.tv/api_room_v2?roomid=" +
                    room + "&pub_key=&__plat=pc_uwp&_=" + GettimeStamp();
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.KeepAlive = false;
                ServicePointManager.DefaultConnectionLimit = 50;
                string str = string.Empty;
                using (WebResponse response = webRequest.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {

                        using (var sr = new StreamReader(stream))
                        {
                            str = sr.ReadToEnd();
                        }
                    }
                }
                var data = JsonToObject<datamodel>(str);
                // If the JSON could not be parsed, data is null, and the resulting
                // NullReferenceException falls into the catch, giving empty.
                if (data.data.videoinfo.status == "3")
                {
                    return "3";
                }

                var iplist = "https://pl";
                // The second underscore-separated part of plflag goes into the host name; for
                // example "a_7" gives "7". A plflag without an underscore throws and yields empty.
                iplist += data.data.videoinfo.plflag.Split(new char[] { '_' })[1];
                iplist += ".live.panda.tv/live_panda/";
                iplist += data.data.videoinfo.room_key;
                iplist += ".flv?";
                // plflag_list is a JSON string nested inside the JSON, parsed separately for the
                // auth values appended as query parameters.
                var flaginfo = JsonToObject<plaflagmodel>(data.data.videoinfo.plflag_list);
                iplist += "sign=" + flaginfo.auth.sign;
                iplist += "&ts=" + flaginfo.auth.time;
                iplist += "&rid=" + flaginfo.auth.rid;
                return iplist;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Same contract as getdata: a stream URL, "3" when playstatus is "0", or empty, also when
        /// no stream URL is present.
        /// </summary>
        private string getxbdata(string room)
        {
            string r = string.Empty;
            try
            {
                string url = "https://xingyan.panda.tv/" +
                    room;
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.KeepAlive = false;
                ServicePointManager.DefaultConnectionLimit = 50;
                using (WebResponse response = webRequest.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        using (var sr = new StreamReader(stream))
                        {
                            r = sr.ReadToEnd();
                            try
                            {
                                // Keeps only the text between window.HOSTINFO= and the next
                                // semicolon, which is parsed as JSON below.
                                r = GetValue(r, "window.HOSTINFO=", ";");
                            }
                            catch
                            {
                                r = string.Empty;
                            }
                        }
                    }
                }

                var data = JsonToObject<xymodel>(r);
                // Cleared before data is read, so any failure below returns empty rather than the
                // extracted JSON.
                r = string.Empty;
                // playstatus "0" is reported as "3", the offline code the Start loop checks.
                if (data.roominfo.playstatus == "0")
                {
                    r = "3";
                }
                else if (data.videoinfo != null)
                    if (!string.IsNullOrEmpty(data.videoinfo.streamurl))
                        r = data.videoinfo.streamurl;
            }
            catch
            { }

            return r;
        }
        /// <summary>
        /// Shapes for Json.NET, which fills properties by name and ignores JSON members that have
        /// no matching property.
        /// </summary>
        public class datamodel
        {
            public model data { get; set; }
        }

        public class model
        {
            public modelvideo videoinfo { get; set; }
        }
        public class modelvideo
        {
            public string room_key { get; set; }
            public string plflag_list { get; set; }
            public string plflag { get; set; }
            public string status { get; set; }
        }

        public class plaflagmodel
        {
            public authmodel auth { get; set; }

        }
        public class authmodel
        {
            public string rid { get; set; }
            public string sign { get; set; }
            public string time { get; set; }
            public string backup { get; set; }
            public string current { get; set; }
            public string https { get; set; }
            public string main { get; set; }
            public string update_time { get; set; }
        }

        /// <summary>
        /// Shape of the JSON extracted by getxbdata; roominfo.playstatus and videoinfo.streamurl
        /// are the values it reads.
        /// </summary>
        public class xymodel
        {
            public roominfo roominfo { get; set; }
            public string shareimg { get; set; }
            public videoinfo videoinfo { get; set; }
            public hostinfo hostinfo { get; set; }
        }
        public class videoinfo
        {
            public string streamurl { get; set; }
            public string hlsurl { get; set; }
        }
        public class hostinfo
        {
            public string rid { get; set; }
            public string nickName { get; set; }
            public string avatar { get; set; }
            public string xid { get; set; }
            public string gender { get; set; }
            public string signature { get; set; }
            public string is_anchor { get; set; }
        }
        public class roominfo
        {
            public string rid { get; set; }
            public string name { get; set; }
            public string notice { get; set; }
            public string photo { get; set; }
            public string picture { get; set; }
            public string playstatus { get; set; }
            public string status { get; set; }
            public string lock_reason { get; set; }
            public string personnum { get; set; }
            public string starttime { get; set; }
            public string endtime { get; set; }
        }



        /// <summary>
        /// Any parse error returns default(T), which is null for the classes here. Callers rely on
        /// the later dereference failing inside their own try.
        /// </summary>
        private T JsonToObject<T>(string jsonString)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(jsonString);
            }
            catch
            {
                return default(T);
            }
        }


        /// <summary>
        /// Returns the shortest text between the first match of s and the next match of e; the
        /// lookarounds leave both out of the result. No match gives an empty string. s and e are
        /// regex patterns, not literals. For example, GetValue("a=1;b=2;", "a=", ";") gives "1".
        /// </summary>
        public static string GetValue(string str, string s, string e)
        {
            Regex rg = new Regex("(?<=(" + s + "))[.\\s\\S]*?(?=(" + e + "))", RegexOptions.Multiline | RegexOptions.Singleline);
            return rg.Match(str).Value;
        }
        /// <summary>
        /// Writes o as JSON to config.dat relative to the current directory; write errors are
        /// ignored.
        /// </summary>
        public void serialize(object o)
        {
            try
            {
                File.WriteAllText("config.dat", JsonConvert.SerializeObject(o));
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Returns null when the file is missing or its JSON can't be read, so MainWindow_Loaded
        /// keeps the control defaults.
        /// </summary>
        public object serializeToobject()
        {
            try
            {
                string json = File.ReadAllText("config.dat");
                return JsonConvert.DeserializeObject<localconfig>(json);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Seconds since the Unix epoch in UTC, rounded to a whole number by Convert.ToInt64.
        /// </summary>
        public static string GettimeStamp()
        {
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }

        /// <summary>
        /// A left-button double-click restores a window hidden by Window_StateChanged.
        /// </summary>
        private void NotificationAreaIcon_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.Open();
            }
        }

        private void Open()
        {
            this.Show();
            // Setting Normal after Show brings back a window that was hidden while minimized.
            this.WindowState = WindowState.Normal;
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Minimizing hides the window; NotificationAreaIcon_MouseDoubleClick brings it back.
            if (this.WindowState == WindowState.Minimized) this.Hide();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the link's target with the shell's default handler.
            System.Diagnostics.Process.Start((sender as Hyperlink).NavigateUri.ToString());
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens Explorer on the save folder.
                System.Diagnostics.Process.Start("explorer.exe", txtselectFolderPath.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.InnerException.Message);
            }
        }

        private void txtTimeToSeparateFile_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled rejects any typed text that contains a non-digit, so
            // typing only adds digits.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }
    }
}
