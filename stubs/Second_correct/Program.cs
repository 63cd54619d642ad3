// Stand-in for Second_correct.exe, an outside calibration program that is not rebuilt here: it
// finds no marks and fits no grid. ./data/global_calib.json is ./data/src_calib.json with
// image_src_w and image_src_h set to the snapshot's size; ./data/preview.jpg is the snapshot
// ./data/src.png saved as JPEG. Returns -1 when an input is missing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Second_correct
{
    static class Program
    {
        static int Main()
        {
            if (!File.Exists("./data/src.png") || !File.Exists("./data/src_calib.json"))
            {
                Console.Error.WriteLine("Second_correct stand-in: ./data/src.png or ./data/src_calib.json is missing");
                return -1;
            }
            JObject calib = JObject.Parse(File.ReadAllText("./data/src_calib.json"));
            using (Bitmap snapshot = new Bitmap("./data/src.png"))
            {
                calib["image_src_w"] = snapshot.Width;
                calib["image_src_h"] = snapshot.Height;
                File.WriteAllText("./data/global_calib.json", calib.ToString());
                snapshot.Save("./data/preview.jpg", ImageFormat.Jpeg);
            }
            return 0;
        }
    }
}
