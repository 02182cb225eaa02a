using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyStamper
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.comboSelector = new ComboBox();
            this.labelTitle = new Label();
            this.textTitle = new TextBox();
            this.labelType = new Label();
            this.comboType = new ComboBox();
            this.labelTemplateSize = new Label();
            this.numTemplateWidth = new NumericUpDown();
            this.numTemplateHeight = new NumericUpDown();
            this.labelStampSize = new Label();
            this.numStampWidth = new NumericUpDown();
            this.numStampHeight = new NumericUpDown();
            this.labelAngle = new Label();
            this.numAngle = new NumericUpDown();
            this.labelFluct = new Label();
            this.numFluct = new NumericUpDown();
            this.textSVG = new TextBox();
            this.webPreview = new WebBrowser();
            this.labelHotKey = new Label();
            this.comboModKey = new ComboBox();
            this.comboHotKey = new ComboBox();
            this.buttonSave = new Button();
            this.buttonRevert = new Button();
            this.SuspendLayout();

            this.comboSelector.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboSelector.Location = new Point(12, 12);
            this.comboSelector.Size = new Size(300, 20);
            this.comboSelector.SelectedIndexChanged += new EventHandler(this.comboSelector_SelectedIndexChanged);

            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new Point(12, 45);
            this.labelTitle.Text = "タイトル";

            this.textTitle.Location = new Point(160, 42);
            this.textTitle.Size = new Size(152, 19);

            this.labelType.AutoSize = true;
            this.labelType.Location = new Point(12, 72);
            this.labelType.Text = "形状";

            this.comboType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboType.Items.AddRange(new object[] {
            "丸",
            "角"});
            this.comboType.Location = new Point(160, 69);
            this.comboType.Size = new Size(70, 20);

            this.labelTemplateSize.AutoSize = true;
            this.labelTemplateSize.Location = new Point(12, 99);
            this.labelTemplateSize.Text = "テンプレート (幅, 高さ)";

            this.numTemplateWidth.DecimalPlaces = 1;
            this.numTemplateWidth.Location = new Point(160, 96);
            this.numTemplateWidth.Maximum = 10000;
            this.numTemplateWidth.Size = new Size(70, 19);

            this.numTemplateHeight.DecimalPlaces = 1;
            this.numTemplateHeight.Location = new Point(242, 96);
            this.numTemplateHeight.Maximum = 10000;
            this.numTemplateHeight.Size = new Size(70, 19);

            this.labelStampSize.AutoSize = true;
            this.labelStampSize.Location = new Point(12, 126);
            this.labelStampSize.Text = "印影 (幅, 高さ)";

            this.numStampWidth.DecimalPlaces = 1;
            this.numStampWidth.Location = new Point(160, 123);
            this.numStampWidth.Maximum = 10000;
            this.numStampWidth.Size = new Size(70, 19);

            this.numStampHeight.DecimalPlaces = 1;
            this.numStampHeight.Location = new Point(242, 123);
            this.numStampHeight.Maximum = 10000;
            this.numStampHeight.Size = new Size(70, 19);

            this.labelAngle.AutoSize = true;
            this.labelAngle.Location = new Point(12, 153);
            this.labelAngle.Text = "傾き (±度)";

            this.numAngle.DecimalPlaces = 1;
            this.numAngle.Location = new Point(160, 150);
            this.numAngle.Maximum = 180;
            this.numAngle.Size = new Size(70, 19);

            this.labelFluct.AutoSize = true;
            this.labelFluct.Location = new Point(12, 180);
            this.labelFluct.Text = "日付の揺らぎ";

            this.numFluct.DecimalPlaces = 2;
            this.numFluct.Location = new Point(160, 177);
            this.numFluct.Maximum = 100;
            this.numFluct.Size = new Size(70, 19);

            this.textSVG.Location = new Point(12, 204);
            this.textSVG.Multiline = true;
            this.textSVG.ScrollBars = ScrollBars.Both;
            this.textSVG.Size = new Size(300, 222);
            this.textSVG.WordWrap = false;
            this.textSVG.TextChanged += new EventHandler(this.textSVG_TextChanged);

            this.webPreview.Location = new Point(330, 12);
            this.webPreview.Size = new Size(292, 414);

            this.labelHotKey.AutoSize = true;
            this.labelHotKey.Location = new Point(12, 442);
            this.labelHotKey.Text = "ホットキー";

            this.comboModKey.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboModKey.Items.AddRange(new object[] {
            "Ctrl + Shift",
            "Alt + Shift",
            "Ctrl + Alt",
            "Ctrl + Alt + Shift"});
            this.comboModKey.Location = new Point(84, 439);
            this.comboModKey.Size = new Size(130, 20);

            this.comboHotKey.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboHotKey.Location = new Point(220, 439);
            this.comboHotKey.Size = new Size(50, 20);

            this.buttonSave.Location = new Point(466, 437);
            this.buttonSave.Size = new Size(75, 23);
            this.buttonSave.Text = "保存";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);

            this.buttonRevert.Location = new Point(547, 437);
            this.buttonRevert.Size = new Size(75, 23);
            this.buttonRevert.Text = "元に戻す";
            this.buttonRevert.Click += new EventHandler(this.buttonRevert_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(634, 472);
            this.Controls.Add(this.buttonRevert);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.comboHotKey);
            this.Controls.Add(this.comboModKey);
            this.Controls.Add(this.labelHotKey);
            this.Controls.Add(this.webPreview);
            this.Controls.Add(this.textSVG);
            this.Controls.Add(this.numFluct);
            this.Controls.Add(this.labelFluct);
            this.Controls.Add(this.numAngle);
            this.Controls.Add(this.labelAngle);
            this.Controls.Add(this.numStampHeight);
            this.Controls.Add(this.numStampWidth);
            this.Controls.Add(this.labelStampSize);
            this.Controls.Add(this.numTemplateHeight);
            this.Controls.Add(this.numTemplateWidth);
            this.Controls.Add(this.labelTemplateSize);
            this.Controls.Add(this.comboType);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.textTitle);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.comboSelector);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Text = "EasyStamper";
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComboBox comboSelector;
        private Label labelTitle;
        internal TextBox textTitle;
        private Label labelType;
        private ComboBox comboType;
        private Label labelTemplateSize;
        private NumericUpDown numTemplateWidth;
        private NumericUpDown numTemplateHeight;
        private Label labelStampSize;
        private NumericUpDown numStampWidth;
        private NumericUpDown numStampHeight;
        private Label labelAngle;
        private NumericUpDown numAngle;
        private Label labelFluct;
        private NumericUpDown numFluct;
        private TextBox textSVG;
        private WebBrowser webPreview;
        private Label labelHotKey;
        private ComboBox comboModKey;
        private ComboBox comboHotKey;
        internal Button buttonSave;
        internal Button buttonRevert;
    }
}
