/*
 * Talks to a scale over a serial port through a short exchange of control bytes and reports each
 * weight through the ZmianaStatusu event. askScale opens the port on first use and sends ENQ; when
 * the scale answers ACK, DC1 is sent back, and the frame after STH is read byte by byte in
 * SerialPortOnDataReceived on the port's event thread. The status field tracks the position in
 * that frame, and six weight characters collect in waga. A parsed weight goes into the row's
 * LastRes, when a row was given, and is raised with the scale number and the posid of the latest
 * request.
 */
using System;
using System.IO.Ports;
using System.Collections;
using System.Globalization;
using System.Text;

namespace RestTest
{
    class SerialScale
    {
        //waga serial 
        private dsZamowienia.WagiRow wagaRow;
        
        public static byte ENQ = 0x05;
        public static byte ACK = 0x06;
        public static byte DC1 = 0x11;
        public static byte DC2 = 0x12;
        public static byte DC3 = 0x13;
        public static byte DC4 = 0x14;
        public static byte SOH = 0x01;
        public static byte STH = 0x02;
        public static byte NAK = 0x15;
        public static byte ETX = 0x03;
        public static byte EOT = 0x04;

        public static byte SOK = 0x30;
        public static byte SBED = 0x31;
        private SerialPort _serialPort;
        public static Hashtable Scales = new Hashtable();

        public class ScaleResoultArgs : EventArgs
        {
            private decimal value;
            private int scaleNumber;
            private string posid;

            public ScaleResoultArgs(decimal _value, int _scaleNumber, string _posid)
            {
                value = _value;
                scaleNumber = _scaleNumber;
                posid = _posid;
            }

            public decimal Value
            {
                get { return value; }
            }

            public int ScaleNumber
            {
                get { return scaleNumber; }
            }

            public string PosId
            {
                get { return posid; }
            }
        }

        public delegate void ScaleChanegeHandler(object sender, ScaleResoultArgs ca);

        public event ScaleChanegeHandler ZmianaStatusu;


        public int Number = 1;
        public int BaudRate = 9600;
        public string Com = "COM1";
        public Parity Parity = Parity.None;
        public int dataBits = 8;
        public StopBits stopBits = StopBits.One;
        /// <summary>
        /// A negative value means no frame is being read; 0 and above count the bytes read since
        /// STH.
        /// </summary>
        private int status = -3;
        private byte[] waga = new byte[6];

        public SerialScale()
        {
        }

        /// <summary>
        /// Takes the port and scale number from the row and keeps the row so each result can be
        /// stored in LastRes.
        /// </summary>
        public SerialScale(dsZamowienia.WagiRow wRow)
        {
            wagaRow = wRow;

            Com = wRow.Port;
            Number = wRow.ScaleNumber;
        }

        /// <summary>
        /// Builds the port from the current Com, BaudRate, Parity, dataBits and stopBits, and
        /// attaches the DataReceived handler before calling Open.
        /// </summary>
        public void start()
        {
            try
            {
                _serialPort = new SerialPort(Com, BaudRate, Parity, dataBits, stopBits);
                _serialPort.DataReceived += SerialPortOnDataReceived;
                _serialPort.Open();
                _serialPort.DtrEnable = true;
                _serialPort.RtsEnable = true;

            }
            catch
            {
                // The failure goes to the caller, and the next request builds the port again
                // from Com.
                _serialPort = null;
                throw;
            }
        }

        /// <summary>
        /// Writes one byte only when the port is open; a write error is swallowed, so a failed
        /// request shows up only as a missing reply.
        /// </summary>
        private void sendHex(byte hex)
        {
            if (_serialPort != null && _serialPort.IsOpen)
            {
                try
                {
                    var buffer = new[]{hex};

                    _serialPort.Write(buffer, 0, 1);
                }
                catch
                {
                }
            }
        }

        public void close()
        {
            if (_serialPort != null && _serialPort.IsOpen)
            {
                try
                {
                    _serialPort.Close();
                }
                catch
                {
                }
            }
        }

        private string posid;
        private byte lastSend;
        private byte lastRecive;

        /// <summary>
        /// Opens the port if needed and sends ENQ; the reply arrives later through ZmianaStatusu
        /// with the posid given here. A port that cannot be opened throws here.
        /// </summary>
        public void askScale(string _posid)
        {
            posid = _posid;

            if (_serialPort == null)
            { 
                start();
            }
            else if (!_serialPort.IsOpen)
            {
                // A port that is missing or busy is the caller's error, not a silent request.
                _serialPort.Open();
            }

            sendHex(ENQ);
        }

        private void SerialPortOnDataReceived(object sender, SerialDataReceivedEventArgs serialDataReceivedEventArgs)
        {
            // One DataReceived event can cover several bytes, so every buffered byte is read here;
            // an exception on a byte is swallowed and the loop goes on.
            while (_serialPort.BytesToRead > 0)
            {
                try
                {
                    byte received = (byte)_serialPort.ReadByte();

                    // ACK answers the ENQ: DC1 is sent back, and status -1 ignores bytes until STH
                    // arrives.
                    if (received == ACK)
                    {
                        sendHex(DC1);
                        status = -1;
                    }
                    else if (received == STH)
                    {
                        status = 0;
                    }
                    else if (status >= 0)
                    {
                        // Trace after STH: the first two bytes only move status from 0 to 2, bytes
                        // three to eight fill waga[0] to waga[5], and the ninth byte triggers
                        // parsing and is itself discarded.
                        if (status >= 2 && status < 8)
                        {
                            waga[status - 2] = received;
                        }
                        else if (status == 8)
                        {
                            // Status is reset before parsing, so the frame ends even if parsing
                            // fails; after a successful parse, the status++ below leaves it at -2,
                            // still outside a frame.
                            status = -3;
                            // For example, the six characters "01.250" parse to the value 1.250.
                            string text = Encoding.Default.GetString(waga);
                            decimal value = 0;
                            try
                            {
                                // Invariant culture makes '.' the decimal separator whatever the
                                // system locale.
                                value = decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                // Text that does not parse (an overload or unstable marker) is no
                                // weight: the frame is dropped, nothing is stored or reported.
                                continue;
                            }

                            if (wagaRow != null)
                            {
                                wagaRow.LastRes = value;
                            }

                            // This runs on the serial port's event thread, so a subscriber that
                            // updates controls has to marshal the call to the UI thread, as
                            // ScaleForm does.
                            ZmianaStatusu.Invoke(this, new ScaleResoultArgs(value, Number, posid));
                            waga = new byte[6];
                        }
                        status++;
                    }
                }
                catch
                {
                }
            }
        }
    }
}
