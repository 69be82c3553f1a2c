namespace AppStart
{
    partial class frmMain
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.lblExplanation = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnSettingHide = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.pnlSetting = new System.Windows.Forms.Panel();
            this.chkTopDisp = new System.Windows.Forms.CheckBox();
            this.lblDelExplanation = new System.Windows.Forms.Label();
            this.pnlShortCut = new System.Windows.Forms.Panel();
            this.chkSturtupShortcut = new System.Windows.Forms.CheckBox();
            this.panel3.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlSetting.SuspendLayout();
            this.pnlShortCut.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblExplanation
            // 
            this.lblExplanation.AutoSize = true;
            this.lblExplanation.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblExplanation.Location = new System.Drawing.Point(6, 10);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new System.Drawing.Size(502, 16);
            this.lblExplanation.TabIndex = 0;
            this.lblExplanation.Text = "ここの部分にファイル(ショートカットアイコン、EXE、フォルダ）をドラックしてください。";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 291);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(512, 21);
            this.panel3.TabIndex = 21;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnSettingHide);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(483, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(29, 21);
            this.panel5.TabIndex = 5;
            // 
            // btnSettingHide
            // 
            this.btnSettingHide.Location = new System.Drawing.Point(5, 1);
            this.btnSettingHide.Name = "btnSettingHide";
            this.btnSettingHide.Size = new System.Drawing.Size(19, 20);
            this.btnSettingHide.TabIndex = 0;
            this.btnSettingHide.Text = "－";
            this.btnSettingHide.UseVisualStyleBackColor = true;
            this.btnSettingHide.Click += new System.EventHandler(this.btnSettingHide_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.webBrowser1);
            this.panel1.Location = new System.Drawing.Point(6, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(499, 110);
            this.panel1.TabIndex = 19;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(497, 108);
            this.webBrowser1.TabIndex = 15;
            this.webBrowser1.Url = new System.Uri("http://launcher.example/AppStart/ListAppStart.php", System.UriKind.Absolute);
            // 
            // pnlSetting
            // 
            this.pnlSetting.Controls.Add(this.chkSturtupShortcut);
            this.pnlSetting.Controls.Add(this.panel1);
            this.pnlSetting.Controls.Add(this.chkTopDisp);
            this.pnlSetting.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSetting.Location = new System.Drawing.Point(0, 312);
            this.pnlSetting.Name = "pnlSetting";
            this.pnlSetting.Size = new System.Drawing.Size(512, 162);
            this.pnlSetting.TabIndex = 20;
            // 
            // chkTopDisp
            // 
            this.chkTopDisp.AutoSize = true;
            this.chkTopDisp.Location = new System.Drawing.Point(8, 4);
            this.chkTopDisp.Name = "chkTopDisp";
            this.chkTopDisp.Size = new System.Drawing.Size(231, 16);
            this.chkTopDisp.TabIndex = 23;
            this.chkTopDisp.Text = "画面を常にディスクトップの手前へ表示する。";
            this.chkTopDisp.UseVisualStyleBackColor = true;
            this.chkTopDisp.CheckedChanged += new System.EventHandler(this.chkTopDisp_CheckedChanged);
            // 
            // lblDelExplanation
            // 
            this.lblDelExplanation.AutoSize = true;
            this.lblDelExplanation.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDelExplanation.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblDelExplanation.Location = new System.Drawing.Point(0, 0);
            this.lblDelExplanation.Name = "lblDelExplanation";
            this.lblDelExplanation.Size = new System.Drawing.Size(501, 16);
            this.lblDelExplanation.TabIndex = 1;
            this.lblDelExplanation.Text = "追加したファイルを削除する場合には、追加したファイルを右クリックしてください。";
            // 
            // pnlShortCut
            // 
            this.pnlShortCut.AutoScroll = true;
            this.pnlShortCut.Controls.Add(this.lblExplanation);
            this.pnlShortCut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlShortCut.Location = new System.Drawing.Point(0, 16);
            this.pnlShortCut.Name = "pnlShortCut";
            this.pnlShortCut.Size = new System.Drawing.Size(512, 275);
            this.pnlShortCut.TabIndex = 24;
            // 
            // chkSturtupShortcut
            // 
            this.chkSturtupShortcut.AutoSize = true;
            this.chkSturtupShortcut.Checked = true;
            this.chkSturtupShortcut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSturtupShortcut.Location = new System.Drawing.Point(8, 26);
            this.chkSturtupShortcut.Name = "chkSturtupShortcut";
            this.chkSturtupShortcut.Size = new System.Drawing.Size(200, 16);
            this.chkSturtupShortcut.TabIndex = 24;
            this.chkSturtupShortcut.Text = "パソコンの起動時にソフトを起動する。";
            this.chkSturtupShortcut.UseVisualStyleBackColor = true;
            // 
            // frmMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 474);
            this.Controls.Add(this.pnlShortCut);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.pnlSetting);
            this.Controls.Add(this.lblDelExplanation);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.Text = "起動ランチャー Ver1.06";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmMain_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmMain_DragEnter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.panel3.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlSetting.ResumeLayout(false);
            this.pnlSetting.PerformLayout();
            this.pnlShortCut.ResumeLayout(false);
            this.pnlShortCut.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblExplanation;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Label lblDelExplanation;
        private System.Windows.Forms.Panel pnlSetting;
        private System.Windows.Forms.CheckBox chkTopDisp;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel5;
        internal System.Windows.Forms.Button btnSettingHide;
        private System.Windows.Forms.Panel pnlShortCut;
        private System.Windows.Forms.CheckBox chkSturtupShortcut;
    }
}
