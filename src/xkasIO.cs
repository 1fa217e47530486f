/*
 * Assembles a block's ASM source with the external xkas.exe and returns only the machine code
 * produced for that block. WrapASM writes temp.asm containing a lorom directive, an org at the
 * block's address, the source and a trailing marker. Assemble then runs xkas to produce temp.bin
 * and cuts the output from the block's offset up to that marker. Both temp files live in the
 * startup folder and are cleared before each run, so two assemblies must not overlap.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace Blocktool_Super_Deluxe
{
    class xkasIO
    {
        const string xkasoutputbin="temp.bin";
        const string xkasinputasm = "temp.asm";
        /// <summary>
        /// The marker is assembled as bytes right after the block's code. The result is cut at its
        /// first occurrence, so source that assembles to the same bytes would shorten the output.
        /// </summary>
        const string endstring = "ENDOFFILE";

        /// <summary>
        /// Assemble the specified machine language file.
        /// </summary>
        /// <param name="offset">The PC offset of the file</param>
        /// <param name="bi">The block to be assembled</param>
        /// <returns>The assembled machine language</returns>
        public byte[] Assemble(int offset, BlockInfo bi, bool issa1)
        {
            byte[] machinelangout = null;

            Directory.SetCurrentDirectory(Application.StartupPath);

            #region Delete xkas input file
            try
            {
                File.Delete(xkasinputasm);
            }
            catch (UnauthorizedAccessException)
            {
                // Clearing the read-only attribute lets CreateText in WrapASM overwrite the file
                // afterwards.
                File.SetAttributes(xkasinputasm, FileAttributes.Normal);
            }
            catch (System.IO.FileNotFoundException)
            { }
            #endregion
            #region Delete xkas output file
            try
            {
                File.Delete(xkasoutputbin);
            }
            catch (UnauthorizedAccessException)
            {
                File.SetAttributes(xkasoutputbin, FileAttributes.Normal);
                // Removing the old output keeps a previous run's temp.bin from being read as this
                // run's result.
                File.Delete(xkasoutputbin);
            }
            catch (System.IO.FileNotFoundException)
            { }
            #endregion

            #region Check if the ASM file exists
            if (File.Exists(bi.ASMFileName))
            {
                try
                {
                    WrapASM(bi.ASMFileName, offset, issa1);
                }
                catch (IOException)
                {
                    MessageBox.Show("File \"" + bi.ASMFileName + "\" for block ID " + bi.BlockID + " is being used by another process or is otherwise inaccessible",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

                #region Run XKas
                Process p = new Process();
                p.StartInfo.FileName = Application.StartupPath + "//xkas.exe";
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.Arguments = xkasinputasm + " " + xkasoutputbin;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();

                // The whole redirected output is read before WaitForExit, so xkas cannot block on
                // a full pipe while this thread waits for it to exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                p.Dispose();
                #endregion

                #region Check if xkas was successful
                // Any text at all on standard output counts as failure and is shown verbatim; a
                // successful run is expected to print nothing.
                if (output.Length != 0)
                {
                    MessageBox.Show("Errors occurred during the assembly of " + bi.ASMFileName + "\n\n" + output, "xkas error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                #endregion

                // The output file holds the code at the file position given by offset, and the
                // bytes before that position are skipped when copying.
                machinelangout = File.ReadAllBytes(xkasoutputbin);
                //Truncate the file
                byte[] truncated = new byte[machinelangout.Length];//Create a new truncated array because blindly resizing is slow
                // Example: an SA-1 offset of 0x200010 (2097152 + 0x10) becomes 0x10 before the
                // copy. Offsets below 2097152, or any offset on non-SA-1 ROMs, are used unchanged.
                if (issa1)//hotfix for an SA1 issue where the offset may be over  2097152
                    if (offset >= 2097152)
                        offset -= 2097152;
                // Only Length minus offset bytes are filled in the buffer. Resize then keeps just
                // the bytes before the first marker, dropping the marker and the zero padding
                // after it.
                Array.Copy(machinelangout, offset, truncated, 0, machinelangout.Length - offset);
                Array.Resize(ref truncated, General.StringSearch(endstring, truncated, 0));
                machinelangout = truncated;
            }
            else
            {
                MessageBox.Show("File \"" + bi.ASMFileName + "\" for block ID " + bi.BlockID + " does not exist.",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            #endregion

            return machinelangout;
        }

        /// <summary>
        /// Append an "end of file" string to an ASM file unknown to xkasIO
        /// </summary>
        /// <param name="filename">The ASM file to be wrapped</param>
        private void WrapASM(string filename, int offset, bool issa1)
        {
            string fileinput = File.ReadAllText(filename);

            System.IO.StreamWriter sw = System.IO.File.CreateText(xkasinputasm);
            sw.WriteLine("lorom");
            // The address is written as lowercase hex without leading zeros, which is the form
            // xkas reads after the dollar sign.
            sw.WriteLine("org $" + Convert.ToString(General.PC2LoROM(offset, issa1), 16));
            sw.Write(fileinput);
            // The line break makes the marker start on a line of its own even when the source file
            // lacks a trailing newline.
            sw.WriteLine();
            sw.WriteLine("db \"" + endstring + "\"");
            sw.Close();
        }
    }
}
