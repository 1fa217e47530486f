/*
 * Reads a block's BIN file into memory as raw bytes, using the block's file name relative to the
 * application's startup folder. Every failure is reported in an error box naming the block ID, and
 * the method then returns null instead of throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Blocktool_Super_Deluxe
{
	public class BINReader
	{
        /// <summary>
        /// Open a BIN file
        /// </summary>
        /// <param name="bi">The block whose BIN file to open</param>
        /// <returns>The uncompressed graphics</returns>
        public byte[] OpenBIN(BlockInfo bi)
        {
            // The file name is resolved against the current directory, so that directory is reset
            // to the startup folder first. This changes process-wide state that any later relative
            // path also sees.
            Directory.SetCurrentDirectory(Application.StartupPath);

            // Stays null on every failure path, and null is what callers receive in that case.
            byte[] bindata = null;
            if (File.Exists(bi.BINFileName))
            {
                // The file can vanish or get locked between the existence check and the read, so
                // the catches below are still needed.
                try
                {
                    bindata = File.ReadAllBytes(bi.BINFileName);
                }
                catch (FileNotFoundException)
                {
                    MessageBox.Show("File \"" + bi.BINFileName + "\" for block ID " + bi.BlockID + " does not exist.",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (UnauthorizedAccessException)
                {
                    MessageBox.Show("File \"" + bi.BINFileName + "\" for block ID " + bi.BlockID + " is read only and can't be accessed",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (IOException)
                {
                    // FileNotFoundException derives from IOException, so it is taken by the
                    // earlier clause; this one gets the remaining I/O failures, such as sharing
                    // violations.
                    MessageBox.Show("File \"" + bi.BINFileName + "\" for block ID " + bi.BlockID + " is being used by another process or is otherwise inaccessible",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (ArgumentException)
                {
                    MessageBox.Show("An invalid filename was entered for block ID " + bi.BlockID + ".", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("File \"" + bi.BINFileName + "\" for block ID " + bi.BlockID + " does not exist.",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return bindata;
        }
    }
}
