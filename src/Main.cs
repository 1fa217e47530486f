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
        internal Hack hack;

        public Main()
        {
            InitializeComponent();
            this.Text = Hack.btsdstring;
        }

        private void Main_Load(object sender, EventArgs e)
        {
            bdb.OpenDB();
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
            bks = new BlocksInserted();
            bks.OpenBII(rom, bdb);
            hack.ValidateInsertion(rom, bdb, bks);
            this.Text = Hack.btsdstring + " - " + rom.ROMSafeFileName;
        }

        private void saveROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (rom.IsROMLoaded)
            {
                rom.SaveROM();
                bks.SaveBI(rom, bdb);
                bdb.SaveDSC(rom.ROMFileName, bks);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
