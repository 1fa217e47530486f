/*
 * Loads a headered SNES ROM chosen by the user into memory without its 0x200-byte header. It
 * accepts the ROM only when the editor's name string sits at the expected offset, and notes
 * whether the cartridge is SA-1. SaveROM writes the in-memory image back just past the file's
 * header. SaveROM uses the file name and image stored by a successful OpenROM, so it must come
 * after one. ROMStore has a setter, and SaveROM writes whatever array it holds at that time.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Blocktool_Super_Deluxe
{
    public class ROM
    {
        /// <summary>
        /// The header size, and the bank size used to test whether a header is present.
        /// </summary>
        const int headersize = 0x200;
        const int banksize = 0x8000;
        const string lmstring = "Lunar Magic";
        const int lmstringoffset = 0x7F0A0;
        const string romfilter = "SNES ROMs (*.smc, *.fig, *.bin) | *.smc;*.fig;*.bin| All Files (*.*)|*.*";
        public enum OpenROMResult { SucceededPatched, SucceededUnpatched, Failed };

        /// <summary>
        /// Only ever set to true; a later failed open leaves it true, with the earlier ROM still in
        /// memory.
        /// </summary>
        bool isromloaded;
        bool issa1;
        string romfilename;
        string romsafefilename;
        byte[] romstore;

        public bool IsROMLoaded
        {
            get { return isromloaded; }
        }
        public bool IsSA1
        {
            get { return issa1; }
        }
        public string ROMFileName
        {
            get { return romfilename; }
        }

        public string ROMSafeFileName
        {
            get { return romsafefilename; }
        }

        public byte[] ROMStore
        {
            get { return romstore; }
            set { romstore = value; }
        }

        /// <summary>
        /// Open a ROM
        /// </summary>
        public OpenROMResult OpenROM()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = romfilter;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // FileMode.Open without an access argument asks for read and write access, so
                    // a read-only file raises the UnauthorizedAccessException handled below.
                    FileStream fs = new FileStream(ofd.FileName, FileMode.Open);
                    // Example: a 1 MiB image plus header is 0x100200 bytes, and 0x100200 % 0x8000
                    // is 0x200, so it is accepted. A bare 0x100000-byte image gives 0 and is
                    // rejected.
                    if (fs.Length % banksize == headersize)//Lunar Magic always expands by banks and saves a header <_<
                    {
                        fs.Seek(headersize, SeekOrigin.Begin);//Skip the header
                        BinaryReader br = new BinaryReader(fs);
                        byte[] data = br.ReadBytes((int)fs.Length - headersize);//-0x200: We don't want a header, do we?
                        // The first "Lunar Magic" must sit exactly at 0x7F0A0. Finding it
                        // elsewhere, or earlier, counts as not saved by the editor, and leaves
                        // the image loaded before in romstore.
                        if (General.StringSearch(lmstring, data, 0) == lmstringoffset)
                        {
                            // The file name, the loaded flag and the SA-1 flag also change only
                            // after the check passes. A rejected file therefore leaves all of the
                            // previous ROM's state untouched.
                            romstore = data;
                            romfilename = ofd.FileName;
                            romsafefilename = new FileInfo(romfilename).Name;
                            isromloaded = true;
                            CheckCartType();
                            // A match of the tool's marker anywhere in the image reports the ROM
                            // as already patched.
                            if (General.StringSearch(Hack.btsdstring, romstore, 0) >= 0)
                            {
                                fs.Close();
                                return OpenROMResult.SucceededPatched;
                            }
                            else
                            {
                                fs.Close();
                                return OpenROMResult.SucceededUnpatched;
                            }
                        }
                        else
                        {
                            MessageBox.Show("This isn't a SMW ROM that has been saved in Lunar Magic",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            fs.Close();
                            return OpenROMResult.Failed;
                        }
                    }
                    else
                    {
                        MessageBox.Show("This ROM has no 0x200 byte header", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        fs.Close();
                        return OpenROMResult.Failed;
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    MessageBox.Show("Application doesn't have authorized access", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return OpenROMResult.Failed;
                }
                catch (IOException)
                {
                    MessageBox.Show("The file is being used by another process or is otherwise inaccessible", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return OpenROMResult.Failed;
                }
            }
            else
            {
                return OpenROMResult.Failed;
            }
        }

        private void CheckCartType()
        {
            // Both bytes of the headerless image must match to set the flag. Any other pair, even
            // with one byte matching, clears it, so opening a different ROM resets the value.
            if ((romstore[0x7FD5] == 0x23) && (romstore[0x7FD6] == 0x35))
                issa1 = true;
            else
                issa1 = false;
        }

        public void SaveROM()
        {
            FileStream fs;
            try
            {
                // Opening an existing file never truncates it, so bytes beyond the written image
                // stay in place.
                fs = new FileStream(romfilename, FileMode.Open);
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("The file has been moved since it has been opened", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return;
            }
            catch (IOException)
            {
                MessageBox.Show("The file is being used by another process or is otherwise inaccessible", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return;
            }
            // Only the data after the header is rewritten, so the file's header bytes are kept
            // unchanged.
            fs.Seek(headersize, SeekOrigin.Begin);//Skip the header
            fs.Write(romstore, 0, romstore.Length);
            fs.Close();
        }
    }
}
