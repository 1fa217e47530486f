using System;

namespace Blocktool_Super_Deluxe
{
    /// <summary>
    /// Searching and LoROM address conversion shared by ROM, Hack and xkasIO.
    /// </summary>
    class General
    {
        /// <summary>
        /// Find the first occurrence of text's ASCII bytes at or after start
        /// </summary>
        /// <returns>The index of the occurrence, -1 when there is none</returns>
        public static int StringSearch(string text, byte[] data, int start)
        {
            byte[] search = System.Text.Encoding.ASCII.GetBytes(text);
            for (int i = start; i <= data.Length - search.Length; i++)
            {
                int j = 0;
                while (j < search.Length && data[i + j] == search[j])
                    j++;
                if (j == search.Length)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Convert a headerless PC offset to a LoROM address
        /// </summary>
        public static int PC2LoROM(int pc, bool sa1)
        {
            // SA-1 maps the third and fourth MiB to the banks from $80 up.
            if (sa1 && pc >= 0x200000)
                return PC2LoROM(pc - 0x200000, false) | 0x800000;
            return ((pc << 1) & 0x7F0000) | (pc & 0x7FFF) | 0x8000;
        }

        /// <summary>
        /// Convert a LoROM address to a headerless PC offset
        /// </summary>
        public static int LoROM2PC(int address, bool sa1)
        {
            if (sa1 && address >= 0x800000)
                return (((address & 0x3F0000) >> 1) | (address & 0x7FFF)) + 0x200000;
            return ((address & 0x7F0000) >> 1) | (address & 0x7FFF);
        }
    }
}
