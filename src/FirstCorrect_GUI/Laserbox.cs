using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;

namespace FirstCorrect_GUI
{
    /// <summary>
    /// Client of the laser box's HTTP service on port 8080. Every call is one request to the
    /// address given by set_ip; a failed request throws, which turns the current step red.
    /// </summary>
    static class Laserbox
    {
        static string ip;

        public static void set_ip(string value)
        {
            ip = value.Trim();
        }

        private static string url(string path)
        {
            return "http://" + ip + ":8080/" + path;
        }

        private static WebClient client()
        {
            return new WebClient { Encoding = Encoding.UTF8 };
        }

        private static string get(string path)
        {
            using (WebClient wc = client())
            {
                return wc.DownloadString(url(path));
            }
        }

        /// <summary>
        /// The box camera's picture. The stream stays open for the bitmap's lifetime, as GDI+
        /// requires.
        /// </summary>
        public static Bitmap snapshot_origin()
        {
            using (WebClient wc = client())
            {
                return new Bitmap(new MemoryStream(wc.DownloadData(url("camera/snapshot"))));
            }
        }

        public static void set_exposure(string value)
        {
            get("camera/exposure?value=" + Uri.EscapeDataString(value));
        }

        public static void run_one_gcode(string line)
        {
            get("cnc/cmd?line=" + Uri.EscapeDataString(line));
        }

        /// <summary>
        /// Sends the job's G-code text and starts it.
        /// </summary>
        public static void start_process(string gcode)
        {
            using (WebClient wc = client())
            {
                wc.UploadString(url("cnc/data?action=start"), gcode);
            }
        }

        /// <summary>
        /// Files of the box's calibration folder, by their name there.
        /// </summary>
        public static void http_download_file(string remote_name, string local_path)
        {
            using (WebClient wc = client())
            {
                wc.DownloadFile(url("file?name=" + Uri.EscapeDataString(remote_name)), local_path);
            }
        }

        public static void http_upload_file(string local_path, string remote_name)
        {
            using (WebClient wc = client())
            {
                wc.UploadData(url("file?name=" + Uri.EscapeDataString(remote_name)), File.ReadAllBytes(local_path));
            }
        }

        /// <summary>
        /// Sends a full URL with its host replaced by the address given by set_ip, and returns the
        /// answer's text.
        /// </summary>
        public static string apply_cmd(string cmd_url)
        {
            UriBuilder builder = new UriBuilder(cmd_url) { Host = ip };
            using (WebClient wc = client())
            {
                return wc.DownloadString(builder.Uri);
            }
        }

        /// <summary>
        /// Colon-separated, ending in a newline, as the box gives it.
        /// </summary>
        public static string get_mac()
        {
            return get("system/mac");
        }

        public static string get_firm_version()
        {
            return get("system/version");
        }
    }
}
