using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RestTest;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The scale's line is the pty pair that test.sh starts (SCALE_PORT for the program, SCALE_DEVICE for
    /// the scale's side). Mono's SerialPort never raises DataReceived, so the test raises SerialScale's
    /// handler as the framework does on Windows once the bytes are there.
    /// </summary>
    public class SerialScaleTests
    {
        /// <summary>
        /// Reflection flags for private instance members; the tests reach SerialScale's own port
        /// field and its DataReceived handler.
        /// </summary>
        static readonly BindingFlags Prywatne = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void HandshakeThenFrameGivesTheWeight()
        {
            dsZamowienia ds = new dsZamowienia();
            dsZamowienia.WagiRow row = ds.Wagi.NewWagiRow();
            row.Port = Environment.GetEnvironmentVariable("SCALE_PORT");
            row.ScaleNumber = 3;
            ds.Wagi.AddWagiRow(row);
            SerialScale scale = new SerialScale(row);
            List<SerialScale.ScaleResoultArgs> wyniki = new List<SerialScale.ScaleResoultArgs>();
            scale.ZmianaStatusu += (s, a) => wyniki.Add(a);

            // ReadTimeout makes ReadByte throw TimeoutException after 3 s, so a missing reply
            // fails the test instead of hanging it.
            using (SerialPort waga = new SerialPort(Environment.GetEnvironmentVariable("SCALE_DEVICE"), 9600))
            {
                waga.ReadTimeout = 3000;
                waga.Open();
                // askScale opens the handshake: the program sends ENQ, the scale answers ACK, the
                // program sends DC1, and only then does the scale send a weight frame.
                scale.askScale("K1");
                Assert.Equal(SerialScale.ENQ, (byte)waga.ReadByte());

                Przyslij(scale, waga, SerialScale.ACK);
                Assert.Equal(SerialScale.DC1, (byte)waga.ReadByte());

                Przyslij(scale, waga, Ramka("01.250"));
                Assert.Single(wyniki);
                Assert.Equal(1.250m, wyniki[0].Value);
                Assert.Equal(3, wyniki[0].ScaleNumber);
                Assert.Equal("K1", wyniki[0].PosId);
                Assert.Equal(1.250m, row.LastRes);

                // A malformed frame raises no event and leaves LastRes at the previous weight.
                Przyslij(scale, waga, Ramka("0x.2,5"));
                Assert.Single(wyniki);
                Assert.Equal(1.250m, row.LastRes);

                Przyslij(scale, waga, Ramka("02.500"));
                Assert.Equal(2, wyniki.Count);
                Assert.Equal(2.5m, wyniki[1].Value);
            }
            scale.close();
        }

        [Fact]
        public void ScaleFormShowsWeightsPast0To100AndAMissingPortIsAnError()
        {
            using (ScaleForm okno = new ScaleForm())
            {
                NumericUpDown pole = okno.Controls.OfType<NumericUpDown>().Single();
                foreach (decimal w in new[] { 150.25m, -1.5m })
                {
                    // Weights above 100 and below 0 must land in the NumericUpDown unchanged; its
                    // Value setter throws outside Minimum..Maximum, so the range has to cover
                    // them.
                    typeof(ScaleForm).GetMethod("scale_ZmianaStatusu", Prywatne).Invoke(okno, new object[] { okno.scale, new SerialScale.ScaleResoultArgs(w, 1, "") });
                    Assert.Equal(w, pole.Value);
                }
                // A device path that doesn't exist makes askScale throw; any exception type
                // passes.
                okno.scale.Com = "/brak/ttyWaga";
                Assert.ThrowsAny<Exception>(() => okno.scale.askScale(""));
            }
        }

        static byte[] Ramka(string weight)
        {
            // Frame layout is STH, SOK, a space, the ASCII weight text, then ETX, so "01.250"
            // gives 10 bytes.
            List<byte> b = new List<byte> { SerialScale.STH, SerialScale.SOK, 0x20 };
            b.AddRange(Encoding.ASCII.GetBytes(weight));
            b.Add(SerialScale.ETX);
            return b.ToArray();
        }

        static void Przyslij(SerialScale scale, SerialPort waga, params byte[] bytes)
        {
            SerialPort port = (SerialPort)typeof(SerialScale).GetField("_serialPort", Prywatne).GetValue(scale);
            waga.Write(bytes, 0, bytes.Length);
            // Polls every 20 ms for up to 150 rounds (3 s) until the program's port holds at least
            // as many bytes as were written.
            for (int i = 0; i < 150 && port.BytesToRead < bytes.Length; i++)
                Thread.Sleep(20);
            // Passes the program's port as sender and null event args.
            typeof(SerialScale).GetMethod("SerialPortOnDataReceived", Prywatne).Invoke(scale, new object[] { port, null });
        }
    }
}
