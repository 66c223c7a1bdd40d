/*
 * Directory roots to read from; the default priority, int.MaxValue, puts this provider ahead of
 * lower-priority ones.
 */
using System.Collections.Generic;

namespace Sydatra.Hardware.Files
{
    public class PathFileProviderOptions
    {
        public List<string> Paths { get; set; } = new List<string>();

        public int Priority { get; set; } = int.MaxValue;
    }
}
