using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PDFConvert.bllBase;
using PDFConvert.bllConvert;
using PDFConvert.WinForm;
using PDFConvert.WinForm.Ucontrol;
using Xunit;

namespace PDFConvert.Tests
{
    /// <summary>
    /// The start, every dialog, the trial prompts, the update check and the feedback mail, as a
    /// user reaches them from the main window.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder and its PDFs,
        /// logs and mail files cannot collide with another test's.
        /// </summary>
        readonly string folder = Support.NewFolder();
        /// <summary>
        /// Absolute path of the settings file, used to snapshot and restore it around tests that
        /// write it, while the program addresses it as .\\system.ini.
        /// </summary>
        static readonly string SystemIni = Path.Combine(Application.StartupPath, "system.ini");

        /// <summary>
        /// Each form type is created through Activator.CreateInstance, so every listed form must
        /// keep a public parameterless constructor.
        /// </summary>
        [Theory]
        [InlineData(typeof(frmMainInfo))]
        [InlineData(typeof(frmRegDlg))]
        [InlineData(typeof(frmRegTips))]
        [InlineData(typeof(frmRegMerge))]
        [InlineData(typeof(frmCheckUpdate))]
        [InlineData(typeof(frmAutoUpdate))]
        [InlineData(typeof(frmEmail))]
        public void EveryDialogOpensWithItsTexts(Type type)
        {
            // The update check that frmCheckUpdate starts on its own thread knows the version
            // already, and is over before the dialog goes.
            Program.httpVersionNew = Program.httpVersionCurrent;
            using (Form dialog = (Form)Activator.CreateInstance(type))
            {
                dialog.Show();
                // Ten rounds of a 50 ms sleep plus DoEvents, about half a second, let Load
                // handlers and posted messages run before any text is read.
                for (int i = 0; i < 10; i++)
                {
                    Thread.Sleep(50);
                    Application.DoEvents();
                }
                // Cleared while the dialog is still open so that the shared static cannot carry
                // the current version into later tests.
                Program.httpVersionNew = "";
                Assert.NotEqual("", dialog.Text);
                // Only visible labels are checked, and lblMessage is left out, so a label that is
                // hidden or is filled in later does not fail the test.
                Assert.All(dialog.Controls.OfType<Label>().Where(l => l.Visible && l.Name != "lblMessage"), label => Assert.NotEqual("", label.Text));
            }
            // A name is shortened only past 20 characters.
            foreach (string name in new[] { "report-2026-dec.pdf", "a very long file name of a report.pdf" })
            {
                using (Form dialog = new frmPasswordDlg(name))
                {
                    dialog.Show();
                    // The 37-character name is expected as its first 20 characters followed by
                    // dots and the extension, and the 19-character name passes through unchanged.
                    Assert.Equal(name.Length > 20 ? "a very long file nam....pdf" : name, Support.Field<Label>(dialog, "lblFileName").Text);
                }
            }
        }

