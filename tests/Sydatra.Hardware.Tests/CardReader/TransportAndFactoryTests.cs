/*
 * Covers the serial layer under the card readers. Both transport factories are run against a
 * PtyDevice for writing, reading and timing out. The stream transport's handshake mapping is read
 * from its private port. The DI extension methods are checked to register the matching factory,
 * and CardReaderFactory is checked to build one reader class per supported CardReaderType and to
 * refuse the rest.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Sydatra.Hardware.CardReader;
using Sydatra.Hardware.SerialPort;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.CardReader
{
    public class TransportAndFactoryTests
    {
        /// <summary>
        /// Each factory gets its own port name, so the two theory cases open separate devices.
        /// </summary>
        public static IEnumerable<object[]> Factories => new[]
        {
            new object[] { new SerialTransportFactory(), "COM30" },
            new object[] { new SerialPortStreamTransportFactory(), "COM31" },
        };

        [Theory]
        [MemberData(nameof(Factories))]
        public void TransportWritesAndReadsOverPty(ISerialTransportFactory factory, string port)
        {
            using var device = new PtyDevice(port);
            // TimeOut 500 bounds how long the final empty read waits before it throws.
            using var transport = factory.Create(new ReaderSettings { PortName = port, TimeOut = 500 });

            transport.Write(new byte[] { 0x01, 0x02, 0x03 });
            Assert.Equal(new byte[] { 0x01, 0x02, 0x03 }, new[] { device.ReadByte(), device.ReadByte(), device.ReadByte() });

            device.Write(0xAA, 0x55);
            var buffer = new byte[16];
            var received = new List<byte>();
            // Read may return fewer bytes than were sent, so the loop gathers until both have
            // arrived, keeping only the count Read returned from the reused buffer.
            while (received.Count < 2)
                received.AddRange(buffer.Take(transport.Read(buffer)));
            Assert.Equal(new byte[] { 0xAA, 0x55 }, received);

            // With nothing left to read, Read throws TimeoutException rather than returning zero.
            Assert.Throws<TimeoutException>(() => transport.Read(buffer));
            // Disposing here and again at the end of the using declaration requires that a second
            // Dispose does not throw.
            transport.Dispose();
        }

        [Theory]
        [InlineData(System.IO.Ports.Handshake.None, RJCP.IO.Ports.Handshake.None)]
        [InlineData(System.IO.Ports.Handshake.XOnXOff, RJCP.IO.Ports.Handshake.XOn)]
        [InlineData(System.IO.Ports.Handshake.RequestToSend, RJCP.IO.Ports.Handshake.Rts)]
        [InlineData(System.IO.Ports.Handshake.RequestToSendXOnXOff, RJCP.IO.Ports.Handshake.RtsXOn)]
        public void SerialPortStreamTransportSetsTheHandshakeAsked(System.IO.Ports.Handshake asked, RJCP.IO.Ports.Handshake expected)
        {
            using var transport = new SerialPortStreamTransportFactory().Create(new ReaderSettings { PortName = "COM31", Handshake = asked });
            // The handshake is not exposed, so the private _port field is read by reflection;
            // renaming that field breaks this test.
            var port = (RJCP.IO.Ports.SerialPortStream)typeof(SerialPortStreamTransport).GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(transport)!;
            Assert.Equal(expected, port.Handshake);
        }

        [Fact]
        public void DependencyInjectionRegistersEachTransportFactory()
        {
            // A fresh ServiceCollection on every call keeps the two registrations from seeing each
            // other.
            ISerialTransportFactory Resolve(Func<IServiceCollection, IServiceCollection> add) =>
                add(new ServiceCollection()).BuildServiceProvider().GetRequiredService<ISerialTransportFactory>();

            Assert.IsType<SerialTransportFactory>(Resolve(s => s.AddDefaultSerialTransport()));
            Assert.IsType<SerialPortStreamTransportFactory>(Resolve(s => s.AddSerialPortStreamTransportFactory()));
        }

        [Theory]
        [InlineData(CardReaderType.Winscard, typeof(WinscardCardReader))]
        [InlineData(CardReaderType.Uhf, typeof(UhfRRU9816Reader))]
        [InlineData(CardReaderType.CFRU5102, typeof(CFRU5102Reader))]
        [InlineData(CardReaderType.SerialPort, typeof(SerialPortCardReader))]
        public void CardReaderFactoryCreatesEachReaderType(CardReaderType type, Type expected)
        {
            // NullLoggerFactory lets the readers log to nothing.
            ICardReaderFactory factory = new CardReaderFactory(new SerialTransportFactory(), NullLoggerFactory.Instance);
            var settings = new ReaderSettings { CardReaderType = type, PortName = "COM36" };
            Assert.True(factory.CanCreate(settings));
            using var reader = factory.Create(settings);
            Assert.IsType(expected, reader);
            reader.Dispose();
        }

        [Fact]
        public void CardReaderFactoryRefusesTypesItHasNoReaderFor()
        {
            ICardReaderFactory factory = new CardReaderFactory(new SerialTransportFactory(), NullLoggerFactory.Instance);
            var settings = new ReaderSettings { CardReaderType = CardReaderType.Keyboard };
            Assert.False(factory.CanCreate(settings));
            // Create throws NotSupportedException for the same settings that CanCreate rejects,
            // here Keyboard.
            Assert.Throws<NotSupportedException>(() => factory.Create(settings));
        }
    }
}
