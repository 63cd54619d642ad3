/*
 * Holds calibration sets, each keyed by material thickness, and saves, loads and exports them.
 * Every set pairs two grids of image points, map and fit, with a source image. read_one_calib
 * loads the grids from a single file and also sets the map_w/map_h fields. The preview, error and
 * points-export code then loop over those field sizes, so the order of calls decides which grid
 * size they use. Sets are stored in list order, which callers reorder by index. Results go to a
 * binary multi-set file, a JSON object of fit strings or a JSON points file. File errors are shown
 * in a message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Drawing.Drawing2D;

namespace FirstCorrect_GUI
{
    struct OneCalib
    {
        public float thick;
        public PointF[,] map;
        public PointF[,] fit;
        public Bitmap bm;

        /// <summary>
        /// Walks the grid row by row (y outer, x inner) and appends each point as "[x,y]" with two
        /// decimals and no separator between entries. The interpolation uses the current culture,
        /// so the decimal mark follows it.
        /// </summary>
        public string get_fit_str()
        {
            var ret = "";
            var w = fit.GetLength(0);
            var h = fit.GetLength(1);
            for (int y = 0; y < h; ++y)
            {
                for (int x = 0; x < w; ++x)
                {
                    ret += $"[{fit[x, y].X:0.00},{fit[x, y].Y:0.00}]";
                }
            }
            return ret;
        }
    }
    /// <summary>
    /// Locks a bitmap as 32bpp ARGB and copies its pixels into data. Changes to data reach the
    /// bitmap only when Dispose copies them back and unlocks, so every instance must be disposed.
    /// At 4 bytes per pixel the row stride is exactly w·4, which lets one flat copy of w·h·4 bytes
    /// cover the whole image.
    /// </summary>
    class UNIBitmap: IDisposable
    {
        Bitmap bm;
        System.Drawing.Imaging.BitmapData bd;
        IntPtr ptr;

        public int w, h;
        public byte[] data;

        public UNIBitmap(Bitmap bitmap)
        {
            bm = bitmap;
            w = bm.Width;
            h = bm.Height;
            data = new byte[w * h * 4];
            bd = bm.LockBits(new Rectangle(0, 0, w, h), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            ptr = bd.Scan0;
            System.Runtime.InteropServices.Marshal.Copy(ptr, data, 0, w * h * 4);
            System.Runtime.InteropServices.Marshal.Copy(data, 0, ptr, w * h * 4);
        }

        public void Dispose()
        {
            // write
            System.Runtime.InteropServices.Marshal.Copy(data, 0, ptr, w * h * 4);
            bm.UnlockBits(bd);
        }

        /// <summary>
        /// Bytes are stored B, G, R, A within each pixel. With w = 100, pixel (2, 1) starts at
        /// (1·100 + 2)·4 = 408, so 408 holds blue and 411 holds alpha.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            var idx = (y * w + x) * 4;
            data[idx + 3] = color.A;
            data[idx + 2] = color.R;
            data[idx + 1] = color.G;
            data[idx] = color.B;
        }

        /// <summary>
        /// The pointer is the locked Scan0 and is valid only until Dispose unlocks the bitmap.
        /// </summary>
        public IntPtr get_ptr()
        {
            return ptr;
        }
    }

    class DataManager
    {
        /// <summary>
        /// Defaults to 51×31, but read_one_calib overwrites both values with the size read from
        /// each file it opens.
        /// </summary>
        int map_w = 51;
        int map_h = 31;
        List<OneCalib> m_data;

        public DataManager()
        {
            m_data = new List<OneCalib>();
        }

        // add one calib data
        public void add_data(float thick, string one_calib_file, string src_png)
        {
            var oc = new OneCalib();
            oc.thick = thick;
            // A file that fails to load adds no entry; read_one_calib has shown the error.
            if (!read_one_calib(one_calib_file, ref oc.map, ref oc.fit)) return;
            // Copying into a new Bitmap and disposing the one loaded from disk releases the PNG
            // file, so it stays free after loading.
            var bm = new Bitmap(src_png);
            oc.bm = new Bitmap(bm);
            bm.Dispose();

            // Thickness is matched with exact float equality. The new set replaces an older set of
            // the same thickness and is appended at the end of the list.
            for (int i = 0; i < m_data.Count; ++i)
            {
                if (thick == m_data[i].thick)
                {
                    m_data.RemoveAt(i);
                }
            }
            m_data.Add(oc);
        }

        // remove one calib data
        public void remove_data(int index)
        {
            // A negative index is ignored, while an index at or past the count throws from
            // RemoveAt.
            if (index >= 0)
            {
                m_data.RemoveAt(index);
            }
        }

        // move up one calib data
        public bool move_up(int index)
        {
            // Index 0 has nothing above it, so false is returned and the list is left unchanged.
            if (index - 1 >= 0)
            {
                var t = m_data[index - 1];
                m_data[index - 1] = m_data[index];
                m_data[index] = t;
                return true;
            }
            return false;
        }

        // move down one calib data
        public bool move_down(int index)
        {
            if (index >= 0 && index + 1 < m_data.Count)
            {
                var t = m_data[index + 1];
                m_data[index + 1] = m_data[index];
                m_data[index] = t;
                return true;
            }
            return false;
        }

        public Bitmap get_src_image(int index)
        {
            // Returns a copy, so the caller can dispose it without affecting the stored image.
            return new Bitmap(m_data[index].bm);
        }

        public Bitmap get_preview(int index)
        {
            return generate_preview(m_data[index].bm, m_data[index].map, m_data[index].fit);
        }

        /// <summary>
        /// The layout is: int count, int 51, int 31, then for each set a float thickness, map and
        /// fit as float pairs with x outer and y inner, int width, int height, and w·h·4 pixel
        /// bytes in BGRA order. open_multi_calib reads the same layout.
        /// </summary>
        public void save_multi_calib(string filename)
        {
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    using (BinaryWriter bw = new BinaryWriter(fs))
                    {
                        var N = m_data.Count;
                        var map_w = 51;
                        var map_h = 31;
                        bw.Write(N);
                        bw.Write(map_w);
                        bw.Write(map_h);
                        for (int i = 0; i < N; ++i)
                        {
                            // write thickness
                            bw.Write(m_data[i].thick);

                            // write map
                            var map = m_data[i].map;
                            for (int x = 0; x < map_w; ++x)
                            {
                                for (int y = 0; y < map_h; ++y)
                                {
                                    bw.Write(map[x, y].X);
                                    bw.Write(map[x, y].Y);
                                }
                            }

                            // write fit
                            var fit = m_data[i].fit;
                            for (int x = 0; x < map_w; ++x)
                            {
                                for (int y = 0; y < map_h; ++y)
                                {
                                    bw.Write(fit[x, y].X);
                                    bw.Write(fit[x, y].Y);
                                }
                            }

                            // UNIBitmap only locks the image for reading here, and its Dispose
                            // writes back the same bytes it read.
                            using (var ubm = new UNIBitmap(m_data[i].bm))
                            {
                                bw.Write(ubm.w);
                                bw.Write(ubm.h);
                                bw.Write(ubm.data);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void open_multi_calib(string filename)
        {
            try
            {
                // The list is cleared before reading, so a failure partway leaves only the sets
                // read before the error.
                m_data.Clear();
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        var num = br.ReadInt32();
                        var map_w = br.ReadInt32();
                        var map_h = br.ReadInt32();
                        for (int i = 0; i < num; ++i)
                        {
                            var oc = new OneCalib();
                            oc.thick = br.ReadSingle();

                            oc.map = new PointF[map_w, map_h];
                            for (int x = 0; x < map_w; ++x)
                            {
                                for (int y = 0; y < map_h; ++y)
                                {
                                    oc.map[x, y].X = br.ReadSingle();
                                    oc.map[x, y].Y = br.ReadSingle();
                                }
                            }

                            oc.fit = new PointF[map_w, map_h];
                            for (int x = 0; x < map_w; ++x)
                            {
                                for (int y = 0; y < map_h; ++y)
                                {
                                    oc.fit[x, y].X = br.ReadSingle();
                                    oc.fit[x, y].Y = br.ReadSingle();
                                }
                            }

                            var w = br.ReadInt32();
                            var h = br.ReadInt32();
                            // A new Bitmap(w, h) is 32bpp ARGB, matching the byte layout that
                            // UNIBitmap reads into.
                            oc.bm = new Bitmap(w, h);
                            var ubm = new UNIBitmap(oc.bm);
                            // A short read means the file ended inside the pixel data, so the load
                            // stops with EndOfStreamException.
                            if (br.Read(ubm.data, 0, ubm.data.Length) < ubm.data.Length) throw new EndOfStreamException();
                            // Disposing is what copies the bytes just read into oc.bm. Skipping it
                            // would leave the image blank and locked.
                            ubm.Dispose();

                            m_data.Add(oc);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public string[] get_items()
        {
            Queue<string> items = new Queue<string>();
            for (int i = 0; i < m_data.Count; ++i)
            {
                // One label per set in list order, e.g. a thickness of 2.5 gives "2.5mm".
                items.Enqueue($"{m_data[i].thick:0.0}mm");
            }
            return items.ToArray();
        }

        /// <summary>
        /// Loads a single calibration file for display without adding it to the list. max_EP is
        /// written only on success; on failure it is left unchanged and null is returned.
        /// </summary>
        public Bitmap preview_one_calib(Bitmap bk, string one_calib_file, ref float max_EP)
        {
            PointF[,] map = null;
            PointF[,] fit = null;
            if (read_one_calib(one_calib_file, ref map, ref fit))
            {
                max_EP = get_max_EP(map, fit);    // 최대오차
                return generate_preview(bk, map, fit);
            }

            return null;
        }

        public bool has_3mm()
        {
            for (int i = 0; i < m_data.Count; ++i)
            {
                // A thickness within 0.1 of 3 counts as the 3 mm set, so 2.95 matches and 3.2 does
                // not.
                if (Math.Abs(m_data[i].thick - 3) < 0.1)
                {
                    return true;
                }
            }
            return false;
        }

        public PointF[,] get_3mm_fit()
        {
            for (int i = 0; i < m_data.Count; ++i)
            {
                // The first set in list order that falls within the 0.1 window is returned. null
                // means no 3 mm set exists.
                if (Math.Abs(m_data[i].thick - 3) < 0.1)
                {
                    return m_data[i].fit;
                }
            }
            return null;
        }

        /// <summary>
        /// The thickN and dataN keys share the same index, so thick0 labels data0 and so on, in
        /// list order. JObject.Add throws on a duplicate property name, so json must not already
        /// hold any of these keys.
        /// </summary>
        public bool write_global_calib_json(ref JObject json)
        {
            // Fixed image and grid sizes; thick_num counts the sets listed below.
            json.Add(new JProperty("image_src_w", 4656));
            json.Add(new JProperty("image_src_h", 3496));
            json.Add(new JProperty("image_dst_w", 2440));
            json.Add(new JProperty("image_dst_h", 1220));
            json.Add(new JProperty("grid_num_w", 62));
            json.Add(new JProperty("grid_num_h", 32));
            json.Add(new JProperty("thick_num", m_data.Count));

            for (int i = 0; i < m_data.Count; ++i)
            {
                var name = string.Format("thick{0}", i);
                var val = m_data[i].thick;
                json.Add(new JProperty(name, val));
            }

            for (int i = 0; i < m_data.Count; ++i)
            {
                var name = string.Format("data{0}", i);
                var val = m_data[i].get_fit_str();
                json.Add(new JProperty(name, val));
            }
            return true;
        }

        public bool save_points_json(string filename)
        {
            JObject json = new JObject();

            json.Add(new JProperty("type", "first"));
            json.Add(new JProperty("focus", 3));   // mm
            json.Add(new JProperty("focusOffset", 0));
            json.Add(new JProperty("offsetX", 0));
            json.Add(new JProperty("offsetY", 0));


            // The result is null when no 3 mm set exists, and indexing fit would then throw;
            // callers need has_3mm to be true first.
            var fit = get_3mm_fit();
            JArray arrs = new JArray();
            // Produces map_h rows of map_w {x, y} objects, with rows outer. The sizes come from
            // the fields, not from the fit array itself.
            for (int y = 0; y < map_h; ++y)
            {
                JArray pts = new JArray();
                for (int x = 0; x < map_w; ++x)
                {
                    JObject pt = new JObject();
                    pt.Add(new JProperty("x", fit[x, y].X));
                    pt.Add(new JProperty("y", fit[x, y].Y));
                    pts.Add(pt);
                }
                arrs.Add(pts);
            }
            json.Add(new JProperty("points", arrs));

            File.WriteAllText(filename, json.ToString());

            return true;
        }

        private bool read_one_calib(string filename, ref PointF[,] map, ref PointF[,] fit)
        {
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        // The fields are set before the grids are read, so they change even if
                        // reading fails later.
                        map_w = br.ReadInt32();
                        map_h = br.ReadInt32();

                        map = new PointF[map_w, map_h];
                        for (int x = 0; x < map_w; ++x)
                        {
                            for (int y = 0; y < map_h; ++y)
                            {
                                map[x, y].X = br.ReadSingle();
                                map[x, y].Y = br.ReadSingle();
                            }
                        }

                        fit = new PointF[map_w, map_h];
                        for (int x = 0; x < map_w; ++x)
                        {
                            for (int y = 0; y < map_h; ++y)
                            {
                                fit[x, y].X = br.ReadSingle();
                                fit[x, y].Y = br.ReadSingle();
                            }
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        private float dist(ref PointF pt1, ref PointF pt2)
        {
            var dx = pt1.X - pt2.X;
            var dy = pt1.Y - pt2.Y;
            return (float)(Math.Sqrt(dx * dx + dy * dy));
        }

        /// <summary>
        /// Draws onto a copy of bk, which the caller then owns. Layers go in order: blue cell edges
        /// of map, red cell edges of fit, and circles of radius 20 at interior map points coloured
        /// by error (below 1 green, below 2 yellow, otherwise red). Last comes a thick black 80×60
        /// box around the centre point, which is map[25, 15] on a 51×31 grid.
        /// </summary>
        private Bitmap generate_preview(Bitmap bk, PointF[,] map, PointF[,] fit)
        {
            var EP = generate_EP(map, fit);

            Bitmap bm = new Bitmap(bk);
            Graphics gp = Graphics.FromImage(bm);
            gp.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen = new Pen(Color.Blue, 2);

            for (int x = 0; x < map_w - 1; ++x)
            {
                for (int y = 0; y < map_h - 1; ++y)
                {
                    var pt = map[x, y];
                    var pt2 = map[x + 1, y];
                    var pt3 = map[x, y + 1];
                    var pt4 = map[x + 1, y + 1];
                    gp.DrawLine(pen, pt, pt2);
                    gp.DrawLine(pen, pt, pt3);
                    gp.DrawLine(pen, pt2, pt4);
                    gp.DrawLine(pen, pt3, pt4);
                }
            }

            pen.Color = Color.Red;
            for (int x = 0; x < map_w - 1; ++x)
            {
                for (int y = 0; y < map_h - 1; ++y)
                {
                    var pt = fit[x, y];
                    var pt2 = fit[x + 1, y];
                    var pt3 = fit[x, y + 1];
                    var pt4 = fit[x + 1, y + 1];
                    gp.DrawLine(pen, pt, pt2);
                    gp.DrawLine(pen, pt, pt3);
                    gp.DrawLine(pen, pt2, pt4);
                    gp.DrawLine(pen, pt3, pt4);
                }
            }

            pen.Width = 4;
            for (int x = 1; x < map_w - 1; ++x)
            {
                for (int y = 1; y < map_h - 1; ++y)
                {
                    if (EP[x, y] < 1.0f)
                    {
                        pen.Color = Color.Green;
                    }
                    else if (EP[x, y] < 2.0f)
                    {
                        pen.Color = Color.Yellow;
                    }
                    else
                    {
                        pen.Color = Color.Red;
                    }

                    var pt = map[x, y];
                    gp.DrawEllipse(pen, pt.X - 20, pt.Y - 20, 40, 40);
                }
            }

            var c = map[map_w / 2, map_h / 2];
            pen.Color = Color.Black;
            pen.Width = 10;
            gp.DrawRectangle(pen, c.X - 40, c.Y - 30, 80, 60);

            pen.Dispose();
            gp.Dispose();
            return bm;
        }

        /// <summary>
        /// For each interior point, da is the mean distance from the fit point to its four fit
        /// neighbours, which is the local grid spacing. db is ten times the distance between the
        /// map and fit points. EP = db / da, so a spacing of 20 with an offset of 1 gives 0.5, and
        /// an offset of 3 gives 1.5. Border entries stay 0. A da of 0 gives Infinity, or NaN if db
        /// is also 0.
        /// </summary>
        private float[,] generate_EP(PointF[,] map, PointF[,] fit)
        {
            var ret = new float[map_w, map_h];

            for (int y = 1; y < map_h - 1; ++y)
            {
                for (int x = 1; x < map_w - 1; ++x)
                {
                    var daL = dist(ref fit[x, y], ref fit[x - 1, y]);
                    var daR = dist(ref fit[x, y], ref fit[x + 1, y]);
                    var daU = dist(ref fit[x, y], ref fit[x, y + 1]);
                    var daD = dist(ref fit[x, y], ref fit[x, y - 1]);
                    var da = (daL + daR + daU + daD) / 4;

                    var db = 10 * dist(ref map[x, y], ref fit[x, y]);

                    ret[x, y] = db / da;
                }
            }

            return ret;
        }

        private float get_max_EP(PointF[,] map, PointF[,] fit)
        {
            var src = generate_EP(map, fit);
            // The search runs over the whole array, including the border zeros, so for any normal
            // grid the result is at least 0.
            float ret = -999999;
            foreach (var v in src)
            {
                ret = Math.Max(ret, v);
            }
            return ret;
        }
    }
}
