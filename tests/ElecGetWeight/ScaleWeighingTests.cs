using System.IO;
using System.Reflection;
using ElecGetWeight.BaseGetWeight;
using Models.DeviceModels;
using Xunit;

namespace Tests.ElecGetWeight
{
    /// <summary>
    /// Mono cannot open a pseudo-terminal as a serial port on this kernel (the modem-line ioctl fails), so serial
    /// frames go to the parser the way the port reader hands them on: one decoded chunk per call.
    /// </summary>
    public class ScaleWeighingTests
    {
        static readonly MethodInfo getBalWeight = typeof(ElecGetWeightUnit).GetMethod("GetBalWeight", BindingFlags.NonPublic | BindingFlags.Instance);

        static ElecGetWeightUnit SerialScale(string name)
        {
            // PortType "1" (simulated scale) sets the scale model without opening a port.
            var scale = new ElecGetWeightUnit(new ElectronicParam { ElecName = name, ElecPort = "COM1", ElecBaud = "9600", PortType = "1", GetWeightStabilizeMode = "0" });
            scale.InitElecDev();
            return scale;
        }

        /// <summary>The first reading the parser returns while the chunks keep arriving in turn, or null.</summary>
        static decimal? Read(ElecGetWeightUnit scale, params string[] chunks)
        {
            for (int i = 0; i < 4; i++)
            {
                object[] args = { chunks[i % chunks.Length], 0m };
                if ((int)getBalWeight.Invoke(scale, args) > 0)
                {
                    return (decimal)args[1];
                }
            }
            return null;
        }

        [Fact]
        public void SerialFramesOfTwoFormatsGiveTheWeight()
        {
            Assert.Equal(1.25m, Read(SerialScale("顶尖PBX"), "\x01\x02S 01.250kg\x03\x04"));
            Assert.Equal(2m, Read(SerialScale("衡顶PC秤"), "\r02000"));
        }

        [Fact]
        public void UnstableOrMalformedFrameIsRefused()
        {
            Assert.Null(Read(SerialScale("顶尖PBX"), "\x01\x02U 01.250kg\x03\x04"));
            Assert.Null(Read(SerialScale("衡顶PC秤"), "\r0x,0?"));
        }

        [Fact]
        public void DahuaFrameSplitOverTwoReadsIsJoinedAndAnUnparseableOneGivesNoReading()
        {
            // the scale repeats <CR>03210 (grams); the port hands each frame over in two chunks, split anywhere
            foreach (string model in new[] { "大华ACS-30AB", "大华ACS-30AB2019", "衡顶PC秤" })
            {
                Assert.Equal(3.21m, Read(SerialScale(model), "\r032", "10"));
                Assert.Equal(3.21m, Read(SerialScale(model), "\r0321", "0"));
                Assert.Null(Read(SerialScale(model), "\r0x,0?"));
            }
            // 15AB sends six digits: <CR>012500 is 12.5
            Assert.Equal(12.5m, Read(SerialScale("大华ACS-15AB"), "\r012", "500"));
            Assert.Equal(12.5m, Read(SerialScale("大华ACS-15AB"), "\r0125", "00"));
            Assert.Null(Read(SerialScale("大华ACS-15AB"), "\r0x,0?"));
            // 30AB5位秤 sends 01250 kg<CR><LF>, grams before the space: whole, split anywhere, or after a frame's tail
            foreach (string[] chunks in new[] { new[] { "01250 kg\r\n" }, new[] { "0125", "0 kg\r\n" }, new[] { "01250", " kg\r\n" }, new[] { "01250 kg", "\r\n" }, new[] { "kg\r\n", "01250 kg\r\n", "01250 kg\r\n" } })
            {
                Assert.Equal(1.25m, Read(SerialScale("大华ACS-30AB5位秤"), chunks));
            }
            Assert.Null(Read(SerialScale("大华ACS-30AB5位秤"), "0x,50 kg\r\n"));
        }

        [Fact]
        public void ShortOrShiftedChunksAreReadOrRefusedWithoutThrowing()
        {
            Assert.Null(Read(SerialScale("大华ACS"), "12"));
            // 友声 sends =05.2100 (12.5 reversed) and 建宇 =05.21000; "=" need not come first
            Assert.Equal(12.5m, Read(SerialScale("友声ACS15A"), "\x02=05.2100"));
            Assert.Null(Read(SerialScale("友声ACS15A"), "=05.2"));
            Assert.Null(Read(SerialScale("建宇XK3190"), "=05.21"));
            // AMPT sends ST,GS,+001.250kg; a chunk cut short is no reading
            Assert.Null(Read(SerialScale("AMPT安普特"), "ST,GS,+001"));
            // CAS8 sends grams after LF CR; the 8 digits may come in the next chunk
            Assert.Equal(1.25m, Read(SerialScale("凯士CAS8"), "\n\r", "00001250"));
            // VIVA: status "0" at index 4, weight at 6 to 10, then ETX, which may come in a short chunk
            // (the buffer, shared by all units, was emptied by CAS8's reading)
            Assert.Equal(1.25m, Read(SerialScale("托利多VIVA"), "\u000202\u001b0\u001b1.25", "0\x03"));
        }

        static ElecGetWeightUnit DllScale()
        {
            var scale = new ElecGetWeightUnit(new ElectronicParam { ElecName = "容大S1/Y系列", ElecPort = "COM3", ElecBaud = "9600", ElecInitDLL = "1", WeightUnit = "斤" });
            Assert.True(scale.DllInitElecDev());
            return scale;
        }

        [Fact]
        public void DllScaleWeightIsConvertedOnceOnEveryRead()
        {
            var scale = DllScale();
            File.WriteAllText("pcboxdllv1.scale", "1250 1");
            WeightData first = scale.ElecGetWeightDll();
            Assert.True(first.WeightSuccess);
            Assert.Equal(2.5m, first.ProductsWeight);
            // the load moves: an unstable reading is no weight, not the last stable one again
            File.WriteAllText("pcboxdllv1.scale", "1250 0");
            WeightData moving = scale.ElecGetWeightDll();
            Assert.False(moving.WeightSuccess);
            Assert.Equal(0m, moving.ProductsWeight);
            // another view model's unit with its own settings leaves this one's alone
            new ElecGetWeightUnit(new ElectronicParam { ElecName = "容大S1/Y系列", WeightUnit = "千克" });
            File.WriteAllText("pcboxdllv1.scale", "1250 1");
            Assert.Equal(2.5m, scale.ElecGetWeightDll().ProductsWeight);
            File.Delete("pcboxdllv1.scale");
            scale.DllAutocloseElecDev();
        }

        [Fact]
        public void TareAndZeroAreSentToTheScale()
        {
            File.Delete("pcboxdllv1.log");
            var scale = DllScale();
            scale.ElecDecTare();
            scale.ElecZero();
            Assert.Equal("tare\nzero\n", File.ReadAllText("pcboxdllv1.log"));
            scale.DllAutocloseElecDev();
        }
    }
}