        [Fact]
        public void TheStartListsTheFilesHandedToTheProgram()
        {
            // The whole file is kept and written back in finally, because the steps below change
            // the language, setup and run first entries.
            string saved = File.ReadAllText(SystemIni);
            string pdf = Support.MakePdf(folder, "handed.pdf", 1);
            try
            {
                // With no language in system.ini the program takes the culture's: the C locale's is "".
                new ini_config(".\\system.ini").write_ini("language", "", ".\\system.ini");
                // The program runs as a separate mono process with the PDF as its argument,
                // started from the startup folder so that its relative .\\system.ini is the same
                // file the test reads.
                ProcessStartInfo start = new ProcessStartInfo("mono", "PDFConvert.exe \"" + pdf + "\"") { UseShellExecute = false, WorkingDirectory = Application.StartupPath };
                // Forcing the C locale in the child makes the empty language entry resolve through
                // that culture and not through the test machine's locale.
                start.EnvironmentVariables["LANG"] = start.EnvironmentVariables["LC_ALL"] = "C";
                Process first = Process.Start(start);
                try
                {
                    // Main records the file under "setup"; the window of the first run writes
                    // "run first", lists the file and clears the entry.
                    for (int i = 0; i < 100 && !(ini_config.read_ini("run first", ".\\system.ini") == "False" && ini_config.read_ini("setup", ".\\system.ini") == ""); i++)
                    {
                        // Polls up to 100 times at 200 ms, about 20 seconds, until both entries
                        // show that the first-run window has done its work.
                        Thread.Sleep(200);
                    }
                    Assert.Equal("False", ini_config.read_ini("run first", ".\\system.ini"));
                    Assert.Equal("", ini_config.read_ini("setup", ".\\system.ini"));
                    // The process must still be running, showing that it reached its window and
                    // stayed up instead of exiting after handling the file.
                    Assert.False(first.HasExited);
                }
                finally
                {
                    // Killed in finally so that a failed assertion never leaves the child process
                    // running.
                    first.Kill();
                }

                // The same first-run path is then replayed in this process: the file goes back
                // under setup and run first is set to True before frmMainInfo is built, and the
                // asserts below expect the constructor to consume both.
                ini_config config = new ini_config(".\\system.ini");
                config.write_ini("setup", pdf, ".\\system.ini");
                config.write_ini("run first", "True", ".\\system.ini");
                // Program.apprunFirst is a static shared with the rest of the suite, which is why
                // the finally block sets it back to false.
                Program.apprunFirst = true;
                frmMainInfo main = new frmMainInfo();
                Assert.Equal(Program.mainTitle, main.Text);
                Assert.NotEqual("", Program.httpMachineCode);
                Assert.Equal(pdf, Support.Item(main, 0).FileFullPath);
                // Column 2 of the list row holds the page count, which is 1 for the one-page PDF
                // made above.
                Assert.Equal("1", main.lviewFile.Items[0].SubItems[2].Text);
                Assert.Equal("", ini_config.read_ini("setup", ".\\system.ini"));
                Assert.Equal("False", ini_config.read_ini("run first", ".\\system.ini"));

                // A second copy started with a file sends it to the running window as Windows
                // delivers WM_COPYDATA.
                string second = Support.MakePdf(folder, "second.pdf", 2);
                // Unmanaged memory for one COPYDATASTRUCT. StructureToPtr marshals the string
                // field into it, so DestroyStructure has to run before FreeHGlobal, or that
                // marshalled string is never freed.
                IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Program.COPYDATASTRUCT)));
                // cbData counts the path's characters plus one for the terminator.
                Marshal.StructureToPtr(new Program.COPYDATASTRUCT { dwData = (IntPtr)100, lpData = second, cbData = second.Length + 1 }, data, false);
                // WndProc is protected, so it is invoked by reflection with a hand-built message
                // and not through a real SendMessage.
                object[] message = { Message.Create(main.Handle, 0x004A, IntPtr.Zero, data) };
                typeof(frmMainInfo).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, message);
                Marshal.DestroyStructure(data, typeof(Program.COPYDATASTRUCT));
                Marshal.FreeHGlobal(data);
                // The second file lands in row 1, after the first-run file in row 0.
                Assert.Equal(second, Support.Item(main, 1).FileFullPath);
            }
            finally
            {
                Program.apprunFirst = false;
                File.WriteAllText(SystemIni, saved);
            }
        }

        [Fact]
        public void TheRegisterDialogRefusesAWrongCodeAndOpensThePages()
        {
            // Set up before any click, since the dialog's links start whatever browser command is
            // first on PATH.
            string log = Browser();
            frmMainInfo main = new frmMainInfo();
            frmRegDlg dialog = new frmRegDlg();
            dialog.Show(main);
            // The Load handler runs through Support.Click, after which the machine-code box must
            // match Program.httpMachineCode.
            Support.Click(dialog, "frmRegDlg_Load");
            Assert.Equal(Program.httpMachineCode, Support.Field<TextBox>(dialog, "txtMachineCode").Text);
            Support.Field<TextBox>(dialog, "txtRegCode").Text = "WRONG-CODE";

            // Support.Answering collects the type names of the forms shown while the action runs,
            // and the callback handles each one; here the single message box is answered with
            // false.
            var dialogs = Support.Answering(d => false, () => Support.Click(dialog, "lblRegCodeGet_MouseClick"));
            Support.Click(dialog, "lblBuy_MouseClick");

            Assert.Equal(new[] { "MessageBoxForm" }, dialogs);
            // The wrong code must not register the program.
            Assert.False(new reg().Is_Reg());
            // Two pages are expected: the registration page built from version, setup name and
            // machine code, and the purchase page.
            string[] opened = Opened(log, 2);
            Assert.Contains(opened, page => page.Contains("/reg/" + Program.httpVersionCurrent + "/" + Program.setupName + "/" + Program.httpMachineCode));
            Assert.Contains(opened, page => page.Contains("/buy/"));
            dialog.Close();
        }

        [Fact]
        public void ATrialStartOffersThePurchaseAndTheUpgrade()
        {
            string log = Browser();
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_TXT, folder, Support.MakePdf(folder, "one.pdf", 1));
            // A trial conversion shows frmRegTips. Clicking its lblConfirm must open the orders
            // page, and the single-file job still finishes.
            var dialogs = Support.Answering(dialog =>
            {
                if (dialog is frmRegTips)
                    Support.Click(dialog, "lblConfirm_MouseClick");
                return false;
            }, () => Support.Click(main, "lblStart_Click"));
            Assert.Equal(new[] { "frmRegTips" }, dialogs);
            Assert.Contains("/orders/", Opened(log, 1)[0]);
            Assert.Equal(StatusType.Done, Support.Item(main, 0).Status);

            main = Support.Window(Fconstant.FORMAT.PDF_MERGE, folder, Support.MakePdf(folder, "a.pdf", 1), Support.MakePdf(folder, "b.pdf", 1));
            // A trial merge shows frmRegMerge instead. After lblOver is clicked and true is
            // returned, the first file stays Ready, so no merge ran.
            dialogs = Support.Answering(dialog => { Support.Click(dialog, "lblOver_MouseClick"); return true; }, () => Support.Click(main, "lblStart_Click"));
            Assert.Equal(new[] { "frmRegMerge" }, dialogs);
            Assert.Equal(StatusType.Ready, Support.Item(main, 0).Status);
        }

        [Fact]
        public void TheUpdateCheckTellsTheNewestVersion()
        {
            string data = Path.Combine(folder, "setup.json");
            File.WriteAllText(data, "{\"status\":\"1\",\"edition\":\"3.0.0\",\"downloadLink\":\"http://www.update.example/download/setup.exe\",\"extend\":\"\"}");
            using (UpdateServer(data))
            {
                frmCheckUpdate check = new frmCheckUpdate();
                check.checkVersion();
                Assert.True(check.aleadyNew);
                // In that case lblContent shows the English text stored under
                // frmCheckUpdate_CheckError.
                Assert.Equal(GetINI.Language_Load("en-us", "frmCheckUpdate", "frmCheckUpdate_CheckError"), Support.Field<Label>(check, "lblContent").Text);

                File.WriteAllText(data, File.ReadAllText(data).Replace("3.0.0", "3.1.0"));
                // Cleared before the check so that a fresh answer is fetched instead of the value
                // kept from the previous check.
                Program.httpVersionNew = "";
                check.checkVersion();
                Assert.False(check.aleadyNew);
                Assert.Contains("3.1.0", Support.Field<Label>(check, "lblContent").Text);
                // The version placeholder in the language text must have been replaced.
                Assert.DoesNotContain("%S1%", Support.Field<Label>(check, "lblContent").Text);
                // urlDownload is a private static, so the download link taken from the JSON is
                // read by reflection.
                Assert.Equal("http://www.update.example/download/setup.exe", typeof(frmCheckUpdate).GetField("urlDownload", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));

                // The open dialog checks on a thread of its own and shows the answer on its own thread.
                Program.httpVersionNew = "";
                using (frmCheckUpdate dialog = new frmCheckUpdate())
                {
                    Label content = Support.Field<Label>(dialog, "lblContent");
                    int shownOn = 0;
                    // Records which thread changed the text, to prove that the result reached the
                    // label on the UI thread.
                    content.TextChanged += (sender, e) => shownOn = Thread.CurrentThread.ManagedThreadId;
                    dialog.Show();
                    // Up to 50 rounds of 100 ms with DoEvents, so that messages posted from the
                    // checking thread can run.
                    for (int i = 0; i < 50 && !content.Text.Contains("3.1.0"); i++)
                    {
                        Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    Assert.Contains("3.1.0", content.Text);
                    Assert.Equal(Thread.CurrentThread.ManagedThreadId, shownOn);
                }
            }
        }

        [Fact]
        public void ANewerVersionIsOfferedAtTheStart()
        {
            string data = Path.Combine(folder, "setup.json");
            // Serves 3.2.0 so that showing the main window leads to an update offer.
            File.WriteAllText(data, "{\"status\":\"1\",\"edition\":\"3.2.0\",\"downloadLink\":\"http://www.update.example/download/setup.exe\",\"extend\":\"\"}");
            using (UpdateServer(data))
            {
                frmMainInfo main = new frmMainInfo();
                var dialogs = Support.Answering(dialog => false, () =>
                {
                    main.Show();
                    // Pumps messages until frmAutoUpdate is open or about five seconds have
                    // passed, then pumps once more after 300 ms so that Answering sees the form.
                    for (int i = 0; i < 50 && !Application.OpenForms.OfType<frmAutoUpdate>().Any(); i++)
                    {
                        Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    Thread.Sleep(300);
                    Application.DoEvents();
                });
                // Only frmAutoUpdate may appear, so nothing else is shown at the start.
                Assert.Equal(new[] { "frmAutoUpdate" }, dialogs);
                main.Close();
            }
        }

        [Fact]
        public void FeedbackIsMailedUnlessAFieldIsEmpty()
        {
            string mail = Path.Combine(folder, "mail");
            using (Process server = Support.StartServer("SmtpServer/smtp_server.py", "--port", "25", "--dir", mail))
            {
                frmEmail dialog = new frmEmail();
                Support.Field<TextBox>(dialog, "txtMessage").Text = "Nice program";
                // Confirming with only the message filled must send nothing, because another field
                // is empty.
                Support.Click(dialog, "lblConfirm_MouseClick");
                Assert.False(Directory.Exists(mail));

                Assert.Equal(1, frmEmail.SendEmail("sender@feedback.example", "secret", new[] { "support@feedback.example" }, ", 3.0.0,2026-12-14 10:00:00", "Nice program", null, "127.0.0.1"));
                Assert.Equal(0, frmEmail.SendEmail("sender@feedback.example", "secret", new[] { "support@feedback.example" }, "subject", "body", null, "127.0.0.2"));
                server.Kill();

                // Exactly one file must exist, the one from the successful call.
                string message = File.ReadAllText(Directory.GetFiles(mail).Single());
                Assert.Contains("support@feedback.example", message);
                // The body is looked for as Base64 of its UTF-8 bytes, the form in which the
                // message carries it.
                Assert.Contains(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Nice program")), message);
                Assert.Contains("Subject: , 3.0.0,", message);
            }
        }

        /// <summary>
        /// The browser stand-in on PATH, logging to a file of this test.
        /// </summary>
        string Browser()
        {
            string log = Path.Combine(folder, "browser.log");
            // The browser stub reads this variable to know which log to append each opened page
            // to.
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", log);
            // The stub directory is put first only once per process, so repeated calls do not
            // stack it on PATH.
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(Path.Combine(Support.Stubs, "bin")))
            {
                Environment.SetEnvironmentVariable("PATH", Path.Combine(Support.Stubs, "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
            }
            return log;
        }

        /// <summary>
        /// The pages the browser stand-in was given, once count of them arrived.
        /// </summary>
        static string[] Opened(string log, int count)
        {
            // Waits about five seconds at most. If fewer lines arrive, it returns what is there
            // and leaves the check to the caller's assertions.
            for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllLines(log).Length >= count); i++)
            {
                Thread.Sleep(100);
            }
            return File.ReadAllLines(log);
        }

        /// <summary>
        /// The update server stand-in as the program's proxy, answering from data.
        /// </summary>
        static IDisposable UpdateServer(string data)
        {
            // The data path is quoted because it travels inside a single argument string.
            Process server = Support.StartServer("UpdateServer/update_server.py", "--port", "18631", "--data", "\"" + data + "\"");
            // The previous default proxy is kept so that disposal can put it back.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:18631");
            Program.httpVersionNew = "";
            // Disposal restores the proxy, clears the shared version and stops the server.
            return new Stop(() =>
            {
                WebRequest.DefaultWebProxy = proxy;
                Program.httpVersionNew = "";
                server.Kill();
            });
        }

        /// <summary>
        /// Wraps an action as IDisposable so that a using block runs the cleanup on exit.
        /// </summary>
        class Stop : IDisposable
        {
            readonly Action stop;
            public Stop(Action stop) { this.stop = stop; }
            public void Dispose() { stop(); }
        }
    }
}
