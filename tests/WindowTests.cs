/*
 * Checks the window at start and when a ROM is opened and saved. The block database is created, or
 * refused when damaged. Images without a header, without the editor's mark, or locked are turned
 * away with a message. A good image gets the hack patched in and is saved back with its header and
 * side files. An older hack is repatched with its inserted blocks kept. The last test checks the
 * LoROM conversions with and without the SA-1 flag.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using Blocktool_Super_Deluxe;
using Xunit;

namespace Tests
{
    public class WindowTests
    {
        [Fact]
        public void StartCreatesTheDatabase()
        {
            using (Session s = new Session())
            {
                Assert.Equal(Hack.btsdstring, s.Main.Text);
                Assert.True(File.Exists(Path.Combine(Session.Dir, "blocks.db")));
                Assert.Empty(s.Messages);
            }
        }

        [Fact]
        public void StartRefusesADamagedDatabase()
        {
            // A first session creates blocks.db, which is then overwritten with text that the
            // second, non-fresh session must read.
            using (new Session()) { }
            File.WriteAllText(Path.Combine(Session.Dir, "blocks.db"), "not a database");
            using (Session s = new Session(false))
                Assert.StartsWith("Error: Couldn't read blocks.db", Assert.Single(s.Messages));
        }

        [Fact]
        public void OpenRefusesImagesThatAreNotSavedByTheEditor()
        {
            using (Session s = new Session())
            {
                // 0x100000 bytes: the image alone, without the 0x200-byte header.
                s.Open(Session.WriteROM("noheader.smc", 0x100000));
                // Lunar Magic is written 0x10 bytes past where the good images have it.
                s.Open(Session.WriteROM("nolm.smc", 0x100200, 0x7F0B0));
                string locked = Session.WriteROM("locked.smc");
                // Held without sharing, so the open cannot read it.
                using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    s.Open(locked);
                Assert.Equal(new[] { "Error: This ROM has no 0x200 byte header", "Error: This isn't a SMW ROM that has been saved in Lunar Magic",
                    "Error: The file is being used by another process or is otherwise inaccessible" }, s.Messages);
                Assert.False(s.Main.rom.IsROMLoaded);
                Assert.Equal(Hack.btsdstring, s.Main.Text);
            }
        }

        [Fact]
        public void OpenPatchesAndSaveWritesTheROMAndRecords()
        {
            string path = Session.WriteROM("good.smc");
            using (Session s = new Session())
            {
                s.Open(path);
                // The hack's text sits 8 bytes after 0x80000 in ROMStore; the message counts the
                // 0x200-byte header, hence 0x80200.
                Assert.Equal(0x80008, General.StringSearch(Hack.btsdstring, s.Main.rom.ROMStore, 0));
                Assert.Equal("Success: Hack inserted at PC 0x80200", s.Messages[0]);
                Assert.StartsWith("Note: No file block insertion record", s.Messages[1]);
                Assert.True(File.Exists(Path.Combine(Session.Dir, "good.dbk")));
                Assert.EndsWith("good.smc", s.Main.Text);

                // A failed open keeps the loaded ROM, also when it is tried on the loaded ROM itself.
                s.Open(Session.WriteROM("nolm.smc", 0x100200, 0x7F0B0));
                Assert.True(s.Main.rom.IsROMLoaded);
                // The next dialog is answered with the image that lacks the mark, so calling
                // OpenROM directly fails too.
                s.Files.Enqueue(Path.Combine(Session.Dir, "nolm.smc"));
                Assert.Equal(ROM.OpenROMResult.Failed, s.Main.rom.OpenROM());

                s.Click("saveROMToolStripMenuItem");
                byte[] file = File.ReadAllBytes(path);
                // The file's own header survives the save, and the rest is ROMStore unchanged.
                Assert.True(file.Take(0x200).All(b => b == 0xAB));
                Assert.Equal(s.Main.rom.ROMStore, file.Skip(0x200).ToArray());
                Assert.Equal(0x80208, General.StringSearch(Hack.btsdstring, file, 0));
                Assert.True(File.Exists(Path.Combine(Session.Dir, "good.dsc")));
            }
        }

        [Fact]
        public void OpenRepatchesAnOlderHackAndKeepsItsBlocks()
        {
            string path = Session.WriteROM("old.smc");
            // File offset of Map16 0x123's pointer entry.
            int table = 0x200 + 0x80000 + 8 + 0x6B + 0x123 * 3;
            using (Session s = new Session())
            {
                s.Open(path);
                // Block 7 goes into the database and into the record at 0x123, so on reopening the
                // pointer set below is accounted for.
                s.Main.bdb.BlockDatabase.Add(new BlockInfo { BlockID = 7 });
                s.Main.bdb.SaveDB();
                s.Main.bks.BlockKeys.Add(new BlockInsertInfo { Map16 = 0x123, BlockID = 7 });
                s.Click("saveROMToolStripMenuItem");
            }
            byte[] file = File.ReadAllBytes(path);
            // Marks the hack as older by writing 14 where the reopened ROM then reads 15.
            Encoding.ASCII.GetBytes("14").CopyTo(file, 0x200 + 0x80000 + 8 + 0x17);
            // A pointer for 0x123 that the repatch must leave in place.
            new byte[] { 0x00, 0x90, 0x12 }.CopyTo(file, table);
            File.WriteAllBytes(path, file);
            using (Session s = new Session(false))
            {
                s.Open(path);
                Assert.Equal("Note: Older version of block code detected, repatching...", s.Messages[0]);
                Assert.Equal("15", Encoding.ASCII.GetString(s.Main.rom.ROMStore, 0x80000 + 8 + 0x17, 2));
                Assert.Equal(new byte[] { 0x00, 0x90, 0x12 }, s.Main.rom.ROMStore.Skip(table - 0x200).Take(3).ToArray());
                Assert.Equal(2, s.Messages.Count);
            }
        }

        [Fact]
        public void SA1ConvertsTheUpperBanks()
        {
            // With SA-1, PC 0x200000 maps to $808000, and without it to $408000. Going back,
            // $9FFFFF gives 0x2FFFFF with SA-1 and 0x0FFFFF without.
            Assert.Equal(0x808000, General.PC2LoROM(0x200000, true));
            Assert.Equal(0x408000, General.PC2LoROM(0x200000, false));
            Assert.Equal(0x3FFFFF, General.PC2LoROM(0x1FFFFF, true));
            Assert.Equal(0x200000, General.LoROM2PC(0x808000, true));
            Assert.Equal(0x2FFFFF, General.LoROM2PC(0x9FFFFF, true));
            Assert.Equal(0x0FFFFF, General.LoROM2PC(0x9FFFFF, false));
        }
    }
}
