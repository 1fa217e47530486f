/*
 * The main window ties the block database, the opened ROM and its insertion record together. The
 * database loads when the form opens, and the left group edits it by block ID. Opening a ROM
 * replaces the ROM, builds a new Hack, loads and checks the insertion record, and then enables the
 * right group. Insert, remove, move and reinsert change the ROM through Hack and keep the record
 * in step. Both list boxes are redrawn from freshly sorted collections, so a list index always
 * addresses the same entry in its collection.
 */
using System;
using System.Windows.Forms;

namespace Blocktool_Super_Deluxe
{
    /// <summary>
    /// The main window: holds the open ROM, its hack, the block database and the insertion record.
    /// </summary>
    public partial class Main : Form
    {
        internal ROM rom = new ROM();
        internal BlockDB bdb = new BlockDB();
        internal BlocksInserted bks = new BlocksInserted();
        /// <summary>
        /// Stays null until a ROM opens. The inserted blocks group is disabled until then, so its
        /// buttons can't reach it while it is null.
        /// </summary>
        internal Hack hack;

        public Main()
        {
            InitializeComponent();
            this.Text = Hack.btsdstring;
            // The enum value is used as the combo index, so ASM and BIN must keep the same order
            // as the designer's items.
            typeComboBox.SelectedIndex = (int)BlockInfo.BlockProgram.ASM;
        }

        private void Main_Load(object sender, EventArgs e)
        {
            // The database must be loaded before the first ShowBlocks, or the list would start
            // empty.
            bdb.OpenDB();
            ShowBlocks();
        }

        /// <summary>
        /// Redraw the block database list; its indexes are those of the sorted database
        /// </summary>
        private void ShowBlocks()
        {
            // Sorting before filling makes list index i match BlockDatabase[i], which the select,
            // delete and insert handlers rely on.
            bdb.BlockDatabase.Sort();
            blockListBox.Items.Clear();
            foreach (BlockInfo bi in bdb.BlockDatabase)
                blockListBox.Items.Add(bi.BlockID + " " + bi.BlockName);
        }

        private void blockListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when nothing is selected.
            if (blockListBox.SelectedIndex < 0)
                return;
            BlockInfo bi = (BlockInfo)bdb.BlockDatabase[blockListBox.SelectedIndex];
            blockIDNumericUpDown.Value = bi.BlockID;
            nameTextBox.Text = bi.BlockName;
            descriptionTextBox.Text = bi.BlockDescription;
            typeComboBox.SelectedIndex = (int)bi.BlockType;
            asmFileTextBox.Text = bi.ASMFileName;
            binFileTextBox.Text = bi.BINFileName;
            // In the order of GetOffsetArray
            NumericUpDown[] offsets = { offsetMarioBelowNumericUpDown, offsetMarioAboveNumericUpDown, offsetMarioSidesNumericUpDown,
                                        offsetSpriteVNumericUpDown, offsetSpriteHNumericUpDown, offsetCapeNumericUpDown, offsetFireballNumericUpDown };
            // NumericUpDown throws when a value lies outside its range, which here is -1 to 65535
            // for each offset box.
            for (int i = 0; i < offsets.Length; i++)
                offsets[i].Value = bi.GetOffsetArray()[i];
            // Shown as uppercase hex joined by ", ". For example, {0x12, 0x1A} shows as "12, 1A",
            // the same form the save handler parses back.
            relocTextBox.Text = string.Join(", ", Array.ConvertAll(bi.RelocOffsets, r => Convert.ToString(r, 16).ToUpper()));
        }

        private void saveBlockButton_Click(object sender, EventArgs e)
        {
            int[] reloc;
            try
            {
                // Splitting on both commas and spaces, with empty parts dropped, turns "12, 1A"
                // into {0x12, 0x1A}, and an empty box into an empty array. Text that isn't hex
                // raises the FormatException caught below.
                reloc = Array.ConvertAll(relocTextBox.Text.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries), r => Convert.ToInt32(r, 16));
            }
            catch (FormatException)
            {
                MessageBox.Show("The reloc offsets must be hex numbers separated by commas or spaces", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            BlockInfo bi = null;
            // The match is made on the ID in the box, not on the selected entry. An existing ID is
            // overwritten, and a changed ID adds a new entry instead of renaming the old one.
            foreach (BlockInfo b in bdb.BlockDatabase)
            {
                if (b.BlockID == (int)blockIDNumericUpDown.Value)
                {
                    bi = b;
                    break;
                }
            }
            if (bi == null)
            {
                bi = new BlockInfo();
                bi.BlockID = (int)blockIDNumericUpDown.Value;
                bdb.BlockDatabase.Add(bi);
            }
            bi.BlockName = nameTextBox.Text;
            bi.BlockDescription = descriptionTextBox.Text;
            bi.BlockType = (BlockInfo.BlockProgram)typeComboBox.SelectedIndex;
            bi.ASMFileName = asmFileTextBox.Text;
            bi.BINFileName = binFileTextBox.Text;
            bi.OffsetMarioBelow = (int)offsetMarioBelowNumericUpDown.Value;
            bi.OffsetMarioAbove = (int)offsetMarioAboveNumericUpDown.Value;
            bi.OffsetMarioSides = (int)offsetMarioSidesNumericUpDown.Value;
            bi.OffsetSpriteV = (int)offsetSpriteVNumericUpDown.Value;
            bi.OffsetSpriteH = (int)offsetSpriteHNumericUpDown.Value;
            bi.OffsetCapeSide = (int)offsetCapeNumericUpDown.Value;
            bi.OffsetFireball = (int)offsetFireballNumericUpDown.Value;
            bi.RelocOffsets = reloc;
            bdb.SaveDB();
            ShowBlocks();
        }

        private void deleteBlockButton_Click(object sender, EventArgs e)
        {
            if (blockListBox.SelectedIndex < 0)
                return;
            // This index is valid only because ShowBlocks sorted the database in the same order as
            // the list.
            bdb.BlockDatabase.RemoveAt(blockListBox.SelectedIndex);
            bdb.SaveDB();
            ShowBlocks();
        }

        private void openROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new ROM object, so a failed open leaves the one loaded before untouched.
            ROM newrom = new ROM();
            ROM.OpenROMResult result = newrom.OpenROM();
            if (result == ROM.OpenROMResult.Failed)
                return;
            rom = newrom;
            hack = new Hack(rom, result == ROM.OpenROMResult.SucceededPatched);
            // A fresh record keeps entries from the previous ROM out. It is filled before
            // ValidateInsertion, which needs the new rom, bdb and bks together.
            bks = new BlocksInserted();
            bks.OpenBII(rom, bdb);
            hack.ValidateInsertion(rom, bdb, bks);
            this.Text = Hack.btsdstring + " - " + rom.ROMSafeFileName;
            // The group is enabled only after hack is set.
            insertedBlocksGroupBox.Enabled = true;
            ShowInserted();
        }

