/*
 * Dialog for querying a serial scale by hand: the user picks one of the ports found on load,
 * presses a button to send a weight request, and the weight that comes back is shown in the
 * numeric field. The scale raises its result on the serial port's event thread, so the handler
 * re-posts itself to the UI thread with BeginInvoke before it touches the control. Closing the
 * form closes the port and drops the scale.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace RestTest
{
    class ScaleForm : Form
    {
        private ComboBox comboBox1;
        private Button button1;
        private Button button2;
        private NumericUpDown numericUpDown1;

        /// <summary>
        /// Shows the dialog modally and disposes it once it is closed.
        /// </summary>
        public static void runScale()
        {
            using (ScaleForm form = new ScaleForm())
            {
                form.ShowDialog();
            }
        }

        public SerialScale scale = new SerialScale();

        public ScaleForm()
        {
            InitializeComponent();
            scale.ZmianaStatusu += scale_ZmianaStatusu;
        }

        private void scale_ZmianaStatusu(object sender, SerialScale.ScaleResoultArgs ca)
        {
            if (InvokeRequired) // this is worker thread
            {
                BeginInvoke(new MethodInvoker(delegate {
                scale_ZmianaStatusu(sender, ca);}));
            }
            else
            {
                // NumericUpDown throws if the value is outside its Minimum/Maximum range, so the
                // range set in InitializeComponent holds every six-character weight text.
                numericUpDown1.Value = ca.Value;    
            }
        }

        private void ScaleForm_Load(object sender, System.EventArgs e)
        {
            // Get the names of each available serial port on the system.
            string[] ports = SerialPort.GetPortNames();

            // Add each port name to the ComboBox.
            foreach (string port in ports)
            {
                comboBox1.Items.Add(port);
            }
        }

        private void SerialPortOnDataReceived(object sender, SerialDataReceivedEventArgs serialDataReceivedEventArgs)
        {
            if (InvokeRequired) {
                BeginInvoke(new MethodInvoker(delegate {
                SerialPortOnDataReceived(sender, serialDataReceivedEventArgs);}));
            } else {
                
            }
        }

        /// <summary>
        /// The numeric field keeps four decimals and spans -99999 to 999999; the sign bit in the
        /// last int of the Minimum array makes that bound negative.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(54, 12);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 21);
            this.comboBox1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(54, 39);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(121, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Zapytaj o wage";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(54, 68);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(121, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Zamknij";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.DecimalPlaces = 4;
            this.numericUpDown1.Location = new System.Drawing.Point(55, 97);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            99999,
            0,
            0,
            -2147483648});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown1.TabIndex = 3;
            // 
            // ScaleForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.comboBox1);
            this.Name = "ScaleForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScaleForm_FormClosing);
            this.Load += new System.EventHandler(this.ScaleForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);

        }

        private void ScaleForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            scale.close();
            scale = null;
        }

        /// <summary>
        /// Only closes the port; the form stays open, and a later request reopens the same port
        /// object.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e)
        {
            scale.close();
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Com is read only when the scale builds its port, which happens on the first request.
            scale.Com = comboBox1.Text;
            try
            {
                scale.askScale("");
            }
            catch (System.Exception ex)
            {
                // A missing or busy port is shown, so the user can pick another one.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
