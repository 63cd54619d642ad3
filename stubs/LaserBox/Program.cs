// Stand-in for the laser box, a device that is not rebuilt here. It answers the HTTP requests
// that FirstCorrect_GUI's Laserbox.cs sends, on 127.0.0.1:8080, and prints one line for each
// request it gets. Its storage is the folder "storage" beside this program.
// Usage: mono LaserBox.exe [mac] [firmware version]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace LaserBox
{
    static class Program
    {
        // The bed is 600 x 300 units; the camera sees it at 2 pixels a unit, 150 pixels from its
        // top edge, in a 1200 x 900 picture.
        const int bed_w = 600, bed_h = 300, scale = 2, top = 150;
        const int camera_w = bed_w * scale, camera_h = 900;

        static readonly string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "storage");
        static readonly string data_dir = Path.Combine(root, "config/data/video");

        static readonly List<PointF[]> burns = new List<PointF[]>();
        static float head_x, head_y, power;
        static double exposure = 100;
        static bool job_running;

        static void Main(string[] args)
        {
            string mac = args.Length > 0 ? args[0] : "02:00:00:00:00:01";
            string version = args.Length > 1 ? args[1] : "1.0.0";
            write_factory_calib();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:8080/");
            listener.Start();
            Console.WriteLine("laser box stand-in on http://127.0.0.1:8080/, storage " + root);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                byte[] body;
                string note;
                try
                {
                    body = answer(request, mac, version, out note);
                    context.Response.StatusCode = 200;
                }
                catch (Exception ex)
                {
                    note = ex.Message;
                    body = Encoding.UTF8.GetBytes(note);
                    context.Response.StatusCode = 500;
                }
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                Console.WriteLine("{0} {1} -> {2} {3}", request.HttpMethod, request.Url.PathAndQuery, context.Response.StatusCode, note);
            }
        }

        static byte[] answer(HttpListenerRequest request, string mac, string version, out string note)
        {
            string text;
            switch (request.Url.AbsolutePath)
            {
                case "/camera/snapshot":
                    using (Bitmap picture = camera())
                    using (MemoryStream png = new MemoryStream())
                    {
                        picture.Save(png, ImageFormat.Png);
                        note = "picture";
                        return png.ToArray();
                    }
                case "/camera/exposure":
                    exposure = double.Parse(request.QueryString["value"], CultureInfo.InvariantCulture);
                    text = "exposure " + exposure;
                    break;
                case "/cnc/cmd":
                    run_line(request.QueryString["line"]);
                    text = "ok";
                    break;
                case "/cnc/data":
                    text = request.QueryString["action"] == "stop" ? stop_job() : start_job(read_body(request));
                    break;
                case "/file":
                    string path = Path.Combine(data_dir, Path.GetFileName(request.QueryString["name"]));
                    if (request.HttpMethod == "POST")
                    {
                        File.WriteAllBytes(path, read_body(request));
                        text = "saved";
                        break;
                    }
                    note = "file";
                    return File.ReadAllBytes(path);
                case "/system/mac":
                    text = mac + "\n";
                    break;
                case "/system/version":
                    text = version;
                    break;
                case "/debug":
                    text = system_helper(request.QueryString["cmd"]);
                    break;
                default:
                    throw new Exception("no such request");
            }
            note = text.TrimEnd('\n');
            return Encoding.UTF8.GetBytes(text);
        }

        static byte[] read_body(HttpListenerRequest request)
        {
            using (MemoryStream body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                return body.ToArray();
            }
        }

        static string start_job(byte[] gcode)
        {
            string text = Encoding.UTF8.GetString(gcode);
            File.WriteAllText(Path.Combine(root, "job.gcode"), text);
            burns.Clear();
            string[] lines = text.Split('\n');
            foreach (string line in lines)
            {
                run_line(line);
            }
            job_running = true;
            return "job started, " + lines.Length + " lines, " + burns.Count + " burns";
        }

        static string stop_job()
        {
            string text = job_running ? "job ended" : "no job running";
            job_running = false;
            return text;
        }

        /// <summary>
        /// $H homes; G0 and G1 move the head, and a G1 move at a power S above 0 burns a line.
        /// S is modal and is also set by M3 and M4.
        /// </summary>
        static void run_line(string line)
        {
            string[] words = line.Trim().Split(' ');
            if (words[0] == "$H")
            {
                head_x = head_y = 0;
                return;
            }
            if (!new[] { "G0", "G1", "M3", "M4" }.Contains(words[0]))
            {
                return;
            }
            float x = head_x, y = head_y, value;
            foreach (string word in words.Skip(1))
            {
                if (word.Length < 2 || !float.TryParse(word.Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    continue;
                }
                if (word[0] == 'X') x = value;
                else if (word[0] == 'Y') y = value;
                else if (word[0] == 'S') power = value;
            }
            if (words[0] == "G1" && power > 0 && (x != head_x || y != head_y))
            {
                burns.Add(new[] { new PointF(head_x, head_y), new PointF(x, y) });
            }
            if (words[0][0] == 'G')
            {
                head_x = x;
                head_y = y;
            }
        }

        static PointF to_camera(float x, float y)
        {
            return new PointF(x * scale, top + y * scale);
        }

        static Color grey(int level)
        {
            int value = (int)Math.Min(255, level * exposure / 100);
            return Color.FromArgb(value, value, value);
        }

        /// <summary>
        /// The bed with what the last job burned on it; the exposure sets the brightness.
        /// </summary>
        static Bitmap camera()
        {
            Bitmap picture = new Bitmap(camera_w, camera_h);
            using (Graphics g = Graphics.FromImage(picture))
            using (Brush bed = new SolidBrush(grey(210)))
            using (Pen pen = new Pen(grey(30), scale))
            {
                g.Clear(grey(60));
                g.FillRectangle(bed, 0, top, bed_w * scale, bed_h * scale);
                foreach (PointF[] burn in burns)
                {
                    g.DrawLine(pen, to_camera(burn[0].X, burn[0].Y), to_camera(burn[1].X, burn[1].Y));
                }
            }
            return picture;
        }

        /// <summary>
        /// At first start: the factory calibration of this camera, for the marks that Process
        /// engraves (x 50 to 550, y 10 to 290, 10 apart), in the layout of
        /// DataManager.write_global_calib_json, copied to the data folder.
        /// </summary>
        static void write_factory_calib()
        {
            string factory = Path.Combine(root, "config/factory/video/global_calib.json");
            if (File.Exists(factory))
            {
                return;
            }
            StringBuilder data = new StringBuilder();
            for (int y = 10; y <= 290; y += 10)
            {
                for (int x = 50; x <= 550; x += 10)
                {
                    PointF p = to_camera(x, y);
                    data.AppendFormat(CultureInfo.InvariantCulture, "[{0:0.00},{1:0.00}]", p.X, p.Y);
                }
            }
            JObject json = new JObject
            {
                { "image_src_w", camera_w }, { "image_src_h", camera_h },
                { "image_dst_w", bed_w * scale }, { "image_dst_h", bed_h * scale },
                { "grid_num_w", 51 }, { "grid_num_h", 29 },
                { "thick_num", 1 }, { "thick0", 3 }, { "data0", data.ToString() }
            };
            Directory.CreateDirectory(Path.GetDirectoryName(factory));
            File.WriteAllText(factory, json.ToString());
            Directory.CreateDirectory(data_dir);
            File.Copy(factory, Path.Combine(data_dir, "global_calib.json"), true);
        }

        /// <summary>
        /// Runs "cp SRC DST" inside the storage folder, where /config/... lives.
        /// </summary>
        static string system_helper(string cmd)
        {
            string[] words = cmd.Split(' ');
            if (words.Length != 3 || words[0] != "cp" || !words.Skip(1).All(w => w.StartsWith("/config/")))
            {
                throw new Exception("unknown command: " + cmd);
            }
            string source = Path.Combine(root, words[1].Substring(1));
            string target = Path.Combine(root, words[2].Substring(1));
            if (Directory.Exists(target))
            {
                target = Path.Combine(target, Path.GetFileName(source));
            }
            File.Copy(source, target, true);
            return "ok";
        }
    }
}
