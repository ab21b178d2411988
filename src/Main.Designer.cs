namespace TorvaVel
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    partial class Main
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public PictureBox logo_l;
        public PictureBox loading;
        public PictureBox logo_m;
        public PictureBox close_btn;
        public PictureBox minimize_btn;
        public Button play_btn;
        private Label donate_label;
        private Label roulette_label;
        private Label market_label;
        private Label profile_label;
        private ProgressBar load_progress;
        private Label text_progress;
        private CefSharp.WinForms.ChromiumWebBrowser browser_host;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        public void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.play_btn = new System.Windows.Forms.Button();
            this.donate_label = new System.Windows.Forms.Label();
            this.roulette_label = new System.Windows.Forms.Label();
            this.market_label = new System.Windows.Forms.Label();
            this.profile_label = new System.Windows.Forms.Label();
            this.minimize_btn = new System.Windows.Forms.PictureBox();
            this.close_btn = new System.Windows.Forms.PictureBox();
            this.logo_m = new System.Windows.Forms.PictureBox();
            this.loading = new System.Windows.Forms.PictureBox();
            this.logo_l = new System.Windows.Forms.PictureBox();
            this.load_progress = new System.Windows.Forms.ProgressBar();
            this.text_progress = new System.Windows.Forms.Label();
            this.browser_host = new CefSharp.WinForms.ChromiumWebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.minimize_btn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.close_btn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logo_m)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.loading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logo_l)).BeginInit();
            this.SuspendLayout();
            // 
            // play_btn
            // 
            this.play_btn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.play_btn.FlatAppearance.BorderSize = 3;
            this.play_btn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.play_btn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.play_btn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.play_btn.Font = new System.Drawing.Font("RussellSquare", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.play_btn.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.play_btn.Location = new System.Drawing.Point(32, 570);
            this.play_btn.Name = "play_btn";
            this.play_btn.Size = new System.Drawing.Size(155, 68);
            this.play_btn.TabIndex = 7;
            this.play_btn.Text = "Играть";
            this.play_btn.UseVisualStyleBackColor = false;
            this.play_btn.Visible = false;
            this.play_btn.Click += new System.EventHandler(this.play_btn_Click);
            // 
            // donate_label
            // 
            this.donate_label.AutoSize = true;
            this.donate_label.Cursor = System.Windows.Forms.Cursors.Hand;
            this.donate_label.Font = new System.Drawing.Font("Swis721 BlkCn BT", 15.75F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.donate_label.ForeColor = System.Drawing.Color.Silver;
            this.donate_label.Location = new System.Drawing.Point(240, 29);
            this.donate_label.Name = "donate_label";
            this.donate_label.Size = new System.Drawing.Size(74, 25);
            this.donate_label.TabIndex = 8;
            this.donate_label.Text = "Донат";
            this.donate_label.Visible = false;
            this.donate_label.Click += new System.EventHandler(this.donate_label_Click);
            // 
            // roulette_label
            // 
            this.roulette_label.AutoSize = true;
            this.roulette_label.Cursor = System.Windows.Forms.Cursors.Hand;
            this.roulette_label.Font = new System.Drawing.Font("Swis721 BlkCn BT", 15.75F, System.Drawing.FontStyle.Underline);
            this.roulette_label.ForeColor = System.Drawing.Color.Silver;
            this.roulette_label.Location = new System.Drawing.Point(336, 30);
            this.roulette_label.Name = "roulette_label";
            this.roulette_label.Size = new System.Drawing.Size(76, 25);
            this.roulette_label.TabIndex = 9;
            this.roulette_label.Text = "Кейсы";
            this.roulette_label.Visible = false;
            this.roulette_label.Click += new System.EventHandler(this.roulette_label_Click);
            // 
            // market_label
            // 
            this.market_label.AutoSize = true;
            this.market_label.Cursor = System.Windows.Forms.Cursors.Hand;
            this.market_label.Font = new System.Drawing.Font("Swis721 BlkCn BT", 15.75F, System.Drawing.FontStyle.Underline);
            this.market_label.ForeColor = System.Drawing.Color.Silver;
            this.market_label.Location = new System.Drawing.Point(432, 30);
            this.market_label.Name = "market_label";
            this.market_label.Size = new System.Drawing.Size(87, 25);
            this.market_label.TabIndex = 10;
            this.market_label.Text = "Маркет";
            this.market_label.Visible = false;
            this.market_label.Click += new System.EventHandler(this.market_label_Click);
            // 
            // profile_label
            // 
            this.profile_label.AutoSize = true;
            this.profile_label.Cursor = System.Windows.Forms.Cursors.Hand;
            this.profile_label.Font = new System.Drawing.Font("Swis721 BlkCn BT", 15.75F, System.Drawing.FontStyle.Underline);
            this.profile_label.ForeColor = System.Drawing.Color.Silver;
            this.profile_label.Location = new System.Drawing.Point(538, 30);
            this.profile_label.Name = "profile_label";
            this.profile_label.Size = new System.Drawing.Size(103, 25);
            this.profile_label.TabIndex = 11;
            this.profile_label.Text = "Профиль";
            this.profile_label.Visible = false;
            this.profile_label.Click += new System.EventHandler(this.profile_label_Click);
            // 
            // minimize_btn
            // 
            this.minimize_btn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.minimize_btn.Image = global::TorvaVel.Properties.Resources.minimize_btn;
            this.minimize_btn.Location = new System.Drawing.Point(808, 29);
            this.minimize_btn.Name = "minimize_btn";
            this.minimize_btn.Size = new System.Drawing.Size(24, 24);
            this.minimize_btn.TabIndex = 5;
            this.minimize_btn.TabStop = false;
            this.minimize_btn.Visible = false;
            this.minimize_btn.Click += new System.EventHandler(this.minimize_btn_Click);
            // 
            // close_btn
            // 
            this.close_btn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.close_btn.Image = global::TorvaVel.Properties.Resources.close_btn;
            this.close_btn.Location = new System.Drawing.Point(838, 29);
            this.close_btn.Name = "close_btn";
            this.close_btn.Size = new System.Drawing.Size(24, 24);
            this.close_btn.TabIndex = 4;
            this.close_btn.TabStop = false;
            this.close_btn.Visible = false;
            this.close_btn.Click += new System.EventHandler(this.close_btn_Click);
            // 
            // logo_m
            // 
            this.logo_m.Image = global::TorvaVel.Properties.Resources.logo_m;
            this.logo_m.Location = new System.Drawing.Point(32, 12);
            this.logo_m.Name = "logo_m";
            this.logo_m.Size = new System.Drawing.Size(90, 54);
            this.logo_m.TabIndex = 3;
            this.logo_m.TabStop = false;
            this.logo_m.Visible = false;
            this.logo_m.Click += new System.EventHandler(this.logo_m_Click);
            // 
            // loading
            // 
            this.loading.Image = global::TorvaVel.Properties.Resources.loading_i;
            this.loading.Location = new System.Drawing.Point(434, 370);
            this.loading.Name = "loading";
            this.loading.Size = new System.Drawing.Size(32, 32);
            this.loading.TabIndex = 1;
            this.loading.TabStop = false;
            // 
            // logo_l
            // 
            this.logo_l.Image = global::TorvaVel.Properties.Resources.logo;
            this.logo_l.Location = new System.Drawing.Point(354, 249);
            this.logo_l.Name = "logo_l";
            this.logo_l.Size = new System.Drawing.Size(190, 115);
            this.logo_l.TabIndex = 0;
            this.logo_l.TabStop = false;
            this.logo_l.Click += new System.EventHandler(this.logo_l_Click);
            // 
            // load_progress
            // 
            this.load_progress.Location = new System.Drawing.Point(245, 589);
            this.load_progress.Name = "load_progress";
            this.load_progress.Size = new System.Drawing.Size(599, 23);
            this.load_progress.TabIndex = 12;
            this.load_progress.Visible = false;
            // 
            // text_progress
            // 
            this.text_progress.AutoSize = true;
            this.text_progress.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.text_progress.Location = new System.Drawing.Point(251, 615);
            this.text_progress.Name = "text_progress";
            this.text_progress.Size = new System.Drawing.Size(54, 13);
            this.text_progress.TabIndex = 13;
            this.text_progress.Text = "Загрузка";
            this.text_progress.Visible = false;
            // 
            // browser_host
            // 
            this.browser_host.Location = new System.Drawing.Point(999, 999);
            this.browser_host.Name = "browser_host";
            this.browser_host.Size = new System.Drawing.Size(900, 466);
            this.browser_host.TabIndex = 14;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(37)))), ((int)(((byte)(48)))));
            this.ClientSize = new System.Drawing.Size(900, 650);
            this.ControlBox = false;
            this.Controls.Add(this.text_progress);
            this.Controls.Add(this.load_progress);
            this.Controls.Add(this.profile_label);
            this.Controls.Add(this.market_label);
            this.Controls.Add(this.roulette_label);
            this.Controls.Add(this.donate_label);
            this.Controls.Add(this.play_btn);
            this.Controls.Add(this.minimize_btn);
            this.Controls.Add(this.close_btn);
            this.Controls.Add(this.logo_m);
            this.Controls.Add(this.loading);
            this.Controls.Add(this.logo_l);
            this.Controls.Add(this.browser_host);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Main";
            this.Text = "VelreRia Launcher";
            this.Load += new System.EventHandler(this.Main_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Main_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.minimize_btn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.close_btn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logo_m)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.loading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logo_l)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
