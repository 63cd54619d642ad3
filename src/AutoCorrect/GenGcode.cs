/*
 * Builds one G-code program as a single string. The output is a fixed header carrying the Z
 * height, feed F and power S, then a serpentine grid of short marks covering a rectangle, then a
 * fixed footer. generate is the entry point; it calls the head, scan and tail builders in that
 * order and joins their text. Other private builders produce fragments in the same style: a 3×3
 * mark grid at four fixed spots, a small circle and polylines. Coordinates use the invariant
 * culture, so decimals always use a period.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace AutoCorrect
{
    public static class GenGcode
    {
        /// <summary>
        /// Z, F and S are placed into the text exactly as given, so each must already be written as
        /// a G-code number. rect sets where the marks go, in the same units as the emitted X and Y
        /// words.
        /// </summary>
        public static string generate(string Z, string F, string S, Rectangle rect)
        {
            return gcode_head(Z, F, S) +
                   gcode_scan(F, S, rect) +
                   gcode_tail();
        }

        private static string gcode_head(string Z, string F, string S)
        {        
            // The closing lines set the G1 feed to F and the power word to S. The scan's G1 moves
            // that follow rely on this feed, since they carry no F of their own.
            return "G0 X30 Y30\n" +                              
                   string.Format("G0 Z{0}\n", Z) +
                   "standard\n" +
                   "M34 S0\n" +
                   "M4 S0\n" +
                   "G1 F10000\n" +
                   "M19 S1\n" +
                   "M18 S0\n" +
                   "G0 F10000\n" +
                   "(engrave start) color=rgb(253,147,40)\n" +
                   "G4 P0.1\n" +
                   "M104 S0\n" +
                   "M4 S500\n" +
                   "M34 S0\n" +
                   "G0 F15000\n" +
                   "M32 P12.4\n" +
                   "M33 P12.4\n" +
                   string.Format("G1 F{0}\n", F) +
                   string.Format("M4 S{0}\n", S);
        }

        private static string gcode_tail()
        {
            return "M4 S0\n" +
                        "(engrave end)\n" +
                        "M4 S0\n" +
                        "G4 P0.1\n" +
                        "M34 S0\n" +
                        "G0 F10000\n" +                           
                        "M6 P1\n";
        }

        /// <summary>
        /// Each call centres a 3×3 mark grid on one point, giving four grids at the corners of the
        /// area spanned by X 60–530 and Y 30–280.
        /// </summary>
        private static string gcode_four_position(string F, string S)
        {
            var gcode = "\n";
            gcode += gcode_nine_point(F, S, new Point(60, 30));
            gcode += gcode_nine_point(F, S, new Point(530, 30));
            gcode += gcode_nine_point(F, S, new Point(60, 280));
            gcode += gcode_nine_point(F, S, new Point(530, 280));
            return gcode;
        }

        /// <summary>
        /// Rapid-moves to the left of the first row, then marks a 3×3 grid at spacing 10 around p.
        /// For p = (60, 30): start at X40 Y20; rows at Y 20, 30 and 40; marks spanning 49–51, 59–61
        /// and 69–71 in each row.
        /// </summary>
        private static string gcode_nine_point(string F, string S, Point p)
        {
            var gcode = string.Format(CultureInfo.InvariantCulture, "G0 X{0:0} Y{1:0}\n", p.X - 20, p.Y - 10);

            for (int y = p.Y - 10; y <= p.Y + 10; y += 10)
            {
                gcode += string.Format(CultureInfo.InvariantCulture, "G0 Y{0:0.0000}\n", y);
                for (int x = p.X - 10; x <= p.X + 10; x += 10)
                {
                    var m = 1.0f;
                    // Each mark is two G1 moves: to x − m with S0, then to x + m with S. Only the
                    // 2·m-long segment centred on x gets the power S.
                    gcode += string.Format(CultureInfo.InvariantCulture, "G1 X{0:0.0000} S{1:0}\n", x - m, 0);
                    gcode += string.Format(CultureInfo.InvariantCulture, "G1 X{0:0.0000} S{1:0}\n", x + m, S);
                }
            }
            return gcode;
        }

        /// <summary>
        /// True only when both axes differ by strictly less than 1 unit, e.g. (10.9, 5.2) matches
        /// (10, 5) but (11.0, 5) does not.
        /// </summary>
        private static bool equal(PointF pt, Point seed)
        {
            return Math.Abs(pt.X - seed.X) < 1 && Math.Abs(pt.Y - seed.Y) < 1;
        }

        /// <summary>
        /// Rows run from rect.Y to rect.Y + Height inclusive, every 10 units. Rows alternate
        /// direction so each one starts near where the previous one ended.
        /// </summary>
        private static string gcode_scan(string F, string S, Rectangle rect)
        {
            var left_to_right = true;
            var gcode = "\n";
            for (int y = rect.Y; y <= rect.Y + rect.Height; y += 10)
            {
                gcode += string.Format(CultureInfo.InvariantCulture, "G0 Y{0:0.0000}\n", y);
                if (left_to_right)
                {
                    for (int x = rect.X; x <= rect.X + rect.Width; x += 10)
                    {
                        // Only on row y = 150, the columns at 130, 300 and 470 get half-width 4
                        // instead of 1, so those marks span 8 units (e.g. 126–134) rather than 2.
                        var m = (y == 150 && (x == 130 || x == 130 + 170 || x == 130 + 170 * 2)) ? 4.0f : 1.0f;
                        gcode += string.Format(CultureInfo.InvariantCulture, "G1 X{0:0.0000} S{1:0}\n", x - m, 0);
                        gcode += string.Format(CultureInfo.InvariantCulture, "G1 X{0:0.0000} S{1:0}\n", x + m, S);
                    }
                }
                else
                {
                    // Width / 10 * 10 rounds the width down to a multiple of 10, so the reverse
                    // pass hits the same columns as the forward pass. For X = 60 and Width = 475,
                    // both passes use 60…530.
                    for (int x = rect.X + rect.Width / 10 * 10; x >= rect.X; x -= 10)
                    {
                        var m = (y == 150 && (x == 130 || x == 130 + 170 || x == 130 + 170 * 2)) ? 4.0f : 1.0f;
                        // The order is mirrored: the unpowered move goes to x + m first, then the
                        // powered move to x − m, so the mark is drawn in the direction of travel.
                        gcode += string.Format(CultureInfo.InvariantCulture, "G1 X{0:0.0000} S{1:0}\n", x + m, 0);
                        gcode += string.Format(CultureInfo.InvariantCulture, "G1 X{0:0.0000} S{1:0}\n", x - m, S);
                    }
                }
                left_to_right = !left_to_right;
            }
            return gcode;
        }

        /// <summary>
        /// Every X and Y value is written after a literal minus sign. The circle has radius 1
        /// around seed and is stepped 0.1 radian at a time up to the 6.3 limit, which is just above
        /// 2π. Each point has its own F400 and S1000.
        /// </summary>
        private static string gcode_seed(Point seed)
        {
            var gcode = string.Format(CultureInfo.InvariantCulture, "G0 X-{0:0} Y-{1:0} F15000\n", seed.X, seed.Y);

            var r = 1.0f;
            for (float theta = 0.0f; theta < 6.3f; theta += 0.1f)
            {
                var x = seed.X + r * (float)Math.Cos(theta);
                var y = seed.Y + r * (float)Math.Sin(theta);
                gcode += string.Format(CultureInfo.InvariantCulture, "G1 X-{0:0.0000} Y-{1:0.0000} F400 S1000\n", x, y);
            }
            return gcode;
        }

        /// <summary>
        /// Each inner array is one polyline: a G0 to its first point, then a G1 through every later
        /// point. An empty inner array throws on [0]. No F or S words are emitted, so the header's
        /// values stay in force.
        /// </summary>
        private static string gcode_process(string F, string S, PointF[][] path)
        {
            var gcode = "\n";
            for (int i = 0; i < path.Length; i++)
            {
                gcode += string.Format(CultureInfo.InvariantCulture, "G0 X{0:0.0000} Y{1:0.0000}\n", path[i][0].X, path[i][0].Y);
                for (int j = 1; j < path[i].Length; j++)
                {
                    gcode += string.Format(CultureInfo.InvariantCulture, "G1 X{0:0.0000} Y{1:0.0000}\n", path[i][j].X, path[i][j].Y);
                }
            }

            return gcode;
        }
    }
}
