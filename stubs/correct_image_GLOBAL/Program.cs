// Stand-in for correct_image_GLOBAL.exe, an outside calibration program that is not rebuilt
// here: it corrects no distortion. ./data/global_correct.png is ./data/global_src.png scaled to
// the image_dst_w by image_dst_h of ./data/global_calib.json. Returns -1 when an input is missing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Newtonsoft.Json.Linq;

namespace correct_image_GLOBAL
{
    static class Program
    {
        static int Main()
        {
            if (!File.Exists("./data/global_src.png") || !File.Exists("./data/global_calib.json"))
            {
                Console.Error.WriteLine("correct_image_GLOBAL stand-in: ./data/global_src.png or ./data/global_calib.json is missing");
                return -1;
            }
            JObject calib = JObject.Parse(File.ReadAllText("./data/global_calib.json"));
            using (Bitmap source = new Bitmap("./data/global_src.png"))
            using (Bitmap corrected = new Bitmap(source, (int)calib["image_dst_w"], (int)calib["image_dst_h"]))
            {
                corrected.Save("./data/global_correct.png", ImageFormat.Png);
            }
            return 0;
        }
    }
}
