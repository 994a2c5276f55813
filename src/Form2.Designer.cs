namespace Downloader {
    partial class Form2 {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form2));
            txtProgress = new System.Windows.Forms.TextBox();
            btnCancel = new System.Windows.Forms.Button();
            labelMusicaAtual = new System.Windows.Forms.Label();
            listBoxMusicasBaixadas = new System.Windows.Forms.ListBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();

            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();

            // 
            // txtProgress
            // 
            txtProgress.BackColor = System.Drawing.SystemColors.WindowFrame;
            txtProgress.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtProgress.ForeColor = System.Drawing.SystemColors.Window;
            txtProgress.Location = new System.Drawing.Point(13, 46);
            txtProgress.Multiline = true;
            txtProgress.Name = "txtProgress";
            txtProgress.Size = new System.Drawing.Size(1104, 57);
            txtProgress.TabIndex = 0;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.SystemColors.HotTrack;
            btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCancel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            btnCancel.Location = new System.Drawing.Point(1008, 537);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(109, 30);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Concluir";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnCancel_Click;
            // 
            // labelMusicaAtual
            // 
            labelMusicaAtual.AutoSize = true;
            labelMusicaAtual.ForeColor = System.Drawing.SystemColors.Control;
            labelMusicaAtual.Location = new System.Drawing.Point(12, 14);
            labelMusicaAtual.Name = "labelMusicaAtual";
            labelMusicaAtual.Size = new System.Drawing.Size(84, 17);
            labelMusicaAtual.TabIndex = 0;
            labelMusicaAtual.Text = "Música atual:";
            // 
            // listBoxMusicasBaixadas
            // 
            listBoxMusicasBaixadas.BackColor = System.Drawing.SystemColors.WindowFrame;
            listBoxMusicasBaixadas.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listBoxMusicasBaixadas.ForeColor = System.Drawing.SystemColors.Window;
            listBoxMusicasBaixadas.FormattingEnabled = true;
            listBoxMusicasBaixadas.Location = new System.Drawing.Point(12, 109);
            listBoxMusicasBaixadas.Name = "listBoxMusicasBaixadas";
            listBoxMusicasBaixadas.Size = new System.Drawing.Size(1104, 425);
            listBoxMusicasBaixadas.TabIndex = 0;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new System.Drawing.Point(921, 8);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(194, 28);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 5;
            pictureBox1.TabStop = false;
            // 
            // Form2
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            ClientSize = new System.Drawing.Size(1128, 578);
            Controls.Add(btnCancel);
            Controls.Add(listBoxMusicasBaixadas);
            Controls.Add(pictureBox1);
            Controls.Add(labelMusicaAtual);
            Controls.Add(txtProgress);
            Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "Form2";
            Load += Form2_Load;
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
