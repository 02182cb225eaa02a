using System;
using System.Drawing;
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

        public Form1()
        {
            InitializeComponent();
            this.Icon = Resources.Stamp;
            //前回のウィンドウ位置を復元 ("0, 0, 0, 0" は未保存)
            if (Settings.Default.Bounds != Rectangle.Empty)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Bounds = Settings.Default.Bounds;
            }
            ShowSelectors();
        }

        /// <summary>
        /// スロット一覧を作り直し、選択中のスロットを表示し直す
        /// </summary>
        private void ShowSelectors()
        {
            int index = Math.Max(comboSelector.SelectedIndex, 0);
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
            if (shown < 0)
                return;
            Selector selector = Program.Selector[shown];
            selector.Title = textTitle.Text;
            selector.Type = (StampType)comboType.SelectedIndex;
            selector.TemplateSize = new SizeF((float)numTemplateWidth.Value, (float)numTemplateHeight.Value);
            selector.StampSize = new SizeF((float)numStampWidth.Value, (float)numStampHeight.Value);
            selector.Angle = (float)numAngle.Value;
            selector.Fluct = (float)numFluct.Value;
            selector.SVG = textSVG.Text;
        }

        private void comboSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            StoreSelector();
            shown = comboSelector.SelectedIndex;
            if (shown < 0)
                return;
            Selector selector = Program.Selector[shown];
            textTitle.Text = selector.Title;
            comboType.SelectedIndex = (int)selector.Type;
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
            webPreview.DocumentText = new Selector { SVG = textSVG.Text }.Preview;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            StoreSelector();
            Program.SaveConfig();
            ShowSelectors();
        }

        private void buttonRevert_Click(object sender, EventArgs e)
        {
            Program.LoadConfig();
            ShowSelectors();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.Bounds = (this.WindowState == FormWindowState.Normal) ? this.Bounds : this.RestoreBounds;
            Settings.Default.Save();
        }
    }
}
