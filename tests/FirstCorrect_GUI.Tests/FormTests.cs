using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FirstCorrect_GUI.Tests
{
    /// <summary>
    /// The stand-in laser box on 127.0.0.1:8080 with new storage. The tests run from their output
    /// folder, where the calibration stand-ins lie.
    /// </summary>
    public sealed class Box : IDisposable
    {
        public const string mac = "02:00:00:00:00:2a", version = "V 2.1";
        /// <summary>
        /// The constructor makes this the current directory, so the tests' relative ./data paths
        /// resolve here.
        /// </summary>
        static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string storage = Path.Combine(folder, "storage");
        public static readonly string calib = Path.Combine(storage, "config/data/video/global_calib.json");
        /// <summary>
        /// Filled on the output-reader thread and read by printed on the test thread, so every
        /// access holds lock(lines).
        /// </summary>
        readonly List<string> lines = new List<string>();
        readonly Process process;

        public Box()
        {
            Directory.SetCurrentDirectory(folder);
            if (Directory.Exists(storage)) Directory.Delete(storage, true);
            process = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "LaserBox.exe") + "\" " + mac + " \"" + version + "\"") { UseShellExecute = false, RedirectStandardOutput = true } };
            // e.Data is null when the output ends; those events are skipped.
            process.OutputDataReceived += (sender, e) => { lock (lines) if (e.Data != null) lines.Add(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            Assert.True(printed("laser box stand-in"));
        }

        /// <summary>
        /// Whether the box prints a line holding text within ten seconds.
        /// </summary>
        public bool printed(string text)
        {
            // The first check runs at once, and the sleep runs only after a failed check: 100
            // tries of 100 ms. Every line since the box started counts, not just lines printed
            // after the call.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
                lock (lines) if (lines.Any(line => line.Contains(text))) return true;
            return false;
        }

        public void Dispose()
        {
            process.Kill();
        }
    }

    /// <summary>
    /// A Form as Program makes it, never shown; steps run as a click runs them.
    /// </summary>
    sealed class Window
    {
        /// <summary>
        /// Construction alone creates the controls the tests read; the form is never shown.
        /// </summary>
        public readonly Form form = new Form();

        public T get<T>(string name)
        {
            // GetField returns null for an unknown name, so a misspelt field ends in a
            // NullReferenceException here.
            return (T)typeof(Form).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Joins every ListBox item with a newline so Assert.Contains can search all messages; a
        /// non-string item makes Cast throw.
        /// </summary>
        public string log => string.Join("\n", get<ListBox>("listBox").Items.Cast<string>());

        public Size picture => get<PictureBox>("pictureBox").BackgroundImage.Size;

        /// <summary>
        /// Raises the button's Click event.
        /// </summary>
        public void press(string button)
        {
            // Control.OnClick is protected, so it is called through reflection. The handlers run
            // on the test thread with no dialog closing; here that is used for the language and
            // stop buttons.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(get<Button>(button), new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Runs button_click_thread on its own thread, closes the message boxes it shows, and
        /// returns the button's colour at the end.
        /// </summary>
        public Color click(string name, params string[] texts)
        {
            // The texts come in pairs of a text box field name and its new text. For example,
            // "textBox_F", "4321", "textBox_Z", "30" sets two boxes; an odd count fails on the
            // last index.
            for (int i = 0; i < texts.Length; i += 2) get<TextBox>(texts[i]).Text = texts[i + 1];
            Button button = get<Button>(name);
            MethodInfo step = typeof(Form).GetMethod("button_click_thread", BindingFlags.NonPublic | BindingFlags.Instance);
            // The step runs off the test thread, so the test thread stays free to close the forms
            // the step opens.
            Thread thread = new Thread(() => step.Invoke(form, new object[] { button }));
            thread.Start();
            // Every 200 ms while the step is still running, closes whatever forms are open.
            while (!thread.Join(200))
            {
                try
                {
                    // ToArray copies the collection, because closing changes it; BeginInvoke posts
                    // each Close to that form's own thread.
                    foreach (System.Windows.Forms.Form box in Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray())
                        box.BeginInvoke(new Action(box.Close));
                }
                catch (InvalidOperationException)
                {
                    // The box closed, or opened, meanwhile; the next round sees it.
                }
            }
            // The colour is read only after the step's thread has ended.
            return button.BackColor;
        }

        public static Window connected()
        {
            Window window = new Window();
            Assert.Equal(Color.Green, window.click("button_connect", "textBox_IP", "127.0.0.1"));
            return window;
        }
    }

    /// <summary>
    /// Needs no box: these tests cover only layout and language switching.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void window_is_laid_out_in_english_and_switches_language()
        {
            Window window = new Window();
            // Point.Empty is (0, 0), so this catches any control left at the default location.
            Assert.All(window.form.Controls.Cast<Control>(), control => Assert.NotEqual(Point.Empty, control.Location));
            Assert.Equal("FirstCorrect_GUI - camera calibration", window.form.Text);
            Assert.Equal("Connect", window.get<Button>("button_connect").Text);

            // The language buttons change the texts at once, and the test switches both ways.
            window.press("button_chinese");
            Assert.Equal("FirstCorrect_GUI - 相机校准", window.form.Text);
            Assert.Equal("连接", window.get<Button>("button_connect").Text);
            Assert.Equal("曝光", window.get<Label>("label3").Text);

            window.press("button_english");
            Assert.Equal("FirstCorrect_GUI - camera calibration", window.form.Text);
            Assert.Equal("Exposure", window.get<Label>("label3").Text);
        }
    }

    /// <summary>
    /// One Box serves every test in this class, so storage, job.gcode and the box's state carry
    /// over between tests; each test first sets up or deletes what it checks.
    /// </summary>
    public class JobTests : IClassFixture<Box>
    {
        readonly Box box;

        public JobTests(Box box)
        {
            this.box = box;
        }

        [Fact]
        public void connect_shows_the_camera_picture_and_fails_without_a_box()
        {
            Window window = new Window();
            // Nothing listens on 127.0.0.2.
            Assert.Equal(Color.Red, window.click("button_connect", "textBox_IP", "127.0.0.2"));
            // The same window connects after a failed attempt.
            Assert.Equal(Color.Green, window.click("button_connect", "textBox_IP", "127.0.0.1"));
            Assert.Equal(new Size(1200, 900), window.picture);
        }

        [Fact]
        public void process_homes_and_starts_the_job_with_the_typed_F_and_Z()
        {
            Window window = Window.connected();
            string job = Path.Combine(Box.storage, "job.gcode");
            File.Delete(job);

            // Z 30 is rejected before anything reaches the box; F stays 4321 for the next click
            // because only Z is retyped.
            Assert.Equal(Color.Red, window.click("button_process", "textBox_F", "4321", "textBox_Z", "30"));
            Assert.Contains("Error:The value entered is too large or small!", window.log);
            Assert.False(File.Exists(job));

            Assert.Equal(Color.Green, window.click("button_process", "textBox_Z", "7"));
            // %24 is "$" as Uri.EscapeDataString escapes it, so this shows $H homing was sent as a
            // single command.
            Assert.True(box.printed("GET /cnc/cmd?line=%24H"));
            string gcode = File.ReadAllText(job);
            Assert.Contains("G0 Z7\n", gcode);
            Assert.Contains("G1 F4321\n", gcode);
        }

        [Fact]
        public void snapshot_renews_the_data_folder_with_the_picture()
        {
            Window window = Window.connected();
            // An empty exposure is rejected, and the button turns red.
            Assert.Equal(Color.Red, window.click("button_snapshot", "textBox_exposure", ""));
            Assert.Contains("Error:The value entered is incorrect!", window.log);

            // A stale file placed in ./data must vanish, which shows the snapshot step renews the
            // folder.
            Directory.CreateDirectory("./data");
            File.WriteAllText("./data/old.txt", "");
            Assert.Equal(Color.Green, window.click("button_snapshot", "textBox_exposure", "100"));
            Assert.False(File.Exists("./data/old.txt"));
            using (Bitmap source = new Bitmap("./data/src.png")) Assert.Equal(new Size(1200, 900), source.Size);
        }

        [Fact]
        public void download_copies_the_box_calibration()
        {
            Window window = Window.connected();
            Directory.CreateDirectory("./data");
            Assert.Equal(Color.Green, window.click("button_download_file"));
            // The downloaded src_calib.json must match the box's file text for text.
            Assert.Equal(File.ReadAllText(Box.calib), File.ReadAllText("./data/src_calib.json"));
        }

        [Fact]
        public void upload_file_sends_the_calibration_to_the_box()
        {
            Window window = Window.connected();
            Directory.CreateDirectory("./data");
            File.WriteAllText("./data/global_calib.json", "{ \"uploaded\": 1 }");
            Assert.Equal(Color.Green, window.click("button_upload_file"));
            Assert.Equal("{ \"uploaded\": 1 }", File.ReadAllText(Box.calib));
        }

        [Fact]
        public void reset_brings_the_factory_calibration_back()
        {
            Window window = Window.connected();
            // Breaks the box's working copy so that only a reset can make it match the factory
            // file again.
            File.WriteAllText(Box.calib, "changed");
            Assert.Equal(Color.Green, window.click("button_reset"));
            Assert.Equal(File.ReadAllText(Path.Combine(Box.storage, "config/factory/video/global_calib.json")), File.ReadAllText(Box.calib));
        }

        [Fact]
        public void stop_ends_the_box_job()
        {
            Window window = Window.connected();
            using (WebClient client = new WebClient()) client.UploadString("http://127.0.0.1:8080/cnc/data?action=start", "G1 X10 S100\n");
            window.press("button_stop");
            Assert.True(box.printed("job ended"));
        }

        [Fact]
        public void generate_stamps_the_calibration_and_shows_the_preview()
        {
            Window window = Window.connected();
            // With no ./data, and so no snapshot or downloaded calibration, generate must turn
            // red.
            if (Directory.Exists("./data")) Directory.Delete("./data", true);
            Assert.Equal(Color.Red, window.click("button_generate"));

            // Generate works only after a snapshot and a download have filled ./data.
            Assert.Equal(Color.Green, window.click("button_snapshot"));
            Assert.Equal(Color.Green, window.click("button_download_file"));
            Assert.Equal(Color.Green, window.click("button_generate"));
            JObject calib = JObject.Parse(File.ReadAllText("./data/global_calib.json"));
            Assert.Equal(window.form.Text, (string)calib["calib_software"]);
            Assert.Equal(Box.mac, (string)calib["mech_mac"]);
            Assert.Equal("V2.1", (string)calib["firm_version"]);
            // ParseExact throws on any other format, which makes this line the assertion.
            DateTime.ParseExact((string)calib["calib_time"], "yyyy-MM-dd HH:mm:ss", null);
            Assert.Equal(new Size(1200, 900), window.picture);
        }

        [Fact]
        public void upload_sends_the_calibration_and_its_zip_and_shows_the_corrected_picture()
        {
            Window window = Window.connected();
            foreach (string step in new[] { "button_snapshot", "button_download_file", "button_generate" })
                Assert.Equal(Color.Green, window.click(step));
            Assert.Equal(Color.LightGray, window.click("button_upload"));

            Assert.Equal(File.ReadAllText("./data/global_calib.json"), File.ReadAllText(Box.calib));
            // The zip holds exactly one entry, and it is named global_calib.json.
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(Box.storage, "config/data/video/global_calib_zip")))
                Assert.Equal("global_calib.json", zip.Entries.Single().FullName);
            Assert.Equal(new Size(1200, 600), window.picture);
            // After upload, these steps are back to LightGray.
            foreach (string step in new[] { "button_connect", "button_process", "button_snapshot", "button_generate" })
                Assert.Equal(Color.LightGray, window.get<Button>(step).BackColor);
        }
    }
}