        private void saveROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (rom.IsROMLoaded)
            {
                // The ROM is written first, then the insertion record and the DSC data, which is
                // keyed by the ROM's file name.
                rom.SaveROM();
                bks.SaveBI(rom, bdb);
                bdb.SaveDSC(rom.ROMFileName, bks);
            }
        }

        /// <summary>
        /// Redraw the insertion record list; its indexes are those of the sorted record
        /// </summary>
        private void ShowInserted()
        {
            // Sorting keeps list index i equal to BlockKeys[i] for the remove and move handlers.
            bks.BlockKeys.Sort();
            insertedListBox.Items.Clear();
            foreach (BlockInsertInfo bii in bks.BlockKeys)
            {
                string name = "";
                foreach (BlockInfo bi in bdb.BlockDatabase)
                {
                    if (bi.BlockID == bii.BlockID)
                    {
                        name = bi.BlockName;
                        break;
                    }
                }
                // For example, Map16 0x2A5 with block ID 3 named Coin shows as "2A5 3 Coin". An ID
                // missing from the database leaves the name empty.
                insertedListBox.Items.Add(Convert.ToString(bii.Map16, 16).ToUpper() + " " + bii.BlockID + " " + name);
            }
        }

        /// <summary>
        /// Read the Map16 box
        /// </summary>
        /// <returns>The Map16 number, -1 after a message when it isn't hex from 0 to FFF or already holds a block</returns>
        private int ReadMap16()
        {
            int map16;
            // HexNumber accepts no sign, so negatives fail, and the upper bound rejects "1000" and
            // above. After a failed parse map16 is 0, but ok is already false.
            bool ok = int.TryParse(map16TextBox.Text, System.Globalization.NumberStyles.HexNumber, null, out map16) && map16 <= 0xFFF;
            // Any number already in the record is refused, including the selected block's own
            // number when moving.
            foreach (BlockInsertInfo bii in bks.BlockKeys)
            {
                if (bii.Map16 == map16)
                    ok = false;
            }
            if (ok)
                return map16;
            MessageBox.Show("The Map16 number must be hex from 0 to FFF, and not hold a block already", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -1;
        }

        private void insertButton_Click(object sender, EventArgs e)
        {
            if (blockListBox.SelectedIndex < 0)
                return;
            int map16 = ReadMap16();
            if (map16 < 0)
                return;
            BlockInsertInfo bii = new BlockInsertInfo();
            bii.Map16 = map16;
            bii.BlockID = ((BlockInfo)bdb.BlockDatabase[blockListBox.SelectedIndex]).BlockID;
            // The record gains the entry only when the ROM insert succeeds. The list is redrawn
            // either way.
            if (hack.InsertBlockROM(bii, bdb, rom))
                bks.BlockKeys.Add(bii);
            ShowInserted();
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (insertedListBox.SelectedIndex < 0)
                return;
            BlockInsertInfo bii = (BlockInsertInfo)bks.BlockKeys[insertedListBox.SelectedIndex];
            // The block is taken out of the ROM before it leaves the record, while its Map16
            // number is still known.
            hack.DeleteBlockROM(bii.Map16, rom);
            bks.BlockKeys.Remove(bii);
            ShowInserted();
        }

        private void moveButton_Click(object sender, EventArgs e)
        {
            if (insertedListBox.SelectedIndex < 0)
                return;
            int map16 = ReadMap16();
            if (map16 < 0)
                return;
            BlockInsertInfo bii = (BlockInsertInfo)bks.BlockKeys[insertedListBox.SelectedIndex];
            // The ROM is moved first, from the old number to the new. The record entry is then
            // updated, and ShowInserted re-sorts it.
            hack.RelocateMap16(rom, bii.Map16, map16);
            bii.Map16 = map16;
            ShowInserted();
        }

        private void reinsertAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (rom.IsROMLoaded)
            {
                // Each block is deleted and inserted again at its same Map16 number. The insert
                // result is not checked, and every entry stays in the record.
                foreach (BlockInsertInfo bii in bks.BlockKeys)
                {
                    hack.DeleteBlockROM(bii.Map16, rom);
                    hack.InsertBlockROM(bii, bdb, rom);
                }
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
