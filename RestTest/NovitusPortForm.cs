/*
 * Shows a modal dialog where the user picks a connection setting, either a serial port name or a
 * TCP/IP connection string, and returns it as text. Callers use the static getPortConf, which
 * shows the form, waits for it to close and returns Res. The button handlers fill or clear Res
 * before closing, and an empty result means nothing was chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
namespace RestTest
{
    public class NovitusPortForm : Form
    {
        private ComboBox comboBox1;
        private GroupBox groupBox1;
        private NumericUpDown nudPort;
        private Label label1;
        private Button button1;
        private TextBox textBox1;
        private RadioButton rTCP;
        private RadioButton rbCom;
        private Button button2;
        /// <summary>
        /// Starts empty and stays empty unless the set button runs with an option checked.
        /// </summary>
        public string Res = "";
        private IContainer components = null;
        public NovitusPortForm()
        {
            InitializeComponent();
            // The port list is read once, so ports attached later don't appear.
            var ports = SerialPort.GetPortNames();
            foreach (var item in ports)
                comboBox1.Items.Add(item);
        }
        public static string getPortConf()
        {
            using (NovitusPortForm form = new NovitusPortForm())
            {
                // Blocks until the form closes; closing via the window frame leaves Res empty, like
                // cancelling.
                form.ShowDialog();
                return form.Res;
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // With neither option checked, Res stays empty, but the dialog still closes.
            if (rbCom.Checked)
                this.Res = comboBox1.Text;
            else if (rTCP.Checked)
            {
                // Yields e.g. "PortName=TCP/IP;Host=<text
                // box>;Port=6001;ConnectionTimeout=10000;Timeout=10000"; the int cast keeps the
                // port whole.
                this.Res = "PortName=TCP/IP;Host=" + textBox1.Text + ";Port=" + (int)nudPort.Value + ";ConnectionTimeout=10000;Timeout=10000";
            }
            this.Close();
        }
        private void button2_Click(object sender, EventArgs e)
        {
            // Cancel always yields an empty result, matching a close via the window frame.
            this.Res = "";
            this.Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// nudPort accepts 0 to 1000000 and starts at 6001.
        /// </summary>
        private void InitializeComponent()
        {
            comboBox1 = new ComboBox();
            groupBox1 = new GroupBox();
            rbCom = new RadioButton();
            rTCP = new RadioButton();
            textBox1 = new TextBox();
            button1 = new Button();
            label1 = new Label();
            nudPort = new NumericUpDown();
            button2 = new Button();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)nudPort).BeginInit();
            this.SuspendLayout();
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new Point(125, 15);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(121, 21);
            comboBox1.TabIndex = 0;
            groupBox1.Controls.Add(button2);
            groupBox1.Controls.Add(nudPort);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(textBox1);
            groupBox1.Controls.Add(rTCP);
            groupBox1.Controls.Add(rbCom);
            groupBox1.Controls.Add(comboBox1);
            groupBox1.Location = new Point(12, 5);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(252, 151);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "groupBox1";
            rbCom.AutoSize = true;
            rbCom.Location = new Point(6, 19);
            rbCom.Name = "rbCom";
            rbCom.Size = new Size(99, 17);
            rbCom.TabIndex = 1;
            rbCom.TabStop = true;
            rbCom.Text = "Port Szeregowy";
            rbCom.UseVisualStyleBackColor = true;
            rTCP.AutoSize = true;
            rTCP.Location = new Point(6, 58);
            rTCP.Name = "rTCP";
            rTCP.Size = new Size(61, 17);
            rTCP.TabIndex = 2;
            rTCP.TabStop = true;
            rTCP.Text = "TCP/IP";
            rTCP.UseVisualStyleBackColor = true;
            textBox1.Location = new Point(89, 55);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(157, 20);
            textBox1.TabIndex = 3;
            button1.Location = new Point(101, 122);
            button1.Name = "button1";
            button1.Size = new Size(145, 23);
            button1.TabIndex = 4;
            button1.Text = "Ustaw";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            label1.AutoSize = true;
            label1.Location = new Point(57, 78);
            label1.Name = "label1";
            label1.Size = new Size(25, 13);
            label1.TabIndex = 5;
            label1.Text = "port";
            nudPort.Location = new Point(125, 76);
            nudPort.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            nudPort.Name = "nudPort";
            nudPort.Size = new Size(120, 20);
            nudPort.TabIndex = 6;
            nudPort.Value = new decimal(new int[] {
            6001,
            0,
            0,
            0});
            button2.Location = new Point(7, 122);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 7;
            button2.Text = "Anuluj";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(286, 172);
            Controls.Add(groupBox1);
            Name = "NovitusPortForm";
            Text = "NovitusPortForm";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)nudPort).EndInit();
            this.ResumeLayout(false);
        }
    }
}
