/*
 * Opens a headered test ROM, inserts saved blocks at Map16 numbers and checks the bytes that land
 * in ROMStore and in the pointer table. An ASM block is assembled through xkas; a BIN block is
 * laid out behind seven jumps, with its reloc offsets moved to its address. Both sit behind an
 * 8-byte STAR header. The other tests move and remove inserted blocks, turn away bad input, and
 * reopen a saved ROM whose pointers or database disagree with the block insertion record.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Blocktool_Super_Deluxe;
using Xunit;

namespace Tests
{
    public class InsertTests
    {
        /// <summary>The hack's Map16 pointer table in ROMStore, where the first hack goes in a new ROM.</summary>
        const int table = 0x80000 + 8 + 0x6B;
        const BlockInfo.BlockProgram ASM = BlockInfo.BlockProgram.ASM, BIN = BlockInfo.BlockProgram.BIN;
        /// <summary>A BIN block: code, a JMP whose operand at 6 is relocated, code.</summary>
        static readonly byte[] bin = { 0xA9, 0x01, 0x85, 0x19, 0x6B, 0x4C, 0x04, 0x00, 0x6B };

        static Session OpenROM()
        {
            // Written before the session opens, so every test finds the same nine bytes in
            // coin.bin.
            File.WriteAllBytes(Path.Combine(Session.Dir, "coin.bin"), bin);
            Session s = new Session();
            // Opening also reports how the hack was patched in; clearing those messages leaves
            // each test only its own.
            s.Open(Session.WriteROM("blocks.smc"));
            s.Messages.Clear();
            return s;
        }

        static void Insert(Session s, int block, string map16)
        {
            s.Get<ListBox>("blockListBox").SelectedIndex = block;
            s.Get<TextBox>("map16TextBox").Text = map16;
            s.Press("insertButton");
        }

        static int Pointer(Session s, int map16)
        {
            // Reads four bytes and keeps the low three, because entries are 3 bytes wide: bytes 30
            // B1 10 give 0x10B130.
            return BitConverter.ToInt32(s.Main.rom.ROMStore, table + map16 * 3) & 0xFFFFFF;
        }

        static string[] Inserted(Session s)
        {
            return s.Get<ListBox>("insertedListBox").Items.Cast<string>().ToArray();
        }

        [Fact]
        public void InsertAssemblesAnASMBlockBehindARATSHeader()
        {
            using (Session s = OpenROM())
            {
                // The source uses " : " separators and a ';' comment, so the expected bytes also
                // show that the line was split and the comment cut.
                File.WriteAllText(Path.Combine(Session.Dir, "jump.asm"),
                    "    JMP Coin : JMP Return ; jumps\n    JMP Return\nCoin:\n    LDA #$01 : STA $19\nReturn:\n    RTL\n");
                DatabaseTests.SaveBlock(s, 1, "Jump", ASM, "jump.asm", new int[7], "");
                Insert(s, 0, "25");
                // At LoROM $10B130: Coin is $B139, Return $B13D.
                byte[] code = { 0x4C, 0x39, 0xB1, 0x4C, 0x3D, 0xB1, 0x4C, 0x3D, 0xB1, 0xA9, 0x01, 0x85, 0x19, 0x6B };
                // The pointer is a LoROM address; its PC offset is where the code starts in
                // ROMStore, with the header just before it.
                int pc = General.LoROM2PC(Pointer(s, 0x25), false);
                byte[] rom = s.Main.rom.ROMStore;
                // The 8 bytes before the code hold STAR, then the code length less one as a 16-bit
                // value: 13 for these 14 bytes.
                Assert.Equal("STAR", Encoding.ASCII.GetString(rom, pc - 8, 4));
                Assert.Equal(code.Length - 1, BitConverter.ToUInt16(rom, pc - 4));
                Assert.Equal(code, rom.Skip(pc).Take(code.Length));
                // Inserted entries read as Map16 number, block ID and name.
                Assert.Equal(new[] { "25 1 Jump" }, Inserted(s));
                Assert.Empty(s.Messages);
            }
        }

        [Fact]
        public void InsertLaysOutABINBlock()
        {
            using (Session s = OpenROM())
            {
                // The boxes get offsets 0, 5, -1, 0, 0, 5, 5, and reloc 6 names the JMP operand in
                // bin.
                DatabaseTests.SaveBlock(s, 2, "Coin", BIN, "coin.bin", new[] { 0, 5, -1, 0, 0, 5, 5 }, "6");
                Insert(s, 0, "FFF");
                // FFF, the highest Map16 number, is accepted, and the first block in a new ROM
                // lands at $10B130, which is PC 0x83130.
                Assert.Equal(0x10B130, Pointer(s, 0xFFF));
                // Seven JMPs from $B130 lead to 4-byte entries from $B145 on, one per box. Each
                // entry calls $B161, where bin starts 49 bytes in, plus its offset ($B166 for 5)
                // and ends in $6B; the -1 entry starts with $6B instead. Then bin follows, with
                // its JMP operand $0004 moved to $B165.
                byte[] block = {
                    0x4C, 0x45, 0xB1, 0x4C, 0x49, 0xB1, 0x4C, 0x4D, 0xB1, 0x4C, 0x51, 0xB1, 0x4C, 0x55, 0xB1, 0x4C, 0x59, 0xB1, 0x4C, 0x5D, 0xB1,
                    0x20, 0x61, 0xB1, 0x6B, 0x20, 0x66, 0xB1, 0x6B, 0x6B, 0x61, 0xB1, 0x6B, 0x20, 0x61, 0xB1, 0x6B,
                    0x20, 0x61, 0xB1, 0x6B, 0x20, 0x66, 0xB1, 0x6B, 0x20, 0x66, 0xB1, 0x6B,
                    0xA9, 0x01, 0x85, 0x19, 0x6B, 0x4C, 0x65, 0xB1, 0x6B };
                // The header starts 8 bytes before 0x83130: STAR, then 0x0039 because the 58 bytes
                // are stored less one, then its complement 0xFFC6.
                Assert.Equal(new byte[] { 0x53, 0x54, 0x41, 0x52, 0x39, 0x00, 0xC6, 0xFF }.Concat(block), s.Main.rom.ROMStore.Skip(0x83128).Take(8 + block.Length));
            }
        }

        [Fact]
        public void MoveAndRemoveChangeTheTable()
        {
            using (Session s = OpenROM())
            {
                DatabaseTests.SaveBlock(s, 2, "Coin", BIN, "coin.bin", new int[7], "");
                Insert(s, 0, "25");
                // The block's address, which the move must carry over unchanged.
                int pointer = Pointer(s, 0x25);
                s.Get<ListBox>("insertedListBox").SelectedIndex = 0;
                s.Get<TextBox>("map16TextBox").Text = "30";
                // Move takes the selected inserted block to the number now in the Map16 box.
                s.Press("moveButton");
                Assert.Equal(0xFFFFFF, Pointer(s, 0x25));
                Assert.Equal(pointer, Pointer(s, 0x30));
                Assert.Equal(new[] { "30 2 Coin" }, Inserted(s));

                s.Get<ListBox>("insertedListBox").SelectedIndex = 0;
                s.Press("removeButton");
                Assert.Equal(0xFFFFFF, Pointer(s, 0x30));
                // Removing zeroes the 8-byte header before the code as well as the table entry.
                Assert.Equal(new byte[8], s.Main.rom.ROMStore.Skip(General.LoROM2PC(pointer, false) - 8).Take(8));
                Assert.Empty(Inserted(s));
            }
        }

        [Fact]
        public void MistakesInsertNothing()
        {
            using (Session s = OpenROM())
            {
                // FOO is no mnemonic, so assembling this file fails.
                File.WriteAllText(Path.Combine(Session.Dir, "bad.asm"), "    FOO #$01\n");
                DatabaseTests.SaveBlock(s, 1, "Missing", ASM, "missing.asm", new int[7], "");
                DatabaseTests.SaveBlock(s, 2, "Bad", ASM, "bad.asm", new int[7], "");
                // The fireball offset 9 equals coin.bin's length, so it points past the file's
                // last byte.
                DatabaseTests.SaveBlock(s, 3, "Far", BIN, "coin.bin", new[] { 0, 0, 0, 0, 0, 0, 9 }, "");
                DatabaseTests.SaveBlock(s, 4, "Coin", BIN, "coin.bin", new int[7], "");
                // The list is in ID order 1 to 4, so blocks 0 to 2 are Missing, Bad and Far, tried
                // at Map16 1 to 3.
                for (int i = 0; i < 3; i++)
                    Insert(s, i, (i + 1).ToString());
                // Source files that another program holds locked
                using (new FileStream(Path.Combine(Session.Dir, "bad.asm"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                using (new FileStream(Path.Combine(Session.Dir, "coin.bin"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    // Both files are held without sharing, so Bad and Coin fail to read even
                    // though the files exist.
                    Insert(s, 1, "4");
                    Insert(s, 3, "4");
                }
                Assert.Equal("Error: File \"missing.asm\" for block ID 1 does not exist.", s.Messages[0]);
                Assert.StartsWith("xkas error: Errors occurred during the assembly of bad.asm\n\n", s.Messages[1]);
                Assert.StartsWith("Error: Out of range offset for block ID 3 has been found.", s.Messages[2]);
                Assert.Equal("Error: File \"bad.asm\" for block ID 2 is being used by another process or is otherwise inaccessible", s.Messages[3]);
                Assert.Equal("Error: File \"coin.bin\" for block ID 4 is being used by another process or is otherwise inaccessible", s.Messages[4]);
                // None of the failed inserts wrote a pointer.
                Assert.All(new[] { 1, 2, 3, 4 }, m => Assert.Equal(0xFFFFFF, Pointer(s, m)));

                Insert(s, 3, "5");
                // Empty text, a non-hex digit, a number above FFF, and Map16 5, which the insert
                // just before now holds, each give the same message.
                foreach (string map16 in new[] { "", "G1", "1000", "5" })
                    Insert(s, 3, map16);
                Assert.Equal(Enumerable.Repeat("Error: The Map16 number must be hex from 0 to FFF, and not hold a block already", 4), s.Messages.Skip(5));
                Assert.Equal(new[] { "5 4 Coin" }, Inserted(s));
            }
        }

        [Fact]
        public void OpenChecksTheRecordAgainstTheROMAndDatabase()
        {
            string path;
            using (Session s = OpenROM())
            {
                path = s.Main.rom.ROMFileName;
                DatabaseTests.SaveBlock(s, 2, "Coin", BIN, "coin.bin", new int[7], "");
                Insert(s, 0, "25");
                s.Click("saveROMToolStripMenuItem");
            }
            byte[] saved = File.ReadAllBytes(path);
            // File offset of Map16 0x25's entry, counting the 0x200-byte header.
            int entry = 0x200 + table + 0x25 * 3;

            // A recorded block missing from the ROM, until Reinsert all puts it back
            File.WriteAllBytes(path, saved.Select((b, i) => i >= entry && i < entry + 3 ? (byte)0xFF : b).ToArray());
            // Not fresh, so blocks.db and the .dbk record from the first session stay.
            using (Session s = new Session(false))
            {
                s.Open(path);
                Assert.StartsWith("Note: The block insertion record blocks.dbk contains blocks which are not present in the ROM.", s.Messages.Last());
                // The note lists the missing numbers in hex, one per line.
                Assert.Contains("0x25\n", s.Messages.Last());
                s.Click("reinsertAllToolStripMenuItem");
                int pc = General.LoROM2PC(Pointer(s, 0x25), false);
                Assert.Equal("STAR", Encoding.ASCII.GetString(s.Main.rom.ROMStore, pc - 8, 4));
                // With all offsets 0 the layout is the same as above: 21 bytes of jumps and 28 of
                // entries, so bin starts 49 bytes in.
                Assert.Equal(bin, s.Main.rom.ROMStore.Skip(pc + 49).Take(bin.Length));
            }

            // A ROM pointer missing from the record is removed
            File.WriteAllBytes(path, saved.Select((b, i) => i >= entry + 0x1B * 3 && i < entry + 0x1B * 3 + 3 ? saved[i - 0x1B * 3] : b).ToArray());
            // The file now also holds 0x25's pointer at 0x40 (0x25 + 0x1B), an entry the record
            // lacks.
            using (Session s = new Session(false))
            {
                s.Open(path);
                Assert.StartsWith("Error: The ROM contains blocks which aren't found in the block insertion record blocks.dbk.", s.Messages.Last());
                Assert.Contains("0x40\n", s.Messages.Last());
                // The unknown entry is cleared and 0x25 stays listed.
                Assert.Equal(0xFFFFFF, Pointer(s, 0x40));
                Assert.Equal(new[] { "25 2 Coin" }, Inserted(s));
            }

            // A recorded ID missing from the database is dropped
            File.WriteAllBytes(path, saved);
            using (Session s = new Session(false))
            {
                // Deleting the only database block, ID 2, before the open leaves the record naming
                // an ID that the database lacks.
                s.Get<ListBox>("blockListBox").SelectedIndex = 0;
                s.Press("deleteBlockButton");
                s.Open(path);
                Assert.StartsWith("Error: The block insertion record (.dbk) contains blocks which are apparently inserted but have no entry in the database (.db)", s.Messages.Last());
                Assert.Contains("\n2\n", s.Messages.Last());
                // The dropped block's pointer is cleared too.
                Assert.Equal(0xFFFFFF, Pointer(s, 0x25));
                Assert.Empty(Inserted(s));
            }
        }
    }
}
