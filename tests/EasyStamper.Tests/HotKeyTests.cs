/*
 * Exercise the real hotkey path end to end. The form runs its own message loop on an STA thread,
 * xdotool sends Ctrl+Alt+H (the seeded combination) and then more keys, and xclip reads back what
 * the form put on the clipboard.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EasyStamper.Tests
{
    /// <summary>
    /// stubs/user32 (LD_LIBRARY_PATH) の上で、X のキー入力から印影のコピーまで
    /// </summary>
    public class HotKeyTests
    {
        [Fact]
        public void CheckHotKey_refuses_a_held_combination_and_accepts_a_free_one()
        {
            ProgramTests.Seed();
            using (Form1 form = new Form1())
            {
                form.Show();

                // Seed stored Ctrl+Alt (index 2) plus H, and showing the form registered it, so
                // probing that pair fails while Ctrl+Shift+J is free.
                Assert.False(Program.CheckHotKey(form.Handle, 2, 'H'));
                Assert.True(Program.CheckHotKey(form.Handle, 0, 'J'));
                form.Close();
            }
        }

        [Fact]
        public void Hotkey_then_a_digit_copies_that_slots_stamp()
        {
            ProgramTests.Seed();
            Program.Selector[1].Title = "日付印";
            Program.Selector[1].SVG = ProgramTests.Template;
            Program.Selector[2].SVG = ProgramTests.Template;    // タイトルなし: IsValid でない
            Form1 form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                form = new Form1();
                form.Shown += (sender, e) => shown.Set();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Waits for Shown so that the hotkey is registered and the hook installed before any
            // key is sent.
            shown.WaitOne();
            try
            {
                // Key 2 maps to index 1, the titled slot, so its stamp is copied.
                string stamp = Press("2");

                Assert.Contains("width=\"18\" height=\"18\"", stamp);
                Assert.Contains($"'{DateTime.Today:yy.MM.dd}</tspan>", stamp);
                // Key 3 picks the untitled slot, and CopyStamp copies nothing, so the clipboard
                // still holds the earlier stamp.
                Assert.Equal(stamp, Press("3"));
                // Escape disarms the form before the 2 arrives, so again nothing new is copied.
                Assert.Equal(stamp, Press("Escape 2"));
            }
            finally
            {
                // Close must run on the form's own thread; Join then waits for Application.Run to
                // return.
                form.Invoke((Action)form.Close);
                ui.Join();
            }
        }

        /// <summary>
        /// Ctrl+Alt+H に続けて keys を押し、クリップボードのテキストを返す
        /// </summary>
        private static string Press(string keys)
        {
            Run("xdotool", "key ctrl+alt+h");
            Thread.Sleep(500);
            Run("xdotool", "key " + keys);
            Thread.Sleep(1000);
            return Run("xclip", "-o -selection clipboard");
        }

        private static string Run(string file, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Output is read to the end before waiting, so a full pipe cannot block the child
                // process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
