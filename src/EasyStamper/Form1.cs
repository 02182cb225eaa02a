/*
 * Drives the settings window and the stamp hotkey, with Program's slot array as the shared state.
 * ShowConfig rebuilds the slot list, selecting a slot loads its fields into the inputs, and
 * StoreSelector writes them back before a switch or a save. Load registers the hotkey and installs
 * the keyboard hook. A WM_HOTKEY message then arms the form, the next digit 1 to 8 seen by the
 * hook picks a slot, and CopyStamp runs on the UI thread to put that slot's stamp on the
 * clipboard. Closing unregisters the hotkey, unhooks and saves the window bounds.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using EasyStamper.Properties;

namespace EasyStamper
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// 入力欄に表示中のスロット番号 (-1: なし)
        /// </summary>
        private int shown = -1;

        private const int WM_HOTKEY = 0x0312;

        /// <summary>
        /// ホットキーの後、次の 1～8 キーでスロットを選ぶ間 true
        /// </summary>
        private volatile bool armed;

        private KeyboardHook keyboardHook;

        public Form1()
        {
            InitializeComponent();
            this.Icon = Resources.Stamp;
            // The items are chars, so SelectedItem can be matched against Program.HotKey here and
            // cast back to char in buttonSave_Click.
            comboHotKey.Items.AddRange("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".Cast<object>().ToArray());
            //前回のウィンドウ位置を復元 ("0, 0, 0, 0" は未保存)
            if (Settings.Default.Bounds != Rectangle.Empty)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Bounds = Settings.Default.Bounds;
            }
            // Program.Selector must already be filled when the form is built; this first
            // ShowConfig selects slot 0 and loads its fields.
            ShowConfig();
        }

        /// <summary>
        /// ホットキーとスロット一覧を表示し直す (選択中のスロットはそのまま)
        /// </summary>
        private void ShowConfig()
        {
            comboModKey.SelectedIndex = Program.ModKey;
            comboHotKey.SelectedItem = Program.HotKey;
            // SelectedIndex is -1 before the first fill, so Math.Max falls back to slot 0; later
            // calls keep the current slot.
            int index = Math.Max(comboSelector.SelectedIndex, 0);
            // Items.Clear fires SelectedIndexChanged. With shown still set, the stale inputs would
            // be stored into the freshly loaded slot, which would undo a Revert.
            shown = -1;
            comboSelector.Items.Clear();
            foreach (Selector selector in Program.Selector)
            {
                comboSelector.Items.Add($"{selector.SelectorID}: {selector.Title}");
            }
            comboSelector.SelectedIndex = index;
        }

        /// <summary>
        /// 入力欄の内容を表示中のスロットへ書き戻す
        /// </summary>
        private void StoreSelector()
        {
            // Nothing is shown yet, or the list is being rebuilt, so there is nothing to write
            // back.
            if (shown < 0)
                return;
            Selector selector = Program.Selector[shown];
            selector.Title = textTitle.Text;
            // The index in the 丸/角 list is cast straight to StampType, so the list order must
            // follow the enum's values.
            selector.Type = (StampType)comboType.SelectedIndex;
            selector.TemplateSize = new SizeF((float)numTemplateWidth.Value, (float)numTemplateHeight.Value);
            selector.StampSize = new SizeF((float)numStampWidth.Value, (float)numStampHeight.Value);
            selector.Angle = (float)numAngle.Value;
            selector.Fluct = (float)numFluct.Value;
            selector.SVG = textSVG.Text;
        }

        private void comboSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The edits of the slot being left are stored before shown moves to the new index;
            // otherwise switching slots would drop them.
            StoreSelector();
            shown = comboSelector.SelectedIndex;
            if (shown < 0)
                return;
            Selector selector = Program.Selector[shown];
            textTitle.Text = selector.Title;
            comboType.SelectedIndex = (int)selector.Type;
            // NumericUpDown rejects values outside its range (0 up to the Maximum set in the
            // designer), so stored sizes, angle and fluct must fit there.
            numTemplateWidth.Value = (decimal)selector.TemplateSize.Width;
            numTemplateHeight.Value = (decimal)selector.TemplateSize.Height;
            numStampWidth.Value = (decimal)selector.StampSize.Width;
            numStampHeight.Value = (decimal)selector.StampSize.Height;
            numAngle.Value = (decimal)selector.Angle;
            numFluct.Value = (decimal)selector.Fluct;
            textSVG.Text = selector.SVG;
        }

        private void textSVG_TextChanged(object sender, EventArgs e)
        {
            // A throwaway Selector only serves to reuse Preview on the typed SVG, and the preview
            // is rebuilt on every change.
            webPreview.DocumentText = new Selector { SVG = textSVG.Text }.Preview;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            int modkey = comboModKey.SelectedIndex;
            char hotkey = (char)comboHotKey.SelectedItem;
            if (modkey != Program.ModKey || hotkey != Program.HotKey)
            {
                // Only a changed combination is probed. If another app holds it, the old hotkey
                // stays registered and the slots are still saved, and ShowConfig then puts the old
                // keys back in the combos.
                if (Program.CheckHotKey(this.Handle, modkey, hotkey))
                {
                    Program.ChangeHotKey(this.Handle, modkey, hotkey);
                    Program.ModKey = modkey;
                    Program.HotKey = hotkey;
                }
                else
                {
                    MessageBox.Show("HotKeyの組み合わせは、既に他のアプリで使用されています。");
                }
            }
            StoreSelector();
            Program.SaveConfig();
            ShowConfig();
        }

        private void buttonRevert_Click(object sender, EventArgs e)
        {
            Program.LoadConfig();
            ShowConfig();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            Program.RegistHotKey(this.Handle);
            keyboardHook = new KeyboardHook();
            keyboardHook.KeyboardHooked += keyboardHook_KeyboardHooked;
        }

        protected override void WndProc(ref Message m)
        {
            // Only the id that Program registered arms the form; the digit itself arrives later
            // through the keyboard hook.
            if (m.Msg == WM_HOTKEY && (int)m.WParam == Program.HOTKEY_ID)
                armed = true;
            base.WndProc(ref m);
        }

        /// <summary>
        /// フック用スレッドから呼ばれるので、選んだスロットの処理は UI スレッドへ回してすぐ戻る
        /// </summary>
        private void keyboardHook_KeyboardHooked(object sender, KeyboardHookedEventArgs e)
        {
            // Key-ups are ignored, so one press picks a slot only once.
            if (!armed || e.UpDown != KeyboardUpDown.Down)
                return;
            // D1–D8 and NumPad1–NumPad8 map to 0–7; for example, D3 gives 2, the third slot. Any
            // other key gives -1.
            int index = (e.KeyCode >= Keys.D1 && e.KeyCode <= Keys.D8) ? e.KeyCode - Keys.D1
                : (e.KeyCode >= Keys.NumPad1 && e.KeyCode <= Keys.NumPad8) ? e.KeyCode - Keys.NumPad1 : -1;
            if (index >= 0)
            {
                armed = false;
                // Swallows the digit so it does not reach the focused application.
                e.Cancel = true;
                BeginInvoke((Action)(() => CopyStamp(Program.Selector[index])));
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Escape is the only key that disarms without choosing; other keys pass on and
                // leave the form armed.
                armed = false;
            }
        }

        /// <summary>
        /// 印影を SVG とテキストでクリップボードへ (無効なスロットなら何もしない)
        /// </summary>
        private void CopyStamp(Selector selector)
        {
            // A valid slot can still yield a null stamp (for example, a template without a g
            // element), and then the clipboard is left as it was.
            string stamp = selector.IsValid ? selector.Stamp : null;
            if (stamp == null)
                return;
            DataObject data = new DataObject();
            // The markup goes in as UTF-8 bytes under the SVG MIME type and again as plain text,
            // so apps reading either format get the same stamp.
            data.SetData("image/svg+xml", new MemoryStream(Encoding.UTF8.GetBytes(stamp)));
            data.SetText(stamp);
            Clipboard.SetDataObject(data, true);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Program.UnregistHotKey(this.Handle);
            keyboardHook.Dispose();
            // RestoreBounds gives the normal-state rectangle when the window is minimized or
            // maximized, so the next start restores a usable size.
            Settings.Default.Bounds = (this.WindowState == FormWindowState.Normal) ? this.Bounds : this.RestoreBounds;
            Settings.Default.Save();
        }
    }
}
