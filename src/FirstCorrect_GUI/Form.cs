/*
 * A Windows Forms tool drives a device through the Laserbox helper in a fixed calibration
 * sequence, with one button per step. Each step button goes through button_Click, which starts a
 * new thread running button_click_thread; that method finds the step by comparing the sender,
 * colours the button yellow while it runs, then green on success or red with localized messages on
 * failure. The steps share files under ./data/: snapshot deletes and recreates the folder and
 * saves src.png, generate stamps global_calib.json and shows preview.jpg, and upload zips and
 * sends that file, then shows global_correct.png. The language field picks message text, and the
 * language buttons reload every control's resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FirstCorrect_GUI
{
    public partial class Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Selects message text. It starts at English to match the English resources loaded in the
        /// constructor.
        /// </summary>
        lang language = lang.English;
        /// <summary>
        /// Only write_json uses it: write_global_calib_json receives the JObject by reference and
        /// adds its data after the fixed header fields.
        /// </summary>
        DataManager m_data_manager = new DataManager();

        /// <summary>
        /// Grid size used by the preview and EP loops. It starts at 62 by 32, and read_one_calib
        /// replaces it with the size stored in the file, so arrays passed to those loops must have
        /// this size.
        /// </summary>
        int map_w = 62;
        int map_h = 32;

        public Form()
        {
            InitializeComponent();
            // Lets button_click_thread, which runs on a worker thread, set button colours and text
            // and pictureBox images directly.
            CheckForIllegalCrossThreadCalls = false;
            // Gives Laserbox the address text from the designer at startup; connect sets it again
            // from whatever the box holds then.
            Laserbox.set_ip(textBox_IP.Text);
            // Applies English resources once at startup, so the UI matches the language field's
            // starting value.
            LoadLanguage(this, lang.English);
        }



        /// <summary>
        /// 加载语言
        /// </summary>
        private void LoadLanguage(Form aForm, lang language)
        {
            // A null form does nothing. Otherwise the UI culture is set on the calling thread
            // only, then the form's "$this" resources and every child control's resources are
            // applied again.
            if (aForm != null)
            {
                switch (language)
                {
                    case lang.Chinese:
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh");
                        break;
                    case lang.English:
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
                        break;
                }

                // The resource manager is built from the form's type, so keys are control Names
                // such as "button_connect", the same ones InitializeComponent uses.
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(aForm.GetType());
                resources.ApplyResources(aForm, "$this");
                LoadingControls(aForm, resources);

            }
        }

        /// <summary>
        /// 加载控件
        /// </summary>
        private void LoadingControls(Control aControl, ComponentResourceManager aResources)
        {
            // Menu items are not in Controls, so a MenuStrip's items are walked separately through
            // Loading.
            if (aControl is System.Windows.Forms.MenuStrip)
            {
                aResources.ApplyResources(aControl, aControl.Name);
                MenuStrip aMenu = (MenuStrip)aControl;
                if (aMenu.Items.Count > 0)
                {
                    foreach (ToolStripMenuItem aItem in aMenu.Items)
                    {
                        Loading(aItem, aResources);
                    }
                }
            }

            // Recurses through nested controls, so controls inside containers are also relabelled.
            foreach (Control aSubControl in aControl.Controls)
            {
                aResources.ApplyResources(aSubControl, aSubControl.Name);
                LoadingControls(aSubControl, aResources);

            }
        }

        /// <summary>
        /// 菜单加载
        /// </summary>
        private void Loading(ToolStripMenuItem aItem, ComponentResourceManager aResources)
        {
            if (aItem != null)
            {
                // Applies the item's own resources first, then recurses into its drop-down items
                // at any depth.
                aResources.ApplyResources(aItem, aItem.Name);
                if (aItem.DropDownItems.Count > 0)
                {
                    foreach (ToolStripMenuItem Item in aItem.DropDownItems)
                    {
                        Loading(Item, aResources);
                    }
                }
            }
        }





        private void add_log(string s) 
        {
            // Under Mono a worker thread that scrolls the list can hang the X11 driver, so the
            // list is updated on the UI thread once the window is shown. The worker waits for it,
            // as the scroll also hangs while the worker's own message box is open.
            if (listBox.InvokeRequired)
            {
                listBox.Invoke(new Action<string>(add_log), s);
                return;
            }
            // Each call adds two lines, the current label_time text and then the message. Once the
            // list holds more than 1024 lines it is cleared first; for example, at 1025 lines it
            // empties and ends with 2.
            if (listBox.Items.Count > 1024)
            {
                listBox.Items.Clear();
            }
            listBox.Items.Add(label_time.Text);
            listBox.Items.Add(s);
            // Selecting the last line scrolls it into view, and Update repaints it at once instead
            // of waiting for the message loop.
            listBox.SelectedIndex = listBox.Items.Count - 1;
            listBox.Update();
        }

        /// <summary>
        /// On a worker thread, the message box blocks that step until it is closed.
        /// </summary>
        private void alert(string s) 
        {
            add_log(s);
            MessageBox.Show(s);
        }

        private void check_value(string s, int MN, int MX)
        {
            try
            {
                double val = Convert.ToDouble(s);
                if (val > MX || val < MN)
                {
                    if (language == lang.Chinese)
                    {
                        throw new Exception("输入数值过大或过小！");
                    }
                    else if (language == lang.English)
                    {
                        throw new Exception("The value entered is too large or small!");
                    }
                        
                }
            }
            // Only the conversion's failures (FormatException, OverflowException) are
            // SystemExceptions; the range messages above pass through.
            catch (SystemException) 
            {
                if (language == lang.Chinese)
                {
                    throw new Exception("输入数值不正确！");
                }
                else if (language == lang.English)
                {
                    throw new Exception("The value entered is incorrect!");
                }
            }
        }


        /// <summary>
        /// Builds, but does not start, a process that runs the program directly with no shell, no
        /// arguments, no redirected streams and no window. Callers Start it, wait for it and then
        /// read ExitCode.
        /// </summary>
        Process CreateProcessTasks(string exe_path)
        {
            Process process = new Process();
            process.StartInfo.FileName = exe_path;
            process.StartInfo.Arguments = "";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;
            process.StartInfo.CreateNoWindow = true;
            return process;
        }



        /// <summary>
        /// Reads two Int32 values, width then height, followed by width×height float pairs for map
        /// and then the same for fit, with i as the outer index. A 62 by 32 file is 8 + 2×1984×8 =
        /// 31752 bytes. Any exception shows a message box and returns false.
        /// </summary>
        bool read_one_calib(string filename, ref PointF[,] map, ref PointF[,] fit)
        {
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                using (BinaryReader br = new BinaryReader(fs))
                {
                    // The size fields are overwritten before the points are read, so a failed read
                    // still leaves the new size in place.
                    map_w = br.ReadInt32();
                    map_h = br.ReadInt32();

                    map = new PointF[map_w, map_h];
                    for (int i = 0; i < map_w; ++i)
                    {
                        for (int j = 0; j < map_h; ++j)
                        {
                            map[i, j].X = br.ReadSingle();
                            map[i, j].Y = br.ReadSingle();
                        }
                    }
                    fit = new PointF[map_w, map_h];
                    for (int i = 0; i < map_w; ++i)
                    {
                        for (int j = 0; j < map_h; ++j)
                        {
                            fit[i, j].X = br.ReadSingle();
                            fit[i, j].Y = br.ReadSingle();
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
          
        }

        /// <summary>
        /// Euclidean distance; for example, (0,0) and (3,4) gives 5.
        /// </summary>
        private float dist(ref PointF pt1, ref PointF pt2)
        {
            float xdif = pt1.X - pt2.X;
            float ydif = pt1.Y - pt2.Y;
            return (float)Math.Sqrt(xdif * xdif + ydif * ydif);
        }

        /// <summary>
        /// Draws on a copy of bk: blue cell edges for map, red for fit, then a coloured circle at
        /// interior map points, and returns the new bitmap. The three counts are reset and then
        /// count only yellow, orange and red circles.
        /// </summary>
        private Bitmap generate_preview(Bitmap bk, PointF[,] map, PointF[,] fit, ref int yellow_num, ref int orange_num, ref int red_num)
        {  
            float[,] error_perc = generate_EP(map, fit);   
            Bitmap bitmap = new Bitmap(bk);
            Graphics g = Graphics.FromImage(bitmap);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Pen p = new Pen(Color.Blue, 2.0f);
            //画出中间的连接线
            for (int i = 0; i < map_w - 1; ++i)
            {
                for (int j = 0; j < map_h - 1; ++j)
                {
                    PointF p1 = map[i+0, j+0];
                    PointF p2 = map[i+1, j+0];
                    PointF p3 = map[i+0, j+1];
                    PointF p4 = map[i+1, j+1];
                    g.DrawLine(p, p1, p2);
                    g.DrawLine(p, p1, p3);
                    g.DrawLine(p, p2, p4);
                    g.DrawLine(p, p3, p4);
                }
            }

            p.Color = Color.Red;
            for (int i = 0; i < map_w - 1; ++i)
            {
                for (int j = 0; j < map_h - 1; ++j)
                {
                    PointF p1 = fit[i + 0, j + 0];
                    PointF p2 = fit[i + 1, j + 0];
                    PointF p3 = fit[i + 0, j + 1];
                    PointF p4 = fit[i + 1, j + 1];
                    g.DrawLine(p, p1, p2);
                    g.DrawLine(p, p1, p3);
                    g.DrawLine(p, p2, p4);
                    g.DrawLine(p, p3, p4);
                }
            }

            yellow_num = 0;
            orange_num = 0;
            red_num = 0;
            p.Width = 4.0f;
            // Skips five columns at the left, six at the right and one row at the top and bottom.
            // For 62 by 32 that is i from 5 to 55 and j from 1 to 30, so 1530 circles.
            for (int i = 5; i < map_w - 6; ++i)
            {
                for (int j = 1; j < map_h-1; ++j)
                {
                    // A zero average spacing in generate_EP gives infinity or NaN, and both fail
                    // every test here and end up red.
                    if (error_perc[i, j] < 1)//<10%green
                        p.Color = Color.Green;
                    else if (error_perc[i, j] < 2)//10%-20%yellow
                    {
                        p.Color = Color.Yellow;
                        yellow_num++;
                    }
                    else if (error_perc[i, j] < 4)//20%-40%obange
                    {
                        p.Color = Color.Orange;
                        orange_num++;
                    }
                    else//>40% red
                    {
                        p.Color = Color.Red;
                        red_num++;
                    }
                    ref PointF pt = ref map[i, j];
                    g.DrawEllipse(p, pt.X - 20, pt.Y - 20, 40, 40);
                }
            }
            // For 62 by 32 this is map[30,15]. The 80 by 60 rectangle is centred on it.
            PointF center_pt = map[map_w / 2 - 1, map_h / 2 - 1];
            p.Color = Color.Black;
            p.Width = 10.0f;
            g.DrawRectangle(p, center_pt.X - 40, center_pt.Y - 30, 80, 60);

            p.Dispose();
            g.Dispose();
            return bitmap;
        }

        //计算每个点的EP
        float[,] generate_EP(PointF[,] map, PointF[,] fit)
        {
            // Border cells stay 0. Each interior cell holds 10 × the map-to-fit offset divided by
            // the mean distance from the fit point to its four fit neighbours. For example,
            // neighbours 20 apart and an offset of 3 give 1.5, which is yellow.
            float[,] re = new float[map_w, map_h];
    
            for (int x = 1; x < map_w - 1; x++)
            {
                for (int y = 1; y < map_h - 1; y++)
                {
                    float dist_left = dist(ref fit[x, y], ref fit[x - 1, y]);
                    float dist_right = dist(ref fit[x, y], ref fit[x + 1, y]);
                    float dist_up = dist(ref fit[x, y], ref fit[x, y + 1]);
                    float dist_down = dist(ref fit[x, y], ref fit[x, y - 1]);

                    float dist_avg = (dist_left + dist_right + dist_up + dist_down) / 4;
                    re[x, y] = 10 * dist(ref map[x, y], ref fit[x, y]) / dist_avg;//在网状结构里面

                }
            }
            return re;
        }

        private Bitmap preview_one_calib(string src_png, string one_calib_file, ref int yellow_num, ref int orange_num, ref int red_num)
        {
            // The background always comes from ./data/preview.jpg. If reading succeeds, the drawn
            // copy is returned and bk is disposed; otherwise bk is disposed and null is returned.
            Bitmap bk = new Bitmap("./data/preview.jpg");

            PointF[,] map = null;
            PointF[,] fit = null;
            if (read_one_calib(one_calib_file, ref map, ref fit))
                using (bk) return generate_preview(bk, map, fit, ref yellow_num, ref orange_num, ref red_num);
            bk.Dispose();

            return null;
        }

        /// <summary>
        /// 添加戳记。
        /// </summary>
        private void add_stamp(string filename)
        {
            try
            {                
                dynamic jo;
                // The reader closes before the same file is rewritten below. The four fields are
                // added, or overwritten if already present.
                using (StreamReader sr = new StreamReader(filename)) jo = JsonConvert.DeserializeObject<dynamic>(sr.ReadToEnd());
                jo["calib_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                jo["calib_software"] = this.Text;
                jo["mech_mac"] = Laserbox.get_mac().TrimEnd('\n');
                jo["firm_version"] = Laserbox.get_firm_version().Replace(" ","").Replace("\n","");

                string json = JsonConvert.SerializeObject(jo, Formatting.Indented);
                File.WriteAllText(filename, json);
            }
            catch (Exception ex)
            {
                // Rethrows after the message box, so the calling step fails and its button turns
                // red.
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// 格式仿照矫正二的，需要以 - 为分隔符，但返回的MAC地址是以：分隔的，为了保持一致方便工作，将其换成-
        /// </summary>
        private string get_mac()
        {
            return Laserbox.get_mac().Replace(":","-").Replace("\n","");
        }

        private void write_json(string filename)
        {
            try
            {
                // Builds a new object from fixed header fields plus the current time, window
                // title, MAC and firmware version, then lets DataManager add its data. Errors are
                // shown and rethrown, as in add_stamp.
                JObject jo = new JObject();
                jo.Add(new JProperty("version", 1));
                jo.Add(new JProperty("calib_mech", "P2"));
                jo.Add(new JProperty("calib_type", "SecondCorrect"));
                jo.Add(new JProperty("calib_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                jo.Add(new JProperty("calib_software", this.Text));
                jo.Add(new JProperty("mech_mac", Laserbox.get_mac().TrimEnd('\n')));
                jo.Add(new JProperty("firm_version", Laserbox.get_firm_version().Replace(" ", "").Replace("\n", "")));
                m_data_manager.write_global_calib_json(ref jo);

                string json = jo.ToString();
                File.WriteAllText(filename, json);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                throw;
            }
        }


        private void connect()
        {
            add_log("Connect ...");
            Laserbox.set_ip(textBox_IP.Text);
            // The first snapshot checks the link; any exception from Laserbox aborts the step
            // before "Connect OK!" is logged.
            pictureBox.BackgroundImage = Laserbox.snapshot_origin();            //获取数据接口

            add_log("Connect OK!");
        }

        private void process()
        {
            add_log("Processing ...");

            Laserbox.run_one_gcode("$H");
        

            string feed_val = textBox_F.Text;
            string z_val = textBox_Z.Text;
            string power_val = "1000";

            // Checks Z from 0 to 25 and F from 1 to 20000 before the G-code is built. Power is
            // fixed at "1000", and the work area is the rectangle at 50,10 with size 500 by 280.
            check_value(textBox_Z.Text, 0, 25);     
            check_value(textBox_F.Text, 1, 20000);

            Laserbox.start_process(AutoCorrect.GenGcode.generate(z_val, feed_val, power_val, new Rectangle(50,10,500,280)));      //设置加工数据
           
            // Blocks only this step's worker thread; the stop button still works because it runs
            // on the UI thread.
            System.Threading.Thread.Sleep(5000);                        //延时5秒

            add_log("Process Start!");
        }

        private void snapshot()
        {
            add_log("Snapshot ...");
            // Exposure must be 1 to 1000. The one-second pause comes after the new exposure is set
            // and before the image is taken.
            check_value(textBox_exposure.Text, 1, 1000);
            Laserbox.set_exposure(textBox_exposure.Text);
            System.Threading.Thread.Sleep(1000);
            Bitmap bmp = Laserbox.snapshot_origin();
            pictureBox.BackgroundImage = new Bitmap(bmp);

            // Wipes everything left in ./data/ by earlier steps, so download_file, generate and
            // upload must come after a snapshot.
            if (Directory.Exists("./data/"))
            {
                Directory.Delete("./data/", true);
            }
            Directory.CreateDirectory("./data/");
            bmp.Save("./data/src.png");

            add_log("Snapshot OK!");
        }

        private void download_file()
        {
            add_log("Download ...");
            // Saves the device's global_calib.json as ./data/src_calib.json.
            Laserbox.http_download_file("global_calib.json", "./data/src_calib.json");
            add_log("Download ok");
        }

        private void generate()
        {
            add_log("Generate ...");

            Process process = CreateProcessTasks("./Second_correct.exe");
            process.Start();
            process.WaitForExit();
            // Only a negative exit code counts as failure; any other code continues.
            if (process.ExitCode < 0)
            {
                if (language == lang.Chinese)
                {
                    throw new Exception("生成矫正文件时出现错误，请把data文件夹发给开发人员进行调试！");
                }
                else if (language == lang.English)
                {
                    throw new Exception("An error occurs during calibration file generation. Please send the data folder to the developer for commissioning.");
                }
            }               
            // Needs ./data/global_calib.json to exist; if it is missing, add_stamp shows the error
            // and rethrows.
            add_stamp("./data/global_calib.json");

            Bitmap bmp_preview = new Bitmap("./data/preview.jpg");
            // Shows a copy, as bmp_preview is disposed below.
            pictureBox.BackgroundImage = new Bitmap(bmp_preview);

            add_log("Generate OK!");
            bmp_preview.Dispose();
        }

        private void upload()
        {
            add_log("Upload ...");

            add_log("写数据...");
            // The zip folder is rebuilt so that the archive holds only global_calib.json.
            string path = "./data/zip/";
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            Directory.CreateDirectory(path);
            File.Copy("./data/global_calib.json", path + "global_calib.json");
      
            add_log("压缩文件...");
            string zip_file = "./data/global_calib.zip";
            // ZipFile.CreateFromDirectory throws if the target file already exists, so any old
            // archive is deleted first.
            if (File.Exists(zip_file))
            {
                File.Delete(zip_file);
            }
            System.IO.Compression.ZipFile.CreateFromDirectory(path, zip_file);


            add_log("上传文件...");
            // The plain JSON file and the archive are both sent, under the remote names
            // "global_calib.json" and "global_calib_zip".
            Laserbox.http_upload_file("./data/global_calib.json", "global_calib.json");
            Laserbox.http_upload_file(zip_file, "global_calib_zip");

            add_log("矫正图片...");
            // Overwrites any earlier global_src.png with the latest snapshot.
            File.Copy("./data/src.png", "./data/global_src.png",true);
            Process process = CreateProcessTasks("./correct_image_GLOBAL.exe");
            process.Start();
            process.WaitForExit();
            if (process.ExitCode < 0)
            {
                throw new Exception("生成矫正图片时出现错误！");
            }

            // This bitmap stays as the background and is not copied, so the file stays open until
            // the image is disposed.
            Bitmap bmp_preview = new Bitmap("./data/global_correct.png");
            pictureBox.BackgroundImage = bmp_preview;
            if (language == lang.Chinese)
            {
                MessageBox.Show("上传校准数据完成！\n请关闭本软件！\n");
            }
            else if (language == lang.English)
            {
                MessageBox.Show("Calibration completed! \nPlease exit the calibration tool.\n");
            }
            add_log("Upload OK!");

            button_connect.BackColor = System.Drawing.Color.LightGray;
            button_process.BackColor = System.Drawing.Color.LightGray;
            button_snapshot.BackColor = System.Drawing.Color.LightGray;
            button_generate.BackColor = System.Drawing.Color.LightGray;
            button_upload.BackColor = System.Drawing.Color.LightGray;

        }

        private void reset_file()
        {
            add_log("Reset file ...");
            // Sends a debug command through apply_cmd that copies the device's factory calibration
            // file over its working copy, then logs and shows the text returned.
            string reset_data = Laserbox.apply_cmd("http://203.0.113.1:8080/debug?action=systemHelper&type=1&password=PASSWORD_PLACEHOLDER&cmd=cp%20/config/factory/video/global_calib.json%20/config/data/video");
            add_log("Reset file"+ reset_data);
            
              MessageBox.Show("Reset file" + reset_data);
            
        }

        private void upload_file()
        {
            add_log("Upload file ...");
            // Sends the current ./data/global_calib.json with no new stamp and no archive.
            Laserbox.http_upload_file("./data/global_calib.json", "global_calib.json");
            add_log("Upload file OK!");
        }


        #region 计时器设置

        /// <summary>
        /// Fires every second, as set in the designer; add_log uses this text as each entry's
        /// timestamp.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            label_time.Text = DateTime.Now.ToString("HH:mm:ss");
        }


        #endregion

        /// <summary>
        /// Runs on the thread started by button_Click. The original caption is saved first so it
        /// can be restored after success or failure.
        /// </summary>
        private void button_click_thread(object sender)
        {
           
            Button button = (Button)sender;
            string text = button.Text;
            button.BackColor = Color.Yellow;
            button.Text = button.Text + " ...";
            try
            {
                // The sender is compared by reference with each step button; a sender that matches
                // none of them still ends green.
                if (button == button_connect) connect();
                else if (button == button_process) process();
                else if (button == button_snapshot) snapshot();
                else if (button == button_download_file) download_file();
                else if (button == button_generate) generate();
                else if (button == button_upload) upload();
                else if (button == button_reset) reset_file();
                else if (button == button_upload_file) upload_file();

                // upload() greys the step buttons, its own too, to mark the run as finished.
                if (button.BackColor != Color.LightGray) button.BackColor = Color.Green;
                button.Text = text;
            }
            catch (Exception ex)
            {
                if (language == lang.Chinese)
                {
                    alert("程序运行异常:" + ex.Message);
                }
                else if (language == lang.English) 
                {
                    alert("Error:" + ex.Message);
                }

                // The full exception text, with stack trace, goes only to the log; the message
                // boxes show just the message.
                add_log(ex.ToString());
                if (language == lang.Chinese)
                {
                    MessageBox.Show("出现错误，请重新校准！");
                }
                else if (language == lang.English)
                {
                    MessageBox.Show("Errors occur. Please perform the calibration again.");
                }
                  
                button.BackColor = Color.Red;
                button.Text = text;               
                this.Update();
            }
          
        }

        #region 单击事件

        /// <summary>
        /// Wired directly rather than through button_Click, so the stop request is sent from the UI
        /// thread even while a step's worker is busy.
        /// </summary>
        private void button_stop_Click(object sender, EventArgs e)
        {
            Laserbox.apply_cmd("http://203.0.113.1:8080/cnc/data?action=stop");
        }

        private void button_chinese_Click(object sender, EventArgs e)
        {
            // The field is set before reloading, so check_value and later step messages use the
            // same language as the labels.
            language = lang.Chinese;
            LoadLanguage(this, lang.Chinese);
        }

        private void button_english_Click(object sender, EventArgs e)
        {
            language = lang.English;
            LoadLanguage(this, lang.English);
        }


        private void button_Click(object sender, EventArgs e)
        {
            
            // Starts a new thread for every click, so long waits such as process's five-second
            // sleep and the external programs don't freeze the window.
            System.Threading.Thread buttonThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(button_click_thread));
            buttonThread.Start(sender);
            
        }


        #endregion



    }
}
