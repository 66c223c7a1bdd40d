namespace Sydatra.Hardware.CRC
{
    /// <summary>
    /// Параметры алгоритма CRC (модель Rocksoft): ширина, полином, начальное значение, отражение
    /// входа и выхода, маска выхода и контрольное значение для строки "123456789"
    /// </summary>
    public sealed class Parameters
    {
        public Parameters(string name, int hashSize, ulong poly, ulong init, bool refIn, bool refOut, ulong xorOut, ulong check)
        {
            Name = name;
            HashSize = hashSize;
            Poly = poly;
            Init = init;
            RefIn = refIn;
            RefOut = refOut;
            XorOut = xorOut;
            Check = check;
        }

        public string Name { get; }
        public int HashSize { get; }
        public ulong Poly { get; }
        public ulong Init { get; }
        public bool RefIn { get; }
        public bool RefOut { get; }
        public ulong XorOut { get; }
        public ulong Check { get; }
    }
}
