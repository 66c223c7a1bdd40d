/*
 * The test's hold on the Pointman dispenser stand-in (stubs/native/pointman.c): fills its stacker,
 * jams its channel and reads back where its cards went. The library reaches the same native library through its
 * own PointmanApi, mapped by stubs/Sydatra.Hardware.dll.config.
 */
using System.Runtime.InteropServices;

namespace Sydatra.Hardware.Stubs
{
    public static class PointmanDevice
    {
        public const int None = 0, AtReader = 1, AtMouth = 2;

        [DllImport("libpointman.so")]
        private static extern void pointman_stub_load(int count, byte[] uid, int length);

        [DllImport("libpointman.so")]
        private static extern void pointman_stub_state(out int count, out int bin, out int position);

        [DllImport("libpointman.so")]
        private static extern void pointman_stub_jam(int on);

        /// <summary>Puts count cards with the given UID (empty: no chip) into the stacker.</summary>
        public static void Load(int count, params byte[] uid) => pointman_stub_load(count, uid, uid.Length);

        /// <summary>Jams the channel: the card in it goes neither out nor into the bin, until Load or Jam(false).</summary>
        public static void Jam(bool on) => pointman_stub_jam(on ? 1 : 0);

        public static (int Stacker, int Bin, int Position) State
        {
            get
            {
                pointman_stub_state(out var count, out var bin, out var position);
                return (count, bin, position);
            }
        }
    }
}
