/*
 * Supplies the Windows-1251 encoding, registering the code-page provider before its first use.
 */
using System.Text;

namespace Sydatra.Hardware.Processing {
  static class Windows1251 {
    static Windows1251() {
      Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
     }
    
    public static Encoding Encoding => Encoding.GetEncoding(1251);
  }
}
