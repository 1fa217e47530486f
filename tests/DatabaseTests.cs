/*
 * Drives the block database through the window's fields and buttons, then reads blocks.db back
 * with a new BlockDB and checks that it matches what the list and fields show. SaveBlock fills
 * every field of one entry and presses Save block, and the insert tests use it too. The second
 * test checks that a reloc list with a non-hex number brings a message and leaves blocks.db's
 * bytes and the list unchanged.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Blocktool_Super_Deluxe;
using Xunit;

namespace Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// The seven offset boxes in the order GetOffsetArray returns them; SaveBlock and the
        /// comparison below both index them this way.
        /// </summary>
        static readonly string[] offsetboxes = { "offsetMarioBelowNumericUpDown", "offsetMarioAboveNumericUpDown", "offsetMarioSidesNumericUpDown",
            "offsetSpriteVNumericUpDown", "offsetSpriteHNumericUpDown", "offsetCapeNumericUpDown", "offsetFireballNumericUpDown" };

        /// <summary>
        /// Type an entry into the fields and press "Save block".
        /// </summary>
        internal static void SaveBlock(Session s, int id, string name, BlockInfo.BlockProgram type, string file, int[] offsets, string reloc)
        {
            s.Get<NumericUpDown>("blockIDNumericUpDown").Value = id;
            s.Get<TextBox>("nameTextBox").Text = name;
            s.Get<TextBox>("descriptionTextBox").Text = name + " block";
            s.Get<ComboBox>("typeComboBox").SelectedIndex = (int)type;
            // Only the box that matches the type gets the file name and the other is cleared, so
            // each entry saved here holds just one file name.
            s.Get<TextBox>("asmFileTextBox").Text = type == BlockInfo.BlockProgram.ASM ? file : "";
            s.Get<TextBox>("binFileTextBox").Text = type == BlockInfo.BlockProgram.BIN ? file : "";
            // offsets needs at least seven values, one per box; -1 is kept as a value, as the Coin
            // entry shows.
            for (int i = 0; i < 7; i++)
                s.Get<NumericUpDown>(offsetboxes[i]).Value = offsets[i];
            s.Get<TextBox>("relocTextBox").Text = reloc;
            s.Press("saveBlockButton");
        }

        [Fact]
        public void AddChangeAndDeleteAreSavedAsTheListShows()
        {
            using (Session s = new Session())
            {
                ListBox list = s.Get<ListBox>("blockListBox");
                SaveBlock(s, 5, "Jump", BlockInfo.BlockProgram.ASM, "jump.asm", new int[7], "");
                // Saved after ID 5, yet the list below shows ID 3 first, so index 1 is Jump and
                // index 2 is Spare.
                SaveBlock(s, 3, "Coin", BlockInfo.BlockProgram.BIN, "blocks/coin.bin", new[] { 0, 4, 8, -1, 12, 16, 20 }, "1A, 2b");
                SaveBlock(s, 9, "Spare", BlockInfo.BlockProgram.ASM, "spare.asm", new int[7], "");
                // Selecting an entry loads it into the fields; saving after changing only the name
                // renames it instead of adding one.
                list.SelectedIndex = 1;
                s.Get<TextBox>("nameTextBox").Text = "High jump";
                s.Press("saveBlockButton");
                list.SelectedIndex = 2;
                s.Press("deleteBlockButton");
                Assert.Equal(new[] { "3 Coin", "5 High jump" }, list.Items.Cast<string>());

                // A new BlockDB reads the file on disk, so these checks see what Save and Delete
                // wrote.
                BlockDB bdb = new BlockDB();
                Assert.Equal(BlockDB.OpenDBResult.Success, bdb.OpenDB());
                Assert.Equal(2, bdb.BlockDatabase.Count);
                for (int i = 0; i < 2; i++)
                {
                    // Selecting item i refills the fields, which are compared with the database
                    // entry at the same index, so list order and file order must agree.
                    list.SelectedIndex = i;
                    BlockInfo bi = (BlockInfo)bdb.BlockDatabase[i];
                    Assert.Equal((int)s.Get<NumericUpDown>("blockIDNumericUpDown").Value, bi.BlockID);
                    Assert.Equal(s.Get<TextBox>("nameTextBox").Text, bi.BlockName);
                    Assert.Equal(s.Get<TextBox>("descriptionTextBox").Text, bi.BlockDescription);
                    Assert.Equal(s.Get<ComboBox>("typeComboBox").SelectedIndex, (int)bi.BlockType);
                    Assert.Equal(s.Get<TextBox>("asmFileTextBox").Text, bi.ASMFileName);
                    Assert.Equal(s.Get<TextBox>("binFileTextBox").Text, bi.BINFileName);
                    Assert.Equal(offsetboxes.Select(o => (int)s.Get<NumericUpDown>(o).Value), bi.GetOffsetArray());
                    // The reloc box must equal the offsets as uppercase hex joined by ", ", so
                    // "1A, 2b" comes back as "1A, 2B".
                    Assert.Equal(s.Get<TextBox>("relocTextBox").Text, string.Join(", ", bi.RelocOffsets.Select(r => r.ToString("X"))));
                }
                BlockInfo coin = (BlockInfo)bdb.BlockDatabase[0];
                Assert.Equal(new[] { 0, 4, 8, -1, 12, 16, 20 }, coin.GetOffsetArray());
                Assert.Equal(new[] { 0x1A, 0x2B }, coin.RelocOffsets);
                Assert.Equal("blocks/coin.bin", coin.BINFileName);
                Assert.Equal(BlockInfo.BlockProgram.BIN, coin.BlockType);
                Assert.Equal("High jump", ((BlockInfo)bdb.BlockDatabase[1]).BlockName);
                Assert.Empty(s.Messages);
            }
        }

        [Fact]
        public void ABadRelocOffsetSavesNothing()
        {
            using (Session s = new Session())
            {
                SaveBlock(s, 3, "Coin", BlockInfo.BlockProgram.BIN, "coin.bin", new int[7], "1A");
                // The file after the one good save, kept for a byte-by-byte comparison after the
                // refused one.
                byte[] saved = File.ReadAllBytes(Path.Combine(Session.Dir, "blocks.db"));
                // G is not a hex digit, so the whole entry is refused, ID 4 and name included.
                SaveBlock(s, 4, "Star", BlockInfo.BlockProgram.BIN, "star.bin", new int[7], "1A, 2G");
                Assert.Equal("Error: The reloc offsets must be hex numbers separated by commas or spaces", Assert.Single(s.Messages));
                Assert.Equal(saved, File.ReadAllBytes(Path.Combine(Session.Dir, "blocks.db")));
                BlockDB bdb = new BlockDB();
                bdb.OpenDB();
                Assert.Equal("Coin", ((BlockInfo)Assert.Single(bdb.BlockDatabase)).BlockName);
                Assert.Equal(new[] { "3 Coin" }, s.Get<ListBox>("blockListBox").Items.Cast<string>());
            }
        }
    }
}
