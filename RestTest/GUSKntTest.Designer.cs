namespace RestTest
{
    partial class GUSKntTest
    {
        private System.Windows.Forms.TextBox tNIP;
        private System.Windows.Forms.Button bPobierz;
        private System.Windows.Forms.TextBox tNazwa;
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
            this.tNIP = new System.Windows.Forms.TextBox();
            this.bPobierz = new System.Windows.Forms.Button();
            this.tNazwa = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tNIP
            // 
            this.tNIP.Location = new System.Drawing.Point(75, 12);
            this.tNIP.Name = "tNIP";
            this.tNIP.Size = new System.Drawing.Size(260, 22);
            this.tNIP.TabIndex = 0;
            // 
            // bPobierz
            // 
            this.bPobierz.Location = new System.Drawing.Point(75, 40);
            this.bPobierz.Name = "bPobierz";
            this.bPobierz.Size = new System.Drawing.Size(260, 23);
            this.bPobierz.TabIndex = 1;
            this.bPobierz.Text = "button1";
            this.bPobierz.UseVisualStyleBackColor = true;
            this.bPobierz.Click += new System.EventHandler(this.bPobierz_Click);
            // 
            // tNazwa
            // 
            this.tNazwa.Location = new System.Drawing.Point(75, 69);
            this.tNazwa.Name = "tNazwa";
            this.tNazwa.Size = new System.Drawing.Size(260, 22);
            this.tNazwa.TabIndex = 2;
            // 
            // GUSKntTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 530);
            this.Controls.Add(this.tNazwa);
            this.Controls.Add(this.bPobierz);
            this.Controls.Add(this.tNIP);
            this.Name = "GUSKntTest";
            this.Text = "GUSKntTest";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
