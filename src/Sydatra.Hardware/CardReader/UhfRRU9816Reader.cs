/*
 * Talks to an RRU9816 UHF reader over a serial transport with raw command frames, where each reply
 * begins with a length byte that ReadTillEnd uses to know when the reply is complete. A selection
 * first sends the InitValues setup sequence, then an EPC inventory (GetEpc), and unless OnlyEpc is
 * set, a TID read addressed to that EPC (GetTid) whose frame gets a CRC from AddCrc. Replies of
 * unexpected length go to GetErrorDescription, which throws in every branch and maps the reader's
 * no-card replies to CardNotFound. _haltedCard holds an EPC from Halt or SelectCard so the same
 * tag can be skipped later, while write and authorization throw and read returns an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sydatra.Hardware.CRC;
using Sydatra.Hardware.SerialPort;
using Microsoft.Extensions.Logging;

namespace Sydatra.Hardware.CardReader
{
    /// <summary>
    /// Предоставляет функции для работы с ридером RRU9816 
    /// </summary>
    public class UhfRRU9816Reader : HardwareBase, ICardReader
    {
        private readonly ICardReaderSettings _settings;
        private readonly ISerialPortTransport _port;

        private ILogger _logger;
        /// <summary>
        /// EPC to skip when readHaltedCard is false. Halt and SelectCard set it, and failed reads
        /// clear it.
        /// </summary>
        private byte[] _haltedCard;
        private bool _disposed;

        public UhfRRU9816Reader(ICardReaderSettings settings, ISerialPortTransport port,
            ILoggerFactory factory)
        {
            if (settings == null) throw new ArgumentNullException("settings");

            if (port == null) throw new ArgumentNullException("port");

            if (factory == null) throw new ArgumentNullException("factory");

            _settings = settings;
            _port = port;
            _logger = factory.CreateLogger(this.GetType());
        }

        /// <inheritdoc />
        public bool ReadWriteSupported => false;

        /// <summary>
        /// Sends the fixed setup frames in order and reads each reply fully before the next write,
        /// so replies do not mix. Any failure, including a ReadingError from ReadTillEnd, is
        /// rethrown as ConnectionError. Runs at the start of every SelectCard and SelectCardAsync
        /// call.
        /// </summary>
        private void InitValues()
        {
            try
            {
                _port.Write(new byte[] { 0x05, 0x00, 0x24, 0x00, 0x25, 0x29 });
                ReadTillEnd(); //Power off 

                _port.Write(new byte[] { 0x05, 0x00, 0x2f, 0x00, 0x8d, 0xcd });
                ReadTillEnd(); //Enable antenae

                _port.Write(new byte[] { 0x06, 0x00, 0x22, 0x4c, 0x08, 0x1d, 0xde });
                ReadTillEnd(); //Set RF 

                _port.Write(new byte[] { 0x05, 0x00, 0x28, 0x05, 0x28, 0xd7 });
                ReadTillEnd(); //Power on max

                //Set radio power 
                _port.Write(new byte[] { 0x05, 0x00, 0x25, 0x0a, 0xa7, 0x9f });
                ReadTillEnd();

                _port.Write(new byte[] { 0x05, 0x00, 0x40, 0x00, 0x10, 0x2b });
                ReadTillEnd(); //Settings output GPIO
            }
            catch (Exception e)
            {
                throw new CardReaderException(
                    new[] { new ErrorDescriptor(Error.ConnectionError, e.Message) }, e.Message, e);
            }
        }

        private byte[] ReadTillEnd()
        {
            var result = new List<byte>();
            var data = new byte[64];
            // The first read is outside the try, so a timeout here propagates as a plain
            // TimeoutException, while timeouts on later reads become ReadingError.
            var readed = _port.Read(data);

            result.AddRange(data.Take(readed));

            // The length byte excludes itself, so reading continues until length+1 bytes are
            // collected. Example: a reply starting with 0x05 needs 6 bytes; if the first read
            // returned 4, further reads follow.
            var readSize = Convert.ToInt32(result[0]);
            while (readed < readSize + 1)
            {
                try
                {
                    var read = _port.Read(data);
                    result.AddRange(data.Take(read));
                    readed += read;
                }
                catch (TimeoutException ex)
                {
                    throw new CardReaderException(
                        new[] { new ErrorDescriptor(Error.ReadingError, ex.Message) }, ex.Message, ex);
                }
            }
            
            // Any extra bytes that arrived in the same read as the reply's end are kept in the
            // result.
            return result.ToArray();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The port is disposed only on the first Dispose(true); the base implementation is
            // called every time.
            if (disposing && !_disposed)
            {
                _disposed = true;
                _port?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Чтение Epc карты
        /// </summary>
        /// <returns>Серийный номер карты</returns>
        private byte[] GetEpc()
        {
            _port.Write(new byte[] { 0x09, 0x00, 0x01, 0x01, 0x00, 0x00, 0x80, 0x0A, 0x76, 0xFC });
            var data = ReadTillEnd();

            if (data.Length == 0)
            {
                throw new CardReaderException(
                    new[] { new ErrorDescriptor(Error.ConnectionError, Properties.Resources.Uhf_ConnectionError) },
                    Properties.Resources.Uhf_ConnectionError, null);
            }

            try
            {
                // A 22-byte reply is taken as success. Any other length goes to
                // GetErrorDescription, which always throws, so the copy below runs only for
                // 22-byte replies.
                if (data.Length != 22) GetErrorDescription(data); //12 bytes == Epc length
            }
            catch
            {
                throw;
            }

            var epc = new byte[12];
            // The 12-byte EPC sits at offsets 7..18 of the reply.
            Array.Copy(data, 7, epc, 0, 12);
            return epc;
        }
        
        /// <summary>
        /// Switches the reader's output mode, sends a CRC-protected TID read addressed by the
        /// 12-byte EPC, and takes 8 TID bytes from a 14-byte reply. It then sends the default-mode
        /// command and returns the TID as 16 uppercase hex characters. If the read throws, the
        /// final mode command is not sent.
        /// </summary>
        private string GetTid(byte[] epc)
        {
            /*
            * Length (4b)                        = 05
            * Reader Addr (8b)            = 00
            * CMD (8b)                                = 40
            * Option (8b)                  = 01 
            * CheckSum[1]                         = CheckSum
            */
            _port.Write(new byte[] { 0x05, 0x00, 0x40, 0x01, 0x99, 0x3A });
            ReadTillEnd();

            // The first byte must equal the frame size minus one: 4 header bytes, 12 EPC bytes, 7
            // parameter bytes and 2 CRC bytes make 25, hence 0x18 (24). This holds only for a
            // 12-byte EPC.
            var cmdList = new List<byte>() { 0x18, 0, 0x02, 0x06 };
            cmdList.AddRange(epc);
            cmdList.AddRange(new byte[] { 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x00 });
            // AddCrc appends the checksum to cmdList itself as well as returning the array.
            _port.Write(AddCrc(cmdList));

            
            var data = ReadTillEnd();

            if (data.Length == 0)
            {
                throw new CardReaderException(
                    new[] { new ErrorDescriptor(Error.ConnectionError, Properties.Resources.Uhf_ConnectionError) },
                    Properties.Resources.Uhf_ConnectionError, null);
            }

            // Any reply that is not exactly 14 bytes is handed to GetErrorDescription, which
            // throws, for example CardNotFound when data[3] is 0xFB.
            if (data.Length != 14)
            {
                try
                {
                    GetErrorDescription(data);
                }
                catch (CardReaderException)
                {
                    throw;
                }
            }

            var tid = new byte[8];
            // The TID occupies offsets 4..11 of the reply.
            Array.Copy(data, 4, tid, 0, 8);

            _port.Write(new byte[] { 0x05, 0x00, 0x40, 0x00, 0x10, 0x2B }); //Set app default mode
            ReadTillEnd();

            return BitConverter.ToString(tid).Replace("-", "");
        }

        public string? SelectCard(bool readHaltedCard)
        {
            //01) 05 00 24 00 25 29 - Power off   06) 05 00 40 00 10 2B - Settings output GPIO
            //02) 05 00 2f 00 8d cd - Enable antenae
            //03) 06 00 22 4c 08 1D DE - Set RF (deafult)
            //04) 05 00 28 05 28 d7 - Power on max
            //05) 05 00 25 0a a7 9f

            InitValues();
            byte[] epc;
            try
            {
                epc = GetEpc();
            }
            catch (CardReaderException)
            {
                // Any failed EPC read forgets the halted tag, so a card that is removed and
                // presented again becomes readable.
                _haltedCard = null;
                throw;
            }
            // With readHaltedCard false, the halted EPC yields null instead of an exception, and a
            // different EPC replaces it, so each new tag becomes the next one to skip. With
            // readHaltedCard true, _haltedCard is left unchanged.
            if (!readHaltedCard && _haltedCard != null && epc != null && _haltedCard.SequenceEqual(epc))
            {
                return null;
            }
            else if (!readHaltedCard)
            {
                _haltedCard = epc;
            }
            if (_settings.OnlyEpc) return BitConverter.ToString(epc).Replace("-", "");
            return GetTid(epc);
        }

        public void GetErrorDescription(byte[] data)
        {
            // Branches on data[2], the reply's command byte in the frame layout described in
            // GetTid.
            switch (data[2])
            {
                case 0x01: //Error reading EPC
                    {
                        // Only the exact 8-byte no-card reply maps to CardNotFound. Any other EPC
                        // failure becomes WritingError, with data[3] shown in hex in the message.
                        if (data.Length == 0x08 && data[2] == 0x01 && data[3] == 0x01 && data[4] == 0x01)
                            //No Card error returns data {08, 00, 01, 01, 01, 00, 49, C0}
                        {
                            _logger.LogTrace("No card");
                            throw new CardReaderException(
                                new[] { new ErrorDescriptor(Error.CardNotFound, Properties.Resources.Uhf_NoCard) },
                                Properties.Resources.Uhf_NoCard, null);
                        }
                        var message = string.Format(Properties.Resources.Uhf_EpcReadingError, BitConverter.ToString(new byte[] { data[3] }));
                        throw new CardReaderException(
                            new[] { new ErrorDescriptor(Error.WritingError, message) }, message, null);
                    }
                case 0x02: //Error reading TID
                    {
                        // For TID replies only data[3] is checked; any other status byte becomes
                        // WritingError.
                        if (data[3] == 0xfb) //Not free area. No card error returns data {04, 00, 02, fb, 26, 66}
                        {
                            _logger.LogTrace("No card");
                            throw new CardReaderException(
                                new[] { new ErrorDescriptor(Error.CardNotFound, Properties.Resources.Uhf_NoCard) },
                                Properties.Resources.Uhf_NoCard, null);
                        }
                        var message = string.Format(Properties.Resources.Uhf_TidReadingError, BitConverter.ToString(new byte[] { data[3] }));
                        throw new CardReaderException(
                            new[] { new ErrorDescriptor(Error.WritingError, message) }, message, null);
                    }
                default:
                    // Replies for any other command byte end as WrongCommand.
                    _logger.LogTrace("Unknown command");
                    throw new CardReaderException(
                        new[] { new ErrorDescriptor(Error.WrongCommand, Properties.Resources.Uhf_WrongCommand) },
                        Properties.Resources.Uhf_WrongCommand, null);
            }
        }

        /// <summary>
        /// Appends the CRC-16/MCRF4XX of the whole list, computed from 0xFFFF. The two bytes are
        /// the first two from BitConverter, low byte first on little-endian machines. The passed
        /// list is modified and then copied into the returned array.
        /// </summary>
        public byte[] AddCrc(List<byte> data)
        {
            var crcClass = new Crc(CrcStdParams.StandartParameters[CrcAlgorithm.Crc16Mcrf4Xx]);
            var crc = BitConverter.GetBytes(crcClass.ComputeCrc(0xFFFF, data.ToArray(), 0, data.Count)).Take(2);
            data.AddRange(crc);
            return data.ToArray();
        }

        /// <inheritdoc />
        public async Task<string?> SelectCardAsync(int poolingTime, CancellationToken cancellationToken, bool readHaltedCard)
        {
            // The setup sequence runs once here, before polling, not on every poll.
            InitValues();
            // This empty array is what the OnlyEpc branch formats if cancellation ends the first
            // loop, which gives "" instead of null.
            byte[] epc = new byte[0];
            return await Task.Run(async () =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        epc = GetEpc();
                        // Polling stops at the first EPC that is not the halted one, or at any EPC
                        // when readHaltedCard is true. Unlike SelectCard, a successful read here
                        // does not update _haltedCard.
                        if (epc != null && (readHaltedCard ||
                                            _haltedCard == null ||
                                            !epc.SequenceEqual(_haltedCard))) break;
                    }
                    catch (CardReaderException e)
                    {
                        if (e.ErrorDescriptor.All(b => b.Error != Error.CardNotFound))
                        {
                            throw;
                        }

                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }
                        // A no-card reply clears the halted tag, so taking the card away and back
                        // makes it readable again.
                        if (!readHaltedCard)
                            _haltedCard = null;

                        await Task.Delay(poolingTime);
                    }
                }

                if (_settings.OnlyEpc) return BitConverter.ToString(epc).Replace("-", "");

                // The TID read is retried on CardNotFound with the same EPC until it succeeds;
                // cancellation ends this loop with null.
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        return GetTid(epc);
                    }
                    catch (CardReaderException e)
                    {
                        if (e.ErrorDescriptor.All(b => b.Error != Error.CardNotFound))
                        {
                            throw;
                        }

                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        await Task.Delay(poolingTime);
                    }
                }

                return null;
            }, cancellationToken);
        }

        /// <inheritdoc />
        public void Authorization(KeyType key, byte sectorNumber, byte keyNumber)
        {
            // Authorization always fails with InitializationError.
            throw new CardReaderException(
                new[] { new ErrorDescriptor(Error.InitializationError, Properties.Resources.NotSupportedAuthorization) },
                Properties.Resources.NotSupportedAuthorization, null);
        }

        /// <inheritdoc />
        public void WriteData(byte blockNumber, byte[] data)
        {
            throw new CardReaderException(
                new[] { new ErrorDescriptor(Error.WritingError, Properties.Resources.NotSupported) },
                Properties.Resources.NotSupported, null);
        }

        /// <inheritdoc />
        public byte[] ReadData(byte blockNumber)
        {
            // Returns an empty array rather than throwing, unlike WriteData.
            return new byte[0];
        }

        /// <inheritdoc />
        public void AddKey(byte number, byte[] key)
        {
        }

        /// <inheritdoc />
        public void Beep(BeepType beep)
        {
        }

        /// <inheritdoc />
        public void Halt()
        {
            // Remembers the EPC of the tag now in the field. Errors from GetEpc, such as
            // CardNotFound on an empty field, propagate and leave _haltedCard unchanged.
            _haltedCard = GetEpc();
        }
    }
}
