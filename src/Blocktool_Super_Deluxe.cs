/*
 * Keeps a list of block definitions in blocks.db and a per-ROM record of inserted blocks in a .dbk
 * file, both stored with BinaryFormatter under the startup folder, and writes that code into a ROM
 * byte array. Hack locates or installs its own code in the ROM. It then holds a 4096-entry table
 * of 3-byte pointers, one per map16 tile, and fills it as blocks are inserted. Each stored chunk
 * gets an 8-byte "STAR" header, which FindFreeSpace uses to skip used space. ValidateInsertion
 * reconciles the ROM table, the .dbk record and the .db list. It deletes ROM blocks and record
 * entries that have no counterpart.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Blocktool_Super_Deluxe.Properties;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Blocktool_Super_Deluxe {
	/// <summary>
	/// Owns the in-memory block definition list and its file, and exports tooltip text for the
	/// blocks a ROM has inserted.
	/// </summary>
	public class BlockDB
	{
        public enum OpenDBResult
        {
            Failed = 0,
            Success = 1
        }

        /// <summary>
        /// Holds BlockInfo objects; OpenDB replaces the whole list on a successful read, so outside
        /// references to the old list go stale.
        /// </summary>
        private System.Collections.ArrayList blockdb = new ArrayList();
        /// <summary>
        /// Always combined with Application.StartupPath, so the database lives beside the
        /// executable, not in the working directory.
        /// </summary>
        private const string blockfilename = @"blocks.db";

        public System.Collections.ArrayList BlockDatabase
        {
            get { return blockdb; }
            set { blockdb = value; }
        }

        /// <summary>
        /// Returns Success both when the file was read and when it was absent and a new empty file
        /// was written; Failed only after showing a message box.
        /// </summary>
        public BlockDB.OpenDBResult OpenDB()
        {
            if (System.IO.File.Exists(Application.StartupPath + @"//" + blockfilename) == true)
            {
                try
                {
                    System.IO.FileStream stream = new FileStream(Application.StartupPath + @"//" + blockfilename, System.IO.FileMode.Open);
                    IFormatter formatter = new BinaryFormatter();
                    // The binder limits which types the stream may create; any other type raises
                    // SerializationException, handled just below.
                    formatter.Binder = new BlockSerializationBinder();
                    try
                    {
                        blockdb = (System.Collections.ArrayList)formatter.Deserialize(stream);
                    }
                    catch (SerializationException)
                    {
                        MessageBox.Show("Couldn't read blocks.db, it is either damaged or not the original file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // On a read failure the previous contents of blockdb are left untouched.
                        stream.Close();
                        return BlockDB.OpenDBResult.Failed;
                    }
                    stream.Close();
                    return BlockDB.OpenDBResult.Success;
                }
                catch (UnauthorizedAccessException)
                {
                    // Reached when the FileStream constructor is refused, so there is no stream to
                    // close here.
                    MessageBox.Show("Application does not have authorized access to database, has it been set to read only?", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return BlockDB.OpenDBResult.Failed;
                }
            }
            else
            {
                blockdb.Clear(); //Make sure if a user presses cancel when accessing a ROM that is changing databases there's no cross ref
                
                /*No blocks.db file found in application start path, 
                create a new file then*/
                SaveDB();
                // The new file holds an empty ArrayList, so the next OpenDB reads it back without
                // error.
                return BlockDB.OpenDBResult.Success;
            }
        }
        /// <summary>
        /// Method used to write .db file
        /// </summary>
        public void SaveDB()
        {
            // OpenOrCreate creates the file when it is missing, which the OpenDB fallback relies
            // on.
            System.IO.FileStream stream = new FileStream(Application.StartupPath + @"//" + blockfilename, System.IO.FileMode.OpenOrCreate);
            
            IFormatter formatter = new BinaryFormatter();
            
            // The whole ArrayList is the root object, matching the ArrayList cast in OpenDB.
            formatter.Serialize(stream, blockdb);
            
            stream.Close();
        }

        /// <summary>
        /// Writes one line per entry of bks.BlockKeys, in that list's order: map16 in lowercase
        /// hex, a tab, a literal 0, a tab, then the block's description. For example, Map16 0x2A5
        /// gives "2a5\t0\tdescription".
        /// </summary>
        public void SaveDSC(string romfilename, BlocksInserted bks)
        {
            System.IO.StreamWriter sw;
            try
            {
                // The output name comes from the ROM file name without its extension, so
                // "game.smc" becomes game.dsc in the startup folder.
                sw = System.IO.File.CreateText(Application.StartupPath + @"\" + Path.GetFileNameWithoutExtension(romfilename) + ".dsc");
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Couldn't save Lunar Magic tooltips because the program can't access " + Path.GetFileNameWithoutExtension(romfilename) + ".dsc", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (BlockInsertInfo bii in bks.BlockKeys)
            {
                sw.Write(Convert.ToString(bii.Map16, 16));
                sw.Write("\t");
                sw.Write("0");
                sw.Write("\t");
                // Linear search by BlockID; the first match wins, and if no definition matches,
                // the line ends right after the second tab.
                foreach (BlockInfo b in blockdb)
                {
                    if (bii.BlockID == b.BlockID)
                    {
                        // An empty description is replaced by a fixed placeholder so the line
                        // never ends blank when a match exists.
                        if (b.BlockDescription != "")
                        {
                            sw.Write(b.BlockDescription);
                        }
                        else
                        {
                            sw.Write("No description providied in block data");
                        }
                        break;
                    }
                }
                // Terminates the line even when no matching definition was found.
                sw.WriteLine();
            }
            sw.Close();
        }
    }

    /// <summary>
    /// Restricts BinaryFormatter reads of .db and .dbk files to ArrayList, object, string,
    /// primitive types, arrays of these, and types declared in the assembly that defines BlockInfo.
    /// </summary>
    internal sealed class BlockSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // With throwOnError false, an unresolvable name yields null and falls through to the
            // exception below instead of a TypeLoadException.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type != null)
            {
                // Arrays are judged by element type, so the int[] RelocOffsets field passes
                // through the primitive check.
                Type element = type.IsArray ? type.GetElementType() : type;
                if (element == typeof(ArrayList) || element == typeof(object) || element == typeof(string) || element.IsPrimitive || element.Assembly == typeof(BlockInfo).Assembly)
                {
                    return type;
                }
            }
            // This is the SerializationException that OpenDB and OpenBII catch and report as a
            // damaged file.
            throw new SerializationException("Unexpected type in file: " + typeName);
        }
    }

    /// <summary>
    /// A serializable block definition; BinaryFormatter stores its private fields by name, so
    /// renaming or retyping a field stops existing blocks.db files from loading.
    /// </summary>
    [Serializable]
    public class BlockInfo : IComparable
    {
        /// <summary>
        /// Selects the insertion path in Hack.InsertBlockROM: ASM is assembled through xkasIO, BIN
        /// is read as raw bytes and wrapped.
        /// </summary>
        public enum BlockProgram
        {
            ASM = 0,
            BIN = 1,
        }
        
        /// <summary>
        /// Defaults to empty strings; SaveDSC compares the description against "" to choose the
        /// placeholder text.
        /// </summary>
        private string blockname = "";
        private string blockdescription = "";

        private BlockProgram blocktype;
        /// <summary>
        /// The key that BlockInsertInfo.BlockID refers back to; lookups across the code stop at the
        /// first equal ID.
        /// </summary>
        private int blockid;

        //ASMVariables
        private string asmfilename;
        /// <summary>
        /// These seven offsets are byte positions into the BIN file, used only by the BIN insertion
        /// path; a negative value makes that entry return at once.
        /// </summary>
        private int offsetmariobelow;
        private int offsetmarioabove;
        private int offsetmariosides;
        private int offsetspriteabovebelow;
        private int offsetspritesides;
        private int offsetcapeside;
        private int offsetfireball;

        /// <summary>
        /// Positions inside the BIN file of 2-byte values that InsertBlockROM rewrites to absolute
        /// addresses; starts empty rather than null so the foreach there needs no check.
        /// </summary>
        private int[] relocoffsets = new int[0];

        //BINVariables
        private string binfilename;

        public string BlockName
        {
            get { return blockname; }
            set { blockname = value; }
        }
        public string BlockDescription
        {
            get { return blockdescription; }
            set { blockdescription = value; }
        }
        public BlockInfo.BlockProgram BlockType
        {
            get { return blocktype; }
            set { blocktype = value; }
        }
        public int BlockID
        {
            get { return blockid; }
            set { blockid = value; }
        }
        public string ASMFileName
        {
            get { return asmfilename; }
            set { asmfilename = value; }
        }
        public int OffsetMarioBelow
        {
            get { return offsetmariobelow; }
            set { offsetmariobelow = value; }
        }
        public int OffsetMarioAbove
        {
            get { return offsetmarioabove; }
            set { offsetmarioabove = value; }
        }
        public int OffsetMarioSides
        {
            get { return offsetmariosides; }
            set { offsetmariosides = value; }
        }
        public int OffsetSpriteV
        {
            get { return offsetspriteabovebelow; }
            set { offsetspriteabovebelow = value; }
        }
        public int OffsetSpriteH
        {
            get { return offsetspritesides; }
            set { offsetspritesides = value; }
        }
        public int OffsetCapeSide
        {
            get { return offsetcapeside; }
            set { offsetcapeside = value; }
        }
        public int OffsetFireball
        {
            get { return offsetfireball; }
            set { offsetfireball = value; }
        }
        public int[] RelocOffsets
        {
            get { return relocoffsets; }
            set { relocoffsets = value; }
        }
        public string BINFileName
        {
            get { return binfilename; }
            set { binfilename = value; }
        }

        /// <summary>
        /// The order here fixes which of the seven jump and table entries each offset controls in
        /// InsertBlockROM: index 0 is the Mario-below offset, index 6 the fireball offset.
        /// </summary>
        public int[] GetOffsetArray()
        {
            return new int[7] {
                                  offsetmariobelow,
                                  offsetmarioabove,
                                  offsetmariosides,
                                  offsetspriteabovebelow,
                                  offsetspritesides,
                                  offsetcapeside,
                                  offsetfireball
                              };
        }

        /// <summary>
        /// Orders by blockid: a larger ID returns 1, any other case returns -1; a non-BlockInfo
        /// argument throws InvalidCastException from the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            BlockInfo other = (BlockInfo)obj;
            if (this.blockid > other.blockid)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// One inserted block: which map16 tile number holds which BlockInfo ID; serialized into the
    /// .dbk record.
    /// </summary>
    [Serializable]
    public class BlockInsertInfo : IComparable
    {
        /// <summary>
        /// Used directly as the index into Hack's 4096-entry pointer table, so valid values run
        /// from 0 to 4095.
        /// </summary>
        private int map16;
        private int blockid;

        public int Map16
        {
            get { return map16; }
            set { map16 = value; }
        }
        public int BlockID
        {
            get { return blockid; }
            set { blockid = value; }
        }

        /// <summary>
        /// Orders by Map16 the same way BlockInfo orders by ID: a larger value returns 1, any other
        /// case returns -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            BlockInsertInfo other = (BlockInsertInfo)obj;
            if (this.Map16 > other.Map16)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// The per-ROM insertion record, stored as &lt;ROM name&gt;.dbk beside the executable.
    /// </summary>
    public class BlocksInserted
    {
        public enum OpenBIIResult
        {
            Failed = 0,
            Success = 1
        }

        /// <summary>
        /// Holds BlockInsertInfo objects; OpenBII replaces the list after a successful read.
        /// </summary>
        private ArrayList blockkeys = new ArrayList();
        private const string dbkextension = @".dbk";

        public System.Collections.ArrayList BlockKeys
        {
            get { return blockkeys; }
            set { blockkeys = value; }
        }

        public BlocksInserted.OpenBIIResult OpenBII(ROM rom, BlockDB bdb)
        {
            // Only the base name of the ROM is used, so ROMs with the same name in different
            // folders share one .dbk file.
            string openfile = Path.GetFileNameWithoutExtension(rom.ROMFileName);
            openfile = Application.StartupPath + "\\" + openfile + dbkextension;
            if (System.IO.File.Exists(openfile) == true)
            {
                try
                {
                    System.IO.FileStream stream = new FileStream(openfile, System.IO.FileMode.Open);
                    IFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new BlockSerializationBinder();
                    try
                    {
                        // Failure leaves the existing blockkeys list in place, just as OpenDB does
                        // for blockdb.
                        blockkeys = (System.Collections.ArrayList)formatter.Deserialize(stream);
                    }
                    catch (SerializationException)
                    {
                        // The message uses ROMSafeFileName while the path above uses ROMFileName.
                        MessageBox.Show("Couldn't read " + Path.GetFileNameWithoutExtension(rom.ROMSafeFileName) + ".dbk , it is either damaged or not the original file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        stream.Close();
                        return BlocksInserted.OpenBIIResult.Failed;
                    }
                    stream.Close();
                    return BlocksInserted.OpenBIIResult.Success;
                }
                catch (UnauthorizedAccessException)
                {
                    // Thrown by the FileStream constructor, so no stream is open at this point.
                    MessageBox.Show("Application does not have authorized access to block insertion record, make sure it's not Read-Only", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return BlocksInserted.OpenBIIResult.Failed;
                }
            }
            else
            {
                //No .dbk file found for this ROM in application start path, create a new one
                SaveBI(rom, bdb);
                // The new file holds whatever blockkeys held before this call, and the method
                // still reports Success.
                MessageBox.Show("No file block insertion record for this ROM was found, a new one has been created.", "Note", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return BlocksInserted.OpenBIIResult.Success;
            }
        }
        /// <summary>
        /// Method used to write .dbk file
        /// </summary>
        public void SaveBI(ROM rom, BlockDB bdb)
        {
            // Builds the same <base name>.dbk name that OpenBII reads, under the startup folder.
            string savefile = Path.GetFileNameWithoutExtension(rom.ROMFileName);
            savefile += dbkextension;
            System.IO.FileStream stream = new FileStream(Application.StartupPath + @"//" + savefile, System.IO.FileMode.OpenOrCreate);
            
            IFormatter formatter = new BinaryFormatter();
            
            // The whole ArrayList is the root object, matching the cast in OpenBII.
            formatter.Serialize(stream, blockkeys);
            
            stream.Close();
        }
    }

    /// <summary>
    /// Installs the block-handling code into the ROM, manages its map16 pointer table, and places
    /// block code into free space with an 8-byte tagged header.
    /// </summary>
    class Hack
    {
        /// <summary>
        /// The 4-byte tag that opens every header InsertRATS writes and FindFreeSpace looks for.
        /// </summary>
        private byte[] ASCIISTAR = System.Text.Encoding.ASCII.GetBytes("STAR");
        
        /// <summary>
        /// Used only to print the inserted offset in PatchROM's success message, shifted by 0x200.
        /// </summary>
        private const int headersize = 0x200;
        public const string btsdstring = @"Blocktool Super Deluxe";
        /// <summary>
        /// Header layout: 4 tag bytes, 2 bytes of (length - 1), then 2 bytes of its bitwise
        /// complement.
        /// </summary>
        private const int RATSsize = 8;
        /// <summary>
        /// Free space runs are never allowed to cross a 32K (0x8000) boundary; see
        /// FFSIndexIncrement.
        /// </summary>
        private const int banksize = 0x8000;
        /// <summary>
        /// One 3-byte table entry per map16 tile, 4096 entries, so the table spans 12288 bytes.
        /// </summary>
        private const int map16count = 4096;
        /// <summary>
        /// PC offset of the hack's header; it is the found position of btsdstring minus RATSsize,
        /// so that string must sit at the first byte of the hack data.
        /// </summary>
        private int hackoffset;
        /// <summary>
        /// The pointer table starts this many bytes into the hack data, after the header.
        /// </summary>
        private const int tableoffset = 0x6B;
        /// <summary>
        /// Two ASCII digits at this position inside the hack data give the installed code version.
        /// </summary>
        private const int versionoffset = 0x17;
        /// <summary>
        /// An installed version below this value makes the constructor reinstall the code.
        /// </summary>
        private const int versioncode = 15;
        /// <summary>
        /// Free space searches for both the hack and each block start at PC 0x80000.
        /// </summary>
        private const int expansionoffs = 0x80000;

        /// <summary>
        /// The order matters: patch if needed, locate the header, then compare versions. Every
        /// other method depends on hackoffset being set here.
        /// </summary>
        public Hack(ROM rom, bool ispatched)
        {
            if (ispatched == false)
            {
                PatchROM(rom);
            }
            hackoffset = General.StringSearch(btsdstring, rom.ROMStore, 0) - RATSsize;
            if (versioncode > GetCodeVersion(rom))
            {
                MessageBox.Show("Older version of block code detected, repatching...", "Note", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                //find currently inserted blocks
                int[] hexptrs = new int[map16count];
                for (int i = 0; i < map16count; i++)
                {
                    hexptrs[i] = GetBlockPointer(rom.ROMStore, i);
                }
                // The 16-bit size field at header bytes 4-5 holds the stored length minus one.
                ushort hackcodesize = BitConverter.ToUInt16(rom.ROMStore, hackoffset + 4);
                // Zeroing the header removes the STAR tag, so FindFreeSpace treats this area as
                // free again when PatchROM searches.
                Array.Clear(rom.ROMStore, hackoffset, hackcodesize + RATSsize);
                //patch new hack
                PatchROM(rom);
                // The new copy may land elsewhere, so the header is searched for again before any
                // table write.
                hackoffset = General.StringSearch(btsdstring, rom.ROMStore, 0) - RATSsize;
                //set originals back
                for (int i = 0; i < map16count; i++)
                {
                    // 0xFFFFFF entries were empty and are left at whatever the new table holds.
                    if (hexptrs[i] != 0xFFFFFF)
                    {
                        // Saved pointers are LoROM while SetBlockPointer expects a PC offset,
                        // hence the conversion back.
                        SetBlockPointer(rom, i, General.LoROM2PC(hexptrs[i], rom.IsSA1));
                    }
                }
            }
        }      
        /// <summary>
        /// Get code version of block code
        /// </summary>
        ///<param name="rom">ROM</param>
        private int GetCodeVersion(ROM rom)
        {
            // Reads exactly two ASCII characters; for example "15" gives 15. Non-digit text makes
            // Convert.ToInt32 throw FormatException.
            string version = System.Text.Encoding.ASCII.GetString(rom.ROMStore, hackoffset + versionoffset + RATSsize, 2);
            return Convert.ToInt32(version);
        }
        /// <summary>
        /// Insert the hack into the ROM
        /// </summary>
        /// <param name="rom">ROM</param>
        private void PatchROM(ROM rom)
        {
            // Each of these ten fixed offsets gets a 7-byte stub: opcode 0xA9 with operand i*3, a
            // 3-byte 0x22 call into the hack, then 0xEA.
            int[] freespaceOffs = new int[]{ 0x037690, 0x0376A0, 0x0376B0, 0x037720, 0x037730, 0x037780, 0x0377C0, 0x0376C0,
                                0x0376D0, 0x0376E0};
            int[] hackOffs = { 0x310F, 0x3115 };
            // The search size covers only the payload; FindFreeSpace adds room for the header
            // itself.
            int offset = FindFreeSpace( rom.ROMStore, expansionoffs, Resources.hack15.Length);
            if (offset!= -1)
            {
                InsertRATS(Resources.hack15, rom.ROMStore, offset);
                //insert freespace table
                for (int i=0;i<freespaceOffs.Length;i++)
                {
                    rom.ROMStore[freespaceOffs[i]] = 0xA9;//lda.b
                    // The operand steps by 3 per stub: i = 4 stores 0x0C, and i = 9 stores 0x1B.
                    rom.ROMStore[freespaceOffs[i]+1] = (byte)((i)*3);//Index*3
                    rom.ROMStore[freespaceOffs[i]+2] = 0x22;//jsl
                    // The call target is 0x3100 bytes into the hack data. Only the low three bytes
                    // of the converted address are copied.
                    Array.Copy(BitConverter.GetBytes(General.PC2LoROM(offset+RATSsize+0x3100,rom.IsSA1)),0,rom.ROMStore,freespaceOffs[i]+3,3);//free space hook in hack
                    rom.ROMStore[freespaceOffs[i]+6] = 0xEA;//nop
                }
                //point RATS header code to itself
                for (int i=0;i<hackOffs.Length;i++)
                {
                    // Each of these two slots holds an offset relative to the hack data start;
                    // adding that start's LoROM address makes it absolute. Four bytes are read but
                    // only three are written back.
                    int pointer = BitConverter.ToInt32(rom.ROMStore,offset+RATSsize+hackOffs[i]); //byte[] -> int
                    pointer += General.PC2LoROM(offset + RATSsize,rom.IsSA1);
                    Array.Copy( BitConverter.GetBytes(pointer), 0, rom.ROMStore, offset + RATSsize + hackOffs[i], 3);
                }
                // The offset shown is the PC offset plus headersize (0x200).
                MessageBox.Show("Hack inserted at PC 0x" + Convert.ToString(offset+headersize,16).ToUpper(), "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // Nothing is written to the ROM on this branch.
                MessageBox.Show("Not enough free space was found to accomodate the hack", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }
        /// <summary>
        /// Writes the 8-byte header and then the payload. For example, a 0x100-byte source gets
        /// bytes FF 00 at +4 and 00 FF at +6, then the payload from +8.
        /// </summary>
        private void InsertRATS(byte[] source, byte[] dest, int offset)
        {
            Array.Copy(ASCIISTAR, 0, dest, offset, ASCIISTAR.Length);
            // Takes the low two bytes of the length-minus-one value; the next line stores its
            // complement so a reader can validate the pair.
            Array.Copy(BitConverter.GetBytes(source.Length - 1), 0, dest, offset + 4, 2);//2 bytes for source.Length-1
            Array.Copy(BitConverter.GetBytes(~(source.Length - 1)), 0, dest, offset + 6, 2);//2 bytes for NOT source.Length-1
            Array.Copy(source, 0, dest, offset + RATSsize, source.Length);
        }
        /// <param name="file">ROM file stored as an array of bytes</param>
        /// <returns>PC address of pointer to free space</returns>
        private int FindFreeSpace(byte[] file, int startoffset, int sizeneeded)
        {
            sizeneeded += RATSsize;
            int offset = startoffset;
            int freespace = 0;
            int i;
            // Stops once the run is long enough, or 8 bytes before the end of the file.
            while (freespace < sizeneeded && offset < file.Length - RATSsize)
            {
                //make sure can't insert in the bank which has $00 as data
                if (offset / banksize == file[0x37626] || (offset / banksize == file[0x37626] - 1))
                {
                    offset = ((offset / banksize) + 1) * banksize;
                    continue;
                }
                bool foundstar = false;
                // The loop sets foundstar only when all four tag bytes match.
                for (i = 0; i < 4; i++)
                {
                    if (ASCIISTAR[i]!= file[offset + i])
                    {
                        break;
                    }
                    if (i == 3)
                    {
                        foundstar = true;
                    }
                }
                if (foundstar)
                {
                    //FOUND STAR
                    ushort length = BitConverter.ToUInt16(file, offset + 4);
                    ushort nlength = BitConverter.ToUInt16(file, offset + 6);
                    // A tag counts only if its length field equals the complement of the next
                    // field. A valid chunk with length 0x00FF is skipped as 0x100 data bytes plus
                    // 8 header bytes, and the free count restarts.
                    if (length == (~nlength & 0xFFFF))
                    {
                        offset += length + RATSsize + 1;//+1 for next free space
                        freespace = 0;
                        continue;
                    }
                }
                //reached if doesn't find a valid block with header STAR
                FFSIndexIncrement(ref offset, ref freespace);
            }
            // The loop can only exit with freespace equal to sizeneeded or below it. For example,
            // if offset 0x80120 is reached with freespace 0x108, the run starts at 0x80018.
            if (freespace == sizeneeded)
            {
                return offset - freespace;
            }
            return -1;
        }
        /// <summary>
        /// Increment offset by one
        /// Freespace set to zero if passes 32K border
        /// </summary>
        /// <param name="offset">offset to be incremented</param>
        /// <param name="freespace">set to zero if passes border</param>
        private void FFSIndexIncrement(ref int offset, ref int freespace)
        {
            // If the step crosses into a new bank the count restarts. For example, going from
            // 0x87FFF to 0x88000 sets freespace to 0, so a run can begin exactly at 0x88000.
            int oldbank = offset / banksize;
            offset++;
            freespace++;
            if (oldbank != (offset / banksize))
            {
                freespace = 0;
            }
        }

        /// <summary>
        /// Looks up the definition by ID, builds its code, stores it in free space with a header,
        /// and points the map16 table entry at it. Returns false after any failure, mostly with a
        /// message box.
        /// </summary>
        public bool InsertBlockROM(BlockInsertInfo bii, BlockDB bdb, ROM rom)
        {
            // If no ID matches, this blank BlockInfo is used; its default BlockType is ASM (0), so
            // it goes down the assembly path.
            BlockInfo binfo = new BlockInfo();
            foreach (BlockInfo b in bdb.BlockDatabase)
            {
                if (b.BlockID == bii.BlockID)
                {
                    binfo = b;
                    break;
                }
            }
            if (binfo.BlockType == BlockInfo.BlockProgram.ASM)
            {
                xkasIO xkas = new xkasIO();
                // This first pass at a fixed address serves only to learn the code length for the
                // free space search.
                byte[] bytecode = xkas.Assemble(0x1E8000, binfo, rom.IsSA1);
                if (bytecode != null)
                {
                    int offset = FindFreeSpace(rom.ROMStore, expansionoffs, bytecode.Length);
                    // FindFreeSpace returns -1 on failure; a result of 0 is also treated as
                    // failure here.
                    if (offset > 0)
                    {
                        // Assembled a second time at the real position after the header, since the
                        // code depends on its address.
                        bytecode = xkas.Assemble(offset + RATSsize, binfo, rom.IsSA1);
                        InsertRATS(bytecode, rom.ROMStore, offset);
                        // SetBlockPointer converts this PC offset to LoROM before storing it.
                        SetBlockPointer(rom, bii.Map16, offset + RATSsize);
                        return true;
                    }
                    MessageBox.Show("Not enough free space was found to accomodate the block", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    
                }
                return false;
            }
            else
            {
                BINReader binreader = new BINReader();
                byte[] file = binreader.OpenBIN(binfo);
                if (file != null)
                {
                    // Room for 7 three-byte jumps, 7 four-byte table entries and the file:
                    // file.Length + 49 bytes, plus the header that FindFreeSpace adds.
                    int offset = FindFreeSpace(rom.ROMStore, expansionoffs, file.Length + 4 * 7 + 3 * 7);
                    if (offset > 0)
                    {
                        // Layout of the stored data: jumps at +0..20, table at +21..48, file from
                        // +49. Jump i carries only the low 16 bits of table entry i's address, at
                        // data start + 21 + 4*i.
                        byte[] jumps = new byte[3 * 7];
                        for (int i = 0; i < 7; i++)
                        {
                            jumps.SetValue((byte)0x4C, 3 * i);//jmp
                            Array.Copy(BitConverter.GetBytes(General.PC2LoROM(offset + RATSsize + jumps.Length + 4 * i, rom.IsSA1)), 0, jumps, 3 * i + 1, 2);//4x7 bytes after all the jumps will be where the table lies
                        }

                        byte[] table = new byte[4 * 7];
                        for (int i = 0; i < 7; i++)
                        {
                            table.SetValue((byte)0x20, 4 * i);//jsr
                            // Each entry starts as a 0x20 call to the first byte of the file (data
                            // start + 49) followed by 0x6B; the offset loop then adds the entry's
                            // offset to the 16-bit operand.
                            Array.Copy(BitConverter.GetBytes(General.PC2LoROM(offset + RATSsize + 4 * 7 + 3 * 7, rom.IsSA1)), 0, table, 4 * i + 1, 2);//code follow the tables and jumps
                            table.SetValue((byte)0x6B, 4 * i + 3);//RTL
                        }
                        //add offsets
                        for (int i = 0; i < binfo.GetOffsetArray().Length; i++)
                        {
                            // GetOffsetArray builds a new array on each call. Offsets must fall
                            // inside the file: an offset of 0x10 turns the call target into data
                            // start + 49 + 0x10.
                            if (binfo.GetOffsetArray()[i] >= 0)
                            {
                                if (binfo.GetOffsetArray()[i] < file.Length)
                                {
                                    Array.Copy(BitConverter.GetBytes(BitConverter.ToInt16(table, i * 4 + 1) + binfo.GetOffsetArray()[i]), 0, table, i * 4 + 1, 2);
                                }
                                else
                                {
                                    MessageBox.Show("Out of range offset for block ID " + bii.BlockID + " has been found.\n" +
                                        "the block is 0x" + Convert.ToString(file.Length, 16).ToUpper() + " bytes long and the offset is 0x" +
                                        Convert.ToString(binfo.GetOffsetArray()[i], 16).ToUpper() + " / " + binfo.GetOffsetArray()[i],
                                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    // Nothing has been written to the ROM yet, so returning here
                                    // leaves it unchanged.
                                    return false;
                                }
                            }
                            else
                            {
                                // A negative offset replaces the 0x20 opcode with 0x6B, so the
                                // entry returns straight away without calling into the file.
                                table[i * 4] = 0x6B;//RTL
                            }
                        }
                        //concatenate
                        byte[] bytecode = new byte[file.Length + jumps.Length + table.Length];
                        Array.Copy(jumps, 0, bytecode, 0, jumps.Length);
                        Array.Copy(table, 0, bytecode, jumps.Length, table.Length);
                        Array.Copy(file, 0, bytecode, jumps.Length + table.Length, file.Length);
                        //relocate
                        foreach (int roff in binfo.RelocOffsets)
                        {//LoROM address = banking border + PC address
                            try
                            {
                                // The 2-byte value at roff is a position inside the file. It is
                                // replaced with the low 16 bits of the converted address of that
                                // position: a stored 0x0020 becomes the address of data start + 49
                                // + 0x20.
                                Array.Copy(BitConverter.GetBytes(General.PC2LoROM((offset + RATSsize + jumps.Length + table.Length + BitConverter.ToInt16(file, roff)) & 0xffff, rom.IsSA1)), 0, bytecode, jumps.Length + table.Length + roff, 2);
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                MessageBox.Show("Out of range reloc offset for block ID " + bii.BlockID + " has been found.\n" + 
                                    "the block is 0x" + Convert.ToString(file.Length, 16).ToUpper() + " bytes long and the reloc offset is 0x" +
                                    Convert.ToString(roff, 16).ToUpper(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // As with the offset check, the ROM is still unchanged when this
                                // returns.
                                return false;
                            }
                        }

                        InsertRATS(bytecode, rom.ROMStore, offset);

                        SetBlockPointer(rom, bii.Map16, offset + RATSsize);
                        return true;
                    }
                    MessageBox.Show("Not enough free space was found to accomodate the block", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                return false;
            }
        }

        /// <summary>
        /// Only the 8-byte header is zeroed, which is enough for FindFreeSpace to count the area as
        /// free; the code bytes stay in place. The table entry is then marked empty.
        /// </summary>
        public void DeleteBlockROM(int map16, ROM rom)
        {
            int offset = GetBlockPointer(rom.ROMStore, map16);
            if (offset != 0xFFFFFF)
            {
                offset = General.LoROM2PC(offset, rom.IsSA1);
                Array.Clear(rom.ROMStore, offset - RATSsize, RATSsize);
                SetBlockPointer(rom, map16, 0xFFFFFF);
            }
        }

        /// <summary>
        /// Each entry is 3 bytes at hack data + tableoffset + 3*map16. Four bytes are read and
        /// masked to 24 bits, so the result is a LoROM address or 0xFFFFFF.
        /// </summary>
        private int GetBlockPointer(byte[] file, int map16)
        {
            return BitConverter.ToInt32(file, hackoffset + tableoffset + RATSsize + map16 * 3)&0xffffff;
        }
        /// <summary>
        /// Takes a PC offset, or 0xFFFFFF to mark the entry empty.
        /// </summary>
        private void SetBlockPointer(ROM rom, int map16, int offset)
        {
            // 0xFFFFFF marks an empty entry, so it is written as it is
            if (offset != 0xFFFFFF)
                offset = General.PC2LoROM(offset, rom.IsSA1);
            // Only the low three bytes of the int are copied, so neighbouring entries are not
            // touched.
            Array.Copy(BitConverter.GetBytes(offset), 0, rom.ROMStore, hackoffset + tableoffset + RATSsize + map16 * 3, 3);
        }
        /// <summary>
        /// Moves only the pointer: the code stays where it is, the new tile points to it, and the
        /// old tile becomes empty.
        /// </summary>
        public void RelocateMap16(ROM rom, int map16old, int map16new)
        {
            int offset = General.LoROM2PC(GetBlockPointer(rom.ROMStore, map16old), rom.IsSA1);
            //Update Map16 offset
            SetBlockPointer(rom,map16new,offset);
            SetBlockPointer(rom, map16old, 0xFFFFFF);
        }

        /// <summary>
        /// Runs two passes. The first walks all 4096 table entries against the .dbk record; the
        /// second checks every record entry against the .db list. ROM blocks with no counterpart
        /// are deleted, and the findings are reported in up to three message boxes.
        /// </summary>
        public void ValidateInsertion(ROM rom, BlockDB bdb, BlocksInserted bks)
        {
            // These arrays grow by one element per finding via Array.Resize.
            int[] nomatch = new int[0];//block map16 wasn't found in the db record
            int[] badhex  = new int[0];//block pointer corresponds to no map16 value in db record
            int[] removebdb = new int[0];//block id not in db file
            string tbnomatch = "", tbbadhex = "";
            string lsremovebdb = "";
            //Check hack table
            for (int i = 0; i<map16count;i++)
            {
                // An empty ROM entry that the record claims is filled is only reported, never
                // repaired here.
                if (GetBlockPointer(rom.ROMStore,i) == 0xFFFFFF)
                {
                    foreach(BlockInsertInfo bii in bks.BlockKeys)
                    {
                        if (bii.Map16 == i)
                        {
                            Array.Resize(ref nomatch, nomatch.Length + 1);
                            nomatch[nomatch.Length - 1] = i;
                            // Only the first nine such tiles are added to the message text; all of
                            // them are counted.
                            if (nomatch.Length < 10)
                            {
                                tbnomatch += "0x" + Convert.ToString(i, 16).ToUpper() + "\n";
                            }
                        }
                    }
                }
                else//hack table has a valid pointer
                {
                    bool found = false;
                    foreach(BlockInsertInfo bii in bks.BlockKeys)
                    {
                        if (bii.Map16 == i)
                        {
                            found = true;
                            break;
                        }
                    }
                    // A ROM pointer with no record entry is deleted from the ROM at once.
                    if (found == false)
                    {
                        Array.Resize(ref badhex, badhex.Length + 1);
                        badhex[badhex.Length - 1] = i;
                        tbbadhex += "0x" + Convert.ToString(i, 16).ToUpper() + "\n";
                        //Delete block properly
                        DeleteBlockROM(i, rom);
                    }
                }
            }
            //Check insertion record against .db file
            for (int i = 0;i<bks.BlockKeys.Count;i++)
            {
                BlockInsertInfo bii = (BlockInsertInfo)bks.BlockKeys[i];
                bool idfound = false;
                foreach (BlockInfo b in bdb.BlockDatabase)
                {
                    if (b.BlockID == bii.BlockID)
                    {
                        idfound = true;
                        break;
                    }
                }
                // The block is removed from the ROM here; its record entry is removed after this
                // loop, so the indexed walk over BlockKeys is not disturbed.
                if (idfound == false)
                {
                    Array.Resize(ref removebdb, removebdb.Length + 1);
                    removebdb[removebdb.Length - 1] = bii.BlockID;
                    lsremovebdb += bii.BlockID.ToString() + "\n";
                    DeleteBlockROM(bii.Map16, rom);
                }                
            }
            //clear refs to block in.db
            foreach (int r in removebdb)
            {
                // Each listed ID removes the first record entry with that ID, one per listing, so
                // duplicates listed twice remove two entries.
                int index = 0;
                for (int i = 0; i < bks.BlockKeys.Count; i++)
                {
                    BlockInsertInfo bii = (BlockInsertInfo)bks.BlockKeys[i];
                    if (bii.BlockID == r)
                    {
                        index = i;
                        break;
                    }
                }
                bks.BlockKeys.RemoveAt(index);
            }
            // The ROM and record changes above are not saved here; the caller decides whether to
            // save.
            if (nomatch.Length > 0)
            {
                MessageBox.Show(   "The block insertion record " + Path.GetFileNameWithoutExtension(rom.ROMSafeFileName) + ".dbk contains blocks which are not present in the ROM.\n"
                                 + "The first 10 missing map16 entries are listed. \n\n" 
                                 + tbnomatch + "\n"
                                 + "The blocks will be reinserted when the Reinsert all menu item is selected, otherwise they'll be left out of the ROM", "Note", MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning);
            }
            if (badhex.Length > 0)
            {
                MessageBox.Show(   "The ROM contains blocks which aren't found in the block insertion record " + Path.GetFileNameWithoutExtension(rom.ROMSafeFileName) + ".dbk.\n"
                                 + "The first 10 unaccounted for map16 entries are listed. \n\n"
                                 + tbbadhex + "\n"
                                 + "The above blocks have been removed from the ROM, but it hasn't been saved.\n"
                                 + "Make sure the same .dbk is being accessed as when the block as when they were inserted.", "Error", MessageBoxButtons.OK,
                                 MessageBoxIcon.Error);
            }
            if (removebdb.Length > 0)
            {
                MessageBox.Show("The block insertion record (.dbk) contains blocks which are apparently inserted but have no entry in the database (.db)\n" +
                                "The first 10 missing block IDs are listed:\n\n" + lsremovebdb +
                                "\nThe entries have been removed from the insertion record and ROM, but it hasn't been saved.", "Error", MessageBoxButtons.OK,
                                 MessageBoxIcon.Error);
            }
        }
    }
}
