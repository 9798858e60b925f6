/*
 * Checks whether a newer release of the program exists and, if the user agrees, downloads and
 * starts its installer. The constructor fills labels and images from language resources and icon
 * files. Load deletes leftover files in the setup folder, then runs checkVersion on a background
 * thread. checkVersion fetches the remote reply unless Program.httpVersionNew is already set,
 * extracts the version and download link with remoteInfoSplit, compares versions on the UI thread
 * through OnOwnThread and sets aleadyNew. Clicking lblConfirm then either closes the dialog or
 * starts DownloadFile on another thread; DownloadFile saves the installer, reports progress,
 * launches it and ends the process.
 */
using System;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using PDFConvert.bllBase;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PDFConvert.WinForm
{
    /// <summary>
    /// 升级版本检测
    /// </summary>
    public partial class frmCheckUpdate : PDFConvert.bllSkinForm.SkinChild
    {
        /// <summary>
        /// Language code taken from Program; the constructor replaces an empty value with the
        /// operating system's UI culture name, such as "zh-CN".
        /// </summary>
        string iniLanguage = Program.iniLanguage;
        string languagePath  = String.Empty; //resources 源路径
        string spathicon = String.Empty; //Resources/image/icon 源路径

        PDFConvert.bllBase.ini_config ini = new ini_config(pub.appAppConf);
        /// <summary>
        /// Set by checkVersion from the remote reply and read by DownloadFile; being static, it
        /// keeps the link from an earlier check when a later check skips the request.
        /// </summary>
        static string urlDownload;
        string oldVersion = String.Empty;                                       //原版本
        string sRemoteInfo = String.Empty;                                      //新版本
        byte[] byRemoteInfo = null;
        /// <summary>
        /// Starts true and is reset to true at the start of every check; only a remote version
        /// greater than the current one sets it false, and lblConfirm's click uses it to choose
        /// between closing and downloading.
        /// </summary>
        internal bool aleadyNew = true;                                                  //检测结果 是否已更新到最新

        /// <summary>
        /// Full path of the installer written by DownloadFile and launched once the download ends.
        /// </summary>
        string filename = String.Empty;

        public frmCheckUpdate()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.ResizeRedraw |
                          ControlStyles.Selectable |
                          ControlStyles.SupportsTransparentBackColor |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.OptimizedDoubleBuffer, true);

            if (String.IsNullOrEmpty(iniLanguage)) //首次进入程序
                iniLanguage = System.Globalization.CultureInfo.InstalledUICulture.Name; //获得操作系统的语言
            ucProgressBar1.Visible = false;
            // With language "zh-CN" this yields StartupPath\Language\zh-CN\, the folder xmlHandle
            // reads its texts from.
            languagePath = Application.StartupPath + @"\Language\" + iniLanguage + @"\";
            spathicon = Application.StartupPath + "/" + pub.iconPath;

            // This text is replaced by the version text further down before the dialog is shown.
            lblContent.Text = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_000_strContent");

            pbTip.BackgroundImage = System.Drawing.Image.FromFile(spathicon + @"/tip.png");

            xmlHandle hand = new xmlHandle(iniLanguage, languagePath);
            hand.comPropertyForm(base.Name, this);
            hand.comPropertyLabel(base.Name, lblConfirm);    //语言设置
            hand.comPropertyLabel(base.Name, lblOver);

            // Pins the close button to the top-right corner, 20 pixels in from the right edge.
            pbClose.Top = 2;
            pbClose.Left = this.Width - 20;
            
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(spathicon + @"/close.png");

            this.Text = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_Load");
            uctlTitle.Text = Program.mainTitle;
            hand.comPropertyLabel(base.Name, uctlTitle);

            lblContent.Text = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_000_Version");
            hand.comPropertyLabel(base.Name, lblContent);
        }

        #region Form Load
        private void frmCheckUpdate_Load(object sender, EventArgs e)
        {
            // The title is loaded again here, after the constructor, so Load leaves the same text
            // in place.
            this.Text = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_Load"); 
            SetLanguage();

            // The exit button stays hidden until a check finds a newer version.
            lblOver.Visible = false;
            lblConfirm.Visible = true;

            ////检查设置文件目录下可能存在的残留文件，和升级包保存在一起避免占用C盘
            string curUpfilePath = Application.StartupPath +"\\setup";
            // Only the setup folder under the program directory is cleaned, the same folder
            // DownloadFile saves installers into.
            if (Directory.Exists(curUpfilePath))
            {
                string[] files = Directory.GetFileSystemEntries(curUpfilePath);
                foreach (var file in files)
                {
                    // Only plain files are deleted, never subfolders; files whose lower-cased path
                    // contains "calvelia" are kept, and a file that can't be deleted, for example
                    // one still in use, is skipped.
                    if (File.Exists(file) && !file.ToLower().Contains("calvelia"))       // 文件
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch { }
                    }

                }
            }

            // The check starts only after texts and button visibility are prepared, since its
            // result overwrites them.
            threadGetVersion();
        }
        // 设置语言
        private void SetLanguage()
        {
            lblConfirm.Text = GetINI.Language_Load(iniLanguage, Name, "frmClose_Confirm");
            lblOver.Text = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_button2_Text");
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(spathicon + "/close.png");
        }
        #endregion
        /// <summary>
        /// 检测
        /// </summary>
        private void threadGetVersion()
        {
            try
            {
                // A background thread doesn't keep the process alive if the dialog closes
                // mid-check; a failure to start the thread is ignored.
                Thread checkThread = new Thread(new ThreadStart(checkVersion));
                checkThread.IsBackground = true;
                checkThread.Start();
            }
            catch { }
        }
        /// <summary>
        /// Runs on a worker thread, so every change to a control goes through OnOwnThread.
        /// </summary>
        public void checkVersion()
        {
            string strMessage = string.Empty;
            oldVersion = Program.httpVersionCurrent;
            
            //等待更新检测
            string strWaitUpdate = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_000_Check");
            sRemoteInfo = string.Empty;

            //提取新版本数据
            aleadyNew = true;
            // The request is made only when no new version is known yet; a value already in
            // Program.httpVersionNew skips it and is compared directly.
            if ((Program.httpVersionNew.Trim()??"") == "")
            {
                WebClient webClient = new WebClient();

                //提取远程信息文件数据
                try
                {
                    // The query carries the current version, the machine code and the setup name.
                    byRemoteInfo = webClient.DownloadData("http://www.update.example/setup.json?edition=" + Program.httpVersionCurrent + "&machineCode=" + Program.httpMachineCode + "&name=" + Program.setupName);
                    // Bytes are decoded with the system's default code page; a network error
                    // leaves sRemoteInfo empty, which the next test reports.
                    sRemoteInfo = System.Text.Encoding.Default.GetString(byRemoteInfo);
                }
                catch { }
                // A reply lacking any of the three keys counts as a failed check, because
                // remoteInfoSplit can't extract from a missing key.
                if (sRemoteInfo == "" ||              //无法连接远程服务器
                    (!sRemoteInfo.Contains("edition")) ||              //请求方式有误-可用于测试
                    (!sRemoteInfo.Contains("downloadLink")) ||
                    (!sRemoteInfo.Contains("extend"))
                  )
                {
                    strMessage = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_CheckError");
                    OnOwnThread(delegate
                    {
                        lblContent.Text = strMessage;

                        pbTip.BackgroundImage = System.Drawing.Image.FromFile(spathicon + "/work.png");
                    });
                    return;
                }
                else if (sRemoteInfo.Contains("status\":\"0"))   // 状态为0,更新失败
                {
                    // A reply containing status":"0 gets the same error text; the confirm button
                    // is centred, since it's the only button visible.
                    strMessage = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_CheckError");
                    OnOwnThread(delegate
                    {
                        lblContent.Text = strMessage;

                        pbTip.BackgroundImage = System.Drawing.Image.FromFile(spathicon + "/work.png");
                        lblConfirm.Left = (this.Width - lblConfirm.Width) / 2;
                    });
                    return;
                }

                // 分别取出新版本，下载地址，更新时间
                Program.httpVersionNew = remoteInfoSplit(sRemoteInfo, "edition", "keywordString");
                urlDownload = remoteInfoSplit(sRemoteInfo, "downloadLink", "keywordString").Replace("\\", "");
            }           
            

            //对比版本 新的版本小于等于当前版本，或获取的httpVersionNew为空
            OnOwnThread(delegate
            {
                // Both strings must parse as System.Version; for example new "2.1.0" against
                // current "2.0.9" offers the update, while an equal, lower or empty new version
                // counts as up to date.
                if ((!string.IsNullOrEmpty(Program.httpVersionNew) && !string.IsNullOrEmpty(oldVersion) && System.Version.Parse(Program.httpVersionNew.Trim()) <= System.Version.Parse(oldVersion.Trim())) || Program.httpVersionNew == string.Empty)//已经是最新版本
                {
                    strMessage = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_CheckError");
                    pbTip.BackgroundImage = System.Drawing.Image.FromFile(spathicon + "/work.png");
                    aleadyNew = true;
                }
                else      //还不是最新版本，如果需要自动升级的话
                {
                    pbTip.BackgroundImage = System.Drawing.Image.FromFile(spathicon + "/Error.png");
                    strMessage = GetINI.Language_Load(iniLanguage, Name, "frmCheckUpdate_000_Start");
                    // The placeholder %S1% in the loaded text is replaced by the new version
                    // number.
                    strMessage = GetINI.strReplace(strMessage, "%S1%", Program.httpVersionNew);
                    aleadyNew = false;
                }

                lblContent.Text = strMessage;

                // When up to date only the confirm button remains, and its click just closes the
                // dialog.
                if (aleadyNew)
                {
                    lblOver.Visible = false;
                    lblConfirm.Visible = true;

                

                    lblOver.Visible = false;
                    lblConfirm.Visible = true;
                }
                else
                {
                    // The progress bar takes the text label's position, 16 pixels higher, because
                    // the label is hidden once the download starts.
                    ucProgressBar1.Left = lblContent.Left;
                    ucProgressBar1.Top = lblContent.Top - 16;

                    lblOver.Visible = true;
                    lblConfirm.Visible = true;
                }
            });
        }

        /// <summary>
        /// Runs a change of the dialog's controls on the thread that made them, once the dialog
        /// has its window: the check and the download run on threads of their own.
        /// </summary>
        private void OnOwnThread(MethodInvoker change)
        {
            // BeginInvoke needs the window handle; before it exists the change runs directly on
            // the calling thread.
            if (IsHandleCreated)
                BeginInvoke(change);
            else
                change();
        }

        /// <summary>
        ///  Unicode解码
        /// </summary>
        /// <param name="s">转换前</param>
        /// <returns>转换后</returns>
        public static string DeUnicode(string s)
        {
            Regex reg = new Regex(@"(?i)\\u((?:[\da-f]{4}))", RegexOptions.Compiled);
            return reg.Replace(s, m =>
            {
                short sr;
                if (short.TryParse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sr))
                    return ((char)sr).ToString();
                return m.Value;
            });
        }

        /// <summary>
        /// 截取远程信息字符串数据
        /// </summary>
        /// <param name="sRemoteStr">源字符串数据</param>
        /// <param name="sStr">变量名（如 edition）</param>
        /// <param name="sKeywordType">关键字类型（keywordString）是字符串，反之（keywordNumber）</param>
        /// <returns></returns>
        private string remoteInfoSplit(string sRemoteStr, string sStr, string sKeywordType)
        {
            int nNextStep;
            // An offset of 3 skips the ":" between a key and a quoted value, 2 skips only ":
            // before a number.
            nNextStep = sKeywordType == "keywordString" ? 3 : 2;

            // The key must be present, which checkVersion verifies first; the search takes its
            // first occurrence.
            string sResult = sRemoteStr.Substring(sRemoteStr.IndexOf(sStr));
            // Keeps everything from the value's start up to two characters before the first '}';
            // for {"edition":"2.1.0","downloadLink":"x"} and key edition this yields
            // 2.1.0","downloadLink":"x.
            sResult = sResult.Substring(sStr.Length + nNextStep, (sResult.IndexOf('}') - (sStr.Length + nNextStep)) - 1); //截出:右引号（"）或：（：）的位置，这样就知道版本号的具体位置

            int commaPoi;
            // For the example above the first quote is at position 5, leaving 2.1.0; for numbers
            // the first comma ends the value.
            commaPoi = sKeywordType == "keywordString" ? sResult.IndexOf('"') : sResult.IndexOf(',');      //查具体找逗号在变量后面的位置（）
            // A separator at position 0, as with an empty value, or none at all leaves the text
            // untrimmed.
            if (commaPoi > 0)       //如果找到逗号 根据逗号的位置截掉后面无用字符
                sResult = sResult.Substring(0, commaPoi);

            return sResult;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Runs the whole check again on a new background thread.
            threadGetVersion(); //重新查询一次
        }
        #region 连线程序下载
        private void DownloadFile()
        {
            long ticks = DateTime.Now.Ticks;
            // The seed combines the low and high halves of the tick count, and the random number
            // gives each download a new name such as SetupNew123456.exe.
            Random random = new Random((int)(ticks & 0xffffffffL) | (int)(ticks >> 32));
            int randomNumber = random.Next();

            filename = Application.StartupPath + @"\setup\SetupNew" + randomNumber.ToString() + ".exe";
            DirectoryInfo setupDir = new DirectoryInfo(Application.StartupPath +"\\setup"); //\Setup文件夹
            // Create does nothing when the folder exists; its failure is ignored here and shows up
            // when the file is opened below.
            try{setupDir.Create();}
            catch { }

            try
            {
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(urlDownload);
                HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
                long totalBytes = myHttpWebResponse.ContentLength;

                Stream responseStream = myHttpWebResponse.GetResponseStream();
                Stream fileStream = new FileStream(filename, FileMode.Create);

                long totalDownloadByte = 0;
                // The response is copied in chunks of at most 1024 bytes, with a running total
                // kept for the progress bar.
                byte[] bytes = new byte[1024];
                int readSize = responseStream.Read(bytes, 0, bytes.Length);
                while (readSize > 0)
                {
                    totalDownloadByte = readSize + totalDownloadByte;

                    Application.DoEvents();
                    fileStream.Write(bytes, 0, readSize);
                    readSize = responseStream.Read(bytes, 0, bytes.Length);

                    // Percent of the announced length, for example 51200 of 204800 bytes gives 25.
                    float nPos = (float)totalDownloadByte / totalBytes * 100;
                    // The progress bar is updated on the UI thread, since this method runs on the
                    // download thread.
                    OnOwnThread(delegate { ucProgressBar1.Value = (int)Math.Round(nPos, 0); });

                    Application.DoEvents();
                }
                fileStream.Close();
                responseStream.Close();
            }
            catch (Exception ex)
            {
                // On any failure the error and the download link are shown, and the dialog closes
                // with Cancel.
                OnOwnThread(delegate
                {
                    MessageBox.Show(ex.Message + "\r\n" + urlDownload + "\r\n", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                });
                return;
            }

            // The installer is started first, then the application exits and its process is ended,
            // so no instance of it stays running while the installer runs.
            Process.Start(filename);
            Application.Exit();
            Process.GetCurrentProcess().Kill();
        }
        #endregion

        #region  lable事件
        //关闭
        private void pbClose_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button closes the dialog, with Cancel as its result.
            if (e.Button == MouseButtons.Left)
            {
                
                pbClose.BackgroundImage = System.Drawing.Image.FromFile(spathicon + @"/work.png");
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }
        //悬浮在上
        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            // The previous image is disposed before it is replaced, releasing it before the next
            // one is loaded.
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(spathicon + @"/load.png");
        }
        //离开
        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(spathicon + @"/close.png");
        }
        //鼠标在PictureBox外按下左键事件
        private void pbClose_MouseDown(object sender, MouseEventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(spathicon + @"/work.png");
        }

        #region 升级

        // lblConfirm 升级更新
        private void lblConfirm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The button colour changes as click feedback before either branch runs.
                lblConfirm.BackColor = ColorTranslator.FromHtml("#4EA700");
                // When already up to date the confirm button only closes the dialog.
                if (aleadyNew)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                else
                {
                    string message = GetINI.Language_Load(iniLanguage, this.Name, "frmCheckUpdate_000_Start");
                    lblContent.Text = GetINI.strReplace(message, "%S1%", Program.httpVersionNew);

                    // Buttons and text are hidden and the progress bar is reset to 0 before the
                    // download thread begins reporting.
                    lblOver.Visible = false;
                    lblConfirm.Visible = false;
                    lblContent.Visible = false;

                    ucProgressBar1.Visible = true;
                    ucProgressBar1.Value = 0;
                    try
                    {
                        // The download runs on a background thread, with the UI thread free to
                        // process its progress updates.
                        Thread downloadThread = new Thread(new ThreadStart(DownloadFile));
                        downloadThread.IsBackground = true;
                        downloadThread.Start();
                    }
                    catch { }
                }
            }
        }
        //悬浮在上
        private void lblConfirm_MouseEnter(object sender, EventArgs e)
        {
            // Hover colour; leaving restores the colour set on click.
            lblConfirm.BackColor = ColorTranslator.FromHtml("#4BB700");
        }
        //离开
        private void lblConfirm_MouseLeave(object sender, EventArgs e)
        {
            lblConfirm.BackColor = ColorTranslator.FromHtml("#4EA700");
        }
        #endregion 升级

        #region 退出
        private void lblOver_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Left-click closes the dialog with Cancel, leaving the update undone.
                lblOver.BackColor = ColorTranslator.FromHtml("#00FFF4");
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }
        //悬浮在上
        private void lblOver_MouseEnter(object sender, EventArgs e)
        {
            // Hover and leave only switch the exit button's colour.
            lblOver.BackColor = ColorTranslator.FromHtml("#00FFC3");
        }
        //离开
        private void lblOver_MouseLeave(object sender, EventArgs e)
        {
            lblOver.BackColor = ColorTranslator.FromHtml("#00F7FF");
        }
        #endregion
        #endregion
    }
}
