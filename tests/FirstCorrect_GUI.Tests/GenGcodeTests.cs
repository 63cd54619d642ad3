/*
 * Checks the exact G-code text that GenGcode.generate writes: a fixed head, then rows of short
 * marks scanned back and forth, then a fixed tail.
 */
using System.Drawing;
using System.Globalization;
using System.Threading;
using AutoCorrect;
using Xunit;

namespace FirstCorrect_GUI.Tests
{
    public class GenGcodeTests
    {
        [Fact]
        public void generate_writes_head_serpentine_marks_and_tail()
        {
            string head = "G0 X30 Y30\nG0 Z5\nstandard\nM34 S0\nM4 S0\nG1 F10000\nM19 S1\nM18 S0\nG0 F10000\n" +
                          "(engrave start) color=rgb(253,147,40)\nG4 P0.1\nM104 S0\nM4 S500\nM34 S0\nG0 F15000\n" +
                          "M32 P12.4\nM33 P12.4\nG1 F3000\nM4 S1000\n";
            // For Rectangle(0, 0, 20, 10), the rows are at y 0 and 10 and the marks at x 0, 10 and
            // 20. Each mark is an S0 move to x−1, then an S1000 burn to x+1. The second row runs
            // right to left.
            string scan = "\nG0 Y0.0000\n" +
                          "G1 X-1.0000 S0\nG1 X1.0000 S1000\nG1 X9.0000 S0\nG1 X11.0000 S1000\nG1 X19.0000 S0\nG1 X21.0000 S1000\n" +
                          "G0 Y10.0000\n" +
                          "G1 X21.0000 S0\nG1 X19.0000 S1000\nG1 X11.0000 S0\nG1 X9.0000 S1000\nG1 X1.0000 S0\nG1 X-1.0000 S1000\n";
            string tail = "M4 S0\n(engrave end)\nM4 S0\nG4 P0.1\nM34 S0\nG0 F10000\nM6 P1\n";

            // "5" becomes G0 Z5, "3000" becomes G1 F3000, and "1000" becomes the burn power S1000.
            Assert.Equal(head + scan + tail, GenGcode.generate("5", "3000", "1000", new Rectangle(0, 0, 20, 10)));
        }

        [Fact]
        public void generate_lengthens_the_three_marks_at_y_150()
        {
            string gcode = GenGcode.generate("5", "3000", "1000", new Rectangle(120, 150, 360, 0));

            // On the row at y 150, the marks at x 130, 300 and 470 span ±4 instead of ±1: for
            // example, 126 to 134.
            Assert.Contains("G1 X119.0000 S0\nG1 X121.0000 S1000\nG1 X126.0000 S0\nG1 X134.0000 S1000\nG1 X139.0000 S0\n", gcode);
            Assert.Contains("G1 X296.0000 S0\nG1 X304.0000 S1000\n", gcode);
            Assert.Contains("G1 X466.0000 S0\nG1 X474.0000 S1000\nG1 X479.0000 S0\n", gcode);
        }

        [Fact]
        public void generate_puts_reverse_rows_on_the_forward_columns_in_any_locale()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so the DoesNotContain check below proves the
            // numbers are formatted invariantly.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // A width of 25 still gives columns 0, 10 and 20, and the reverse row at y 10
                // burns those same columns.
                string gcode = GenGcode.generate("5", "3000", "1000", new Rectangle(0, 0, 25, 10));

                Assert.Contains("G0 Y10.0000\nG1 X21.0000 S0\nG1 X19.0000 S1000\nG1 X11.0000 S0\nG1 X9.0000 S1000\nG1 X1.0000 S0\nG1 X-1.0000 S1000\nM4 S0\n", gcode);
                Assert.DoesNotContain(",0000", gcode);
            }
            finally
            {
                // The culture is restored in finally, so later tests on this thread keep the
                // original one.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
