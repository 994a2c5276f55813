namespace DownloadBar {
    partial class LoginForm {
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
            labelUrl = new System.Windows.Forms.Label();
            txtUrl = new System.Windows.Forms.TextBox();
            labelPasta = new System.Windows.Forms.Label();
            txtPasta = new System.Windows.Forms.TextBox();
            btnBaixar = new System.Windows.Forms.Button();
            SuspendLayout();

            // 
            // labelUrl
            // 
            labelUrl.AutoSize = true;
            labelUrl.Location = new System.Drawing.Point(12, 15);
            labelUrl.Name = "labelUrl";
            labelUrl.Text = "URL da playlist:";
            // 
            // txtUrl
            // 
            txtUrl.Location = new System.Drawing.Point(130, 12);
            txtUrl.Name = "txtUrl";
            txtUrl.Size = new System.Drawing.Size(420, 25);
            txtUrl.TabIndex = 0;
            // 
            // labelPasta
            // 
            labelPasta.AutoSize = true;
            labelPasta.Location = new System.Drawing.Point(12, 49);
            labelPasta.Name = "labelPasta";
            labelPasta.Text = "Pasta de destino:";
            // 
            // txtPasta
            // 
            txtPasta.Location = new System.Drawing.Point(130, 46);
            txtPasta.Name = "txtPasta";
            txtPasta.Size = new System.Drawing.Size(420, 25);
            txtPasta.TabIndex = 1;
            // 
            // btnBaixar
            // 
            btnBaixar.Location = new System.Drawing.Point(441, 82);
            btnBaixar.Name = "btnBaixar";
            btnBaixar.Size = new System.Drawing.Size(109, 30);
            btnBaixar.TabIndex = 2;
            btnBaixar.Text = "Baixar";
            btnBaixar.Click += btnBaixar_Click;
            // 
            // LoginForm
            // 
            AcceptButton = btnBaixar;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(564, 124);
            Controls.Add(labelUrl);
            Controls.Add(txtUrl);
            Controls.Add(labelPasta);
            Controls.Add(txtPasta);
            Controls.Add(btnBaixar);
            Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "LoginForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Downloader";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label labelUrl;
        private System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.Label labelPasta;
        private System.Windows.Forms.TextBox txtPasta;
        private System.Windows.Forms.Button btnBaixar;
    }
}
