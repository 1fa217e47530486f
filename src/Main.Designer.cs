namespace Blocktool_Super_Deluxe
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openROMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveROMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reinsertAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blockDatabaseGroupBox = new System.Windows.Forms.GroupBox();
            this.blockListBox = new System.Windows.Forms.ListBox();
            this.blockIDLabel = new System.Windows.Forms.Label();
            this.blockIDNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.typeLabel = new System.Windows.Forms.Label();
            this.typeComboBox = new System.Windows.Forms.ComboBox();
            this.asmFileLabel = new System.Windows.Forms.Label();
            this.asmFileTextBox = new System.Windows.Forms.TextBox();
            this.binFileLabel = new System.Windows.Forms.Label();
            this.binFileTextBox = new System.Windows.Forms.TextBox();
            this.offsetMarioBelowLabel = new System.Windows.Forms.Label();
            this.offsetMarioBelowNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.offsetMarioAboveLabel = new System.Windows.Forms.Label();
            this.offsetMarioAboveNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.offsetMarioSidesLabel = new System.Windows.Forms.Label();
            this.offsetMarioSidesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.offsetSpriteVLabel = new System.Windows.Forms.Label();
            this.offsetSpriteVNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.offsetSpriteHLabel = new System.Windows.Forms.Label();
            this.offsetSpriteHNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.offsetCapeLabel = new System.Windows.Forms.Label();
            this.offsetCapeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.offsetFireballLabel = new System.Windows.Forms.Label();
            this.offsetFireballNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.relocLabel = new System.Windows.Forms.Label();
            this.relocTextBox = new System.Windows.Forms.TextBox();
            this.saveBlockButton = new System.Windows.Forms.Button();
            this.deleteBlockButton = new System.Windows.Forms.Button();
            this.insertedBlocksGroupBox = new System.Windows.Forms.GroupBox();
            this.insertedListBox = new System.Windows.Forms.ListBox();
            this.map16Label = new System.Windows.Forms.Label();
            this.map16TextBox = new System.Windows.Forms.TextBox();
            this.insertButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.moveButton = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.blockDatabaseGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.blockIDNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetMarioBelowNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetMarioAboveNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetMarioSidesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetSpriteVNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetSpriteHNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetCapeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetFireballNumericUpDown)).BeginInit();
            this.insertedBlocksGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(792, 24);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openROMToolStripMenuItem,
            this.saveROMToolStripMenuItem,
            this.reinsertAllToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openROMToolStripMenuItem
            // 
            this.openROMToolStripMenuItem.Name = "openROMToolStripMenuItem";
            this.openROMToolStripMenuItem.Text = "Open ROM...";
            this.openROMToolStripMenuItem.Click += new System.EventHandler(this.openROMToolStripMenuItem_Click);
            // 
            // saveROMToolStripMenuItem
            // 
            this.saveROMToolStripMenuItem.Name = "saveROMToolStripMenuItem";
            this.saveROMToolStripMenuItem.Text = "Save ROM";
            this.saveROMToolStripMenuItem.Click += new System.EventHandler(this.saveROMToolStripMenuItem_Click);
            // 
            // reinsertAllToolStripMenuItem
            // 
            this.reinsertAllToolStripMenuItem.Name = "reinsertAllToolStripMenuItem";
            this.reinsertAllToolStripMenuItem.Text = "Reinsert all";
            this.reinsertAllToolStripMenuItem.Click += new System.EventHandler(this.reinsertAllToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // blockDatabaseGroupBox
            // 
            this.blockDatabaseGroupBox.Controls.Add(this.blockListBox);
            this.blockDatabaseGroupBox.Controls.Add(this.blockIDLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.blockIDNumericUpDown);
            this.blockDatabaseGroupBox.Controls.Add(this.nameLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.nameTextBox);
            this.blockDatabaseGroupBox.Controls.Add(this.descriptionLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.descriptionTextBox);
            this.blockDatabaseGroupBox.Controls.Add(this.typeLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.typeComboBox);
            this.blockDatabaseGroupBox.Controls.Add(this.asmFileLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.asmFileTextBox);
            this.blockDatabaseGroupBox.Controls.Add(this.binFileLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.binFileTextBox);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetMarioBelowLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetMarioBelowNumericUpDown);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetMarioAboveLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetMarioAboveNumericUpDown);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetMarioSidesLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetMarioSidesNumericUpDown);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetSpriteVLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetSpriteVNumericUpDown);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetSpriteHLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetSpriteHNumericUpDown);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetCapeLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetCapeNumericUpDown);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetFireballLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.offsetFireballNumericUpDown);
            this.blockDatabaseGroupBox.Controls.Add(this.relocLabel);
            this.blockDatabaseGroupBox.Controls.Add(this.relocTextBox);
            this.blockDatabaseGroupBox.Controls.Add(this.saveBlockButton);
            this.blockDatabaseGroupBox.Controls.Add(this.deleteBlockButton);
            this.blockDatabaseGroupBox.Location = new System.Drawing.Point(12, 30);
            this.blockDatabaseGroupBox.Name = "blockDatabaseGroupBox";
            this.blockDatabaseGroupBox.Size = new System.Drawing.Size(470, 440);
            this.blockDatabaseGroupBox.Text = "Block database";
            // 
            // blockListBox
            // 
            this.blockListBox.Location = new System.Drawing.Point(6, 19);
            this.blockListBox.Name = "blockListBox";
            this.blockListBox.Size = new System.Drawing.Size(150, 407);
            this.blockListBox.SelectedIndexChanged += new System.EventHandler(this.blockListBox_SelectedIndexChanged);
            // 
            // blockIDLabel
            // 
            this.blockIDLabel.Location = new System.Drawing.Point(165, 22);
            this.blockIDLabel.Name = "blockIDLabel";
            this.blockIDLabel.Size = new System.Drawing.Size(110, 15);
            this.blockIDLabel.Text = "Block ID";
            // 
            // blockIDNumericUpDown
            // 
            this.blockIDNumericUpDown.Location = new System.Drawing.Point(280, 19);
            this.blockIDNumericUpDown.Name = "blockIDNumericUpDown";
            this.blockIDNumericUpDown.Size = new System.Drawing.Size(180, 20);
            this.blockIDNumericUpDown.Maximum = new decimal(new int[] { 2147483647, 0, 0, 0 });
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(165, 49);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(110, 15);
            this.nameLabel.Text = "Name";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(280, 46);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(180, 20);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(165, 76);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(110, 15);
            this.descriptionLabel.Text = "Description";
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Location = new System.Drawing.Point(280, 73);
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Size = new System.Drawing.Size(180, 20);
            // 
            // typeLabel
            // 
            this.typeLabel.Location = new System.Drawing.Point(165, 103);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(110, 15);
            this.typeLabel.Text = "Type";
            // 
            // typeComboBox
            // 
            this.typeComboBox.Location = new System.Drawing.Point(280, 100);
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.Size = new System.Drawing.Size(180, 20);
            this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeComboBox.Items.AddRange(new object[] {
            "ASM",
            "BIN"});
            // 
            // asmFileLabel
            // 
            this.asmFileLabel.Location = new System.Drawing.Point(165, 130);
            this.asmFileLabel.Name = "asmFileLabel";
            this.asmFileLabel.Size = new System.Drawing.Size(110, 15);
            this.asmFileLabel.Text = "ASM file";
            // 
            // asmFileTextBox
            // 
            this.asmFileTextBox.Location = new System.Drawing.Point(280, 127);
            this.asmFileTextBox.Name = "asmFileTextBox";
            this.asmFileTextBox.Size = new System.Drawing.Size(180, 20);
            // 
            // binFileLabel
            // 
            this.binFileLabel.Location = new System.Drawing.Point(165, 157);
            this.binFileLabel.Name = "binFileLabel";
            this.binFileLabel.Size = new System.Drawing.Size(110, 15);
            this.binFileLabel.Text = "BIN file";
            // 
            // binFileTextBox
            // 
            this.binFileTextBox.Location = new System.Drawing.Point(280, 154);
            this.binFileTextBox.Name = "binFileTextBox";
            this.binFileTextBox.Size = new System.Drawing.Size(180, 20);
            // 
            // offsetMarioBelowLabel
            // 
            this.offsetMarioBelowLabel.Location = new System.Drawing.Point(165, 184);
            this.offsetMarioBelowLabel.Name = "offsetMarioBelowLabel";
            this.offsetMarioBelowLabel.Size = new System.Drawing.Size(110, 15);
            this.offsetMarioBelowLabel.Text = "Mario below";
            // 
            // offsetMarioBelowNumericUpDown
            // 
            this.offsetMarioBelowNumericUpDown.Location = new System.Drawing.Point(280, 181);
            this.offsetMarioBelowNumericUpDown.Name = "offsetMarioBelowNumericUpDown";
            this.offsetMarioBelowNumericUpDown.Size = new System.Drawing.Size(180, 20);
            this.offsetMarioBelowNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.offsetMarioBelowNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            // 
            // offsetMarioAboveLabel
            // 
            this.offsetMarioAboveLabel.Location = new System.Drawing.Point(165, 211);
            this.offsetMarioAboveLabel.Name = "offsetMarioAboveLabel";
            this.offsetMarioAboveLabel.Size = new System.Drawing.Size(110, 15);
            this.offsetMarioAboveLabel.Text = "Mario above";
            // 
            // offsetMarioAboveNumericUpDown
            // 
            this.offsetMarioAboveNumericUpDown.Location = new System.Drawing.Point(280, 208);
            this.offsetMarioAboveNumericUpDown.Name = "offsetMarioAboveNumericUpDown";
            this.offsetMarioAboveNumericUpDown.Size = new System.Drawing.Size(180, 20);
            this.offsetMarioAboveNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.offsetMarioAboveNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            // 
            // offsetMarioSidesLabel
            // 
            this.offsetMarioSidesLabel.Location = new System.Drawing.Point(165, 238);
            this.offsetMarioSidesLabel.Name = "offsetMarioSidesLabel";
            this.offsetMarioSidesLabel.Size = new System.Drawing.Size(110, 15);
            this.offsetMarioSidesLabel.Text = "Mario sides";
            // 
            // offsetMarioSidesNumericUpDown
            // 
            this.offsetMarioSidesNumericUpDown.Location = new System.Drawing.Point(280, 235);
            this.offsetMarioSidesNumericUpDown.Name = "offsetMarioSidesNumericUpDown";
            this.offsetMarioSidesNumericUpDown.Size = new System.Drawing.Size(180, 20);
            this.offsetMarioSidesNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.offsetMarioSidesNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            // 
            // offsetSpriteVLabel
            // 
            this.offsetSpriteVLabel.Location = new System.Drawing.Point(165, 265);
            this.offsetSpriteVLabel.Name = "offsetSpriteVLabel";
            this.offsetSpriteVLabel.Size = new System.Drawing.Size(110, 15);
            this.offsetSpriteVLabel.Text = "Sprite vertical";
            // 
            // offsetSpriteVNumericUpDown
            // 
            this.offsetSpriteVNumericUpDown.Location = new System.Drawing.Point(280, 262);
            this.offsetSpriteVNumericUpDown.Name = "offsetSpriteVNumericUpDown";
            this.offsetSpriteVNumericUpDown.Size = new System.Drawing.Size(180, 20);
            this.offsetSpriteVNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.offsetSpriteVNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            // 
            // offsetSpriteHLabel
            // 
            this.offsetSpriteHLabel.Location = new System.Drawing.Point(165, 292);
            this.offsetSpriteHLabel.Name = "offsetSpriteHLabel";
            this.offsetSpriteHLabel.Size = new System.Drawing.Size(110, 15);
            this.offsetSpriteHLabel.Text = "Sprite horizontal";
            // 
            // offsetSpriteHNumericUpDown
            // 
            this.offsetSpriteHNumericUpDown.Location = new System.Drawing.Point(280, 289);
            this.offsetSpriteHNumericUpDown.Name = "offsetSpriteHNumericUpDown";
            this.offsetSpriteHNumericUpDown.Size = new System.Drawing.Size(180, 20);
            this.offsetSpriteHNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.offsetSpriteHNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            // 
            // offsetCapeLabel
            // 
            this.offsetCapeLabel.Location = new System.Drawing.Point(165, 319);
            this.offsetCapeLabel.Name = "offsetCapeLabel";
            this.offsetCapeLabel.Size = new System.Drawing.Size(110, 15);
            this.offsetCapeLabel.Text = "Cape";
            // 
            // offsetCapeNumericUpDown
            // 
            this.offsetCapeNumericUpDown.Location = new System.Drawing.Point(280, 316);
            this.offsetCapeNumericUpDown.Name = "offsetCapeNumericUpDown";
            this.offsetCapeNumericUpDown.Size = new System.Drawing.Size(180, 20);
            this.offsetCapeNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.offsetCapeNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            // 
            // offsetFireballLabel
            // 
            this.offsetFireballLabel.Location = new System.Drawing.Point(165, 346);
            this.offsetFireballLabel.Name = "offsetFireballLabel";
            this.offsetFireballLabel.Size = new System.Drawing.Size(110, 15);
            this.offsetFireballLabel.Text = "Fireball";
            // 
            // offsetFireballNumericUpDown
            // 
            this.offsetFireballNumericUpDown.Location = new System.Drawing.Point(280, 343);
            this.offsetFireballNumericUpDown.Name = "offsetFireballNumericUpDown";
            this.offsetFireballNumericUpDown.Size = new System.Drawing.Size(180, 20);
            this.offsetFireballNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.offsetFireballNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            // 
            // relocLabel
            // 
            this.relocLabel.Location = new System.Drawing.Point(165, 373);
            this.relocLabel.Name = "relocLabel";
            this.relocLabel.Size = new System.Drawing.Size(110, 15);
            this.relocLabel.Text = "Reloc offsets";
            // 
            // relocTextBox
            // 
            this.relocTextBox.Location = new System.Drawing.Point(280, 370);
            this.relocTextBox.Name = "relocTextBox";
            this.relocTextBox.Size = new System.Drawing.Size(180, 20);
            // 
            // saveBlockButton
            // 
            this.saveBlockButton.Location = new System.Drawing.Point(280, 400);
            this.saveBlockButton.Name = "saveBlockButton";
            this.saveBlockButton.Size = new System.Drawing.Size(85, 25);
            this.saveBlockButton.Text = "Save block";
            this.saveBlockButton.Click += new System.EventHandler(this.saveBlockButton_Click);
            // 
            // deleteBlockButton
            // 
            this.deleteBlockButton.Location = new System.Drawing.Point(375, 400);
            this.deleteBlockButton.Name = "deleteBlockButton";
            this.deleteBlockButton.Size = new System.Drawing.Size(85, 25);
            this.deleteBlockButton.Text = "Delete block";
            this.deleteBlockButton.Click += new System.EventHandler(this.deleteBlockButton_Click);
            // 
            // insertedBlocksGroupBox
            // 
            this.insertedBlocksGroupBox.Controls.Add(this.insertedListBox);
            this.insertedBlocksGroupBox.Controls.Add(this.map16Label);
            this.insertedBlocksGroupBox.Controls.Add(this.map16TextBox);
            this.insertedBlocksGroupBox.Controls.Add(this.insertButton);
            this.insertedBlocksGroupBox.Controls.Add(this.removeButton);
            this.insertedBlocksGroupBox.Controls.Add(this.moveButton);
            this.insertedBlocksGroupBox.Location = new System.Drawing.Point(490, 30);
            this.insertedBlocksGroupBox.Name = "insertedBlocksGroupBox";
            this.insertedBlocksGroupBox.Size = new System.Drawing.Size(290, 440);
            this.insertedBlocksGroupBox.Text = "Inserted blocks";
            this.insertedBlocksGroupBox.Enabled = false;
            // 
            // insertedListBox
            // 
            this.insertedListBox.Location = new System.Drawing.Point(6, 19);
            this.insertedListBox.Name = "insertedListBox";
            this.insertedListBox.Size = new System.Drawing.Size(278, 355);
            // 
            // map16Label
            // 
            this.map16Label.Location = new System.Drawing.Point(6, 383);
            this.map16Label.Name = "map16Label";
            this.map16Label.Size = new System.Drawing.Size(50, 15);
            this.map16Label.Text = "Map16";
            // 
            // map16TextBox
            // 
            this.map16TextBox.Location = new System.Drawing.Point(60, 380);
            this.map16TextBox.Name = "map16TextBox";
            this.map16TextBox.Size = new System.Drawing.Size(60, 20);
            // 
            // insertButton
            // 
            this.insertButton.Location = new System.Drawing.Point(6, 406);
            this.insertButton.Name = "insertButton";
            this.insertButton.Size = new System.Drawing.Size(85, 25);
            this.insertButton.Text = "Insert";
            this.insertButton.Click += new System.EventHandler(this.insertButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(99, 406);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(85, 25);
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // moveButton
            // 
            this.moveButton.Location = new System.Drawing.Point(192, 406);
            this.moveButton.Name = "moveButton";
            this.moveButton.Size = new System.Drawing.Size(85, 25);
            this.moveButton.Text = "Move";
            this.moveButton.Click += new System.EventHandler(this.moveButton_Click);
            // 
            // Main
            // 
            this.ClientSize = new System.Drawing.Size(792, 482);
            this.Controls.Add(this.blockDatabaseGroupBox);
            this.Controls.Add(this.insertedBlocksGroupBox);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Main";
            this.Load += new System.EventHandler(this.Main_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.blockDatabaseGroupBox.ResumeLayout(false);
            this.blockDatabaseGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.blockIDNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetMarioBelowNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetMarioAboveNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetMarioSidesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetSpriteVNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetSpriteHNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetCapeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetFireballNumericUpDown)).EndInit();
            this.insertedBlocksGroupBox.ResumeLayout(false);
            this.insertedBlocksGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openROMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveROMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reinsertAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.GroupBox blockDatabaseGroupBox;
        private System.Windows.Forms.ListBox blockListBox;
        private System.Windows.Forms.Label blockIDLabel;
        private System.Windows.Forms.NumericUpDown blockIDNumericUpDown;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox descriptionTextBox;
        private System.Windows.Forms.Label typeLabel;
        private System.Windows.Forms.ComboBox typeComboBox;
        private System.Windows.Forms.Label asmFileLabel;
        private System.Windows.Forms.TextBox asmFileTextBox;
        private System.Windows.Forms.Label binFileLabel;
        private System.Windows.Forms.TextBox binFileTextBox;
        private System.Windows.Forms.Label offsetMarioBelowLabel;
        private System.Windows.Forms.NumericUpDown offsetMarioBelowNumericUpDown;
        private System.Windows.Forms.Label offsetMarioAboveLabel;
        private System.Windows.Forms.NumericUpDown offsetMarioAboveNumericUpDown;
        private System.Windows.Forms.Label offsetMarioSidesLabel;
        private System.Windows.Forms.NumericUpDown offsetMarioSidesNumericUpDown;
        private System.Windows.Forms.Label offsetSpriteVLabel;
        private System.Windows.Forms.NumericUpDown offsetSpriteVNumericUpDown;
        private System.Windows.Forms.Label offsetSpriteHLabel;
        private System.Windows.Forms.NumericUpDown offsetSpriteHNumericUpDown;
        private System.Windows.Forms.Label offsetCapeLabel;
        private System.Windows.Forms.NumericUpDown offsetCapeNumericUpDown;
        private System.Windows.Forms.Label offsetFireballLabel;
        private System.Windows.Forms.NumericUpDown offsetFireballNumericUpDown;
        private System.Windows.Forms.Label relocLabel;
        private System.Windows.Forms.TextBox relocTextBox;
        private System.Windows.Forms.Button saveBlockButton;
        private System.Windows.Forms.Button deleteBlockButton;
        private System.Windows.Forms.GroupBox insertedBlocksGroupBox;
        private System.Windows.Forms.ListBox insertedListBox;
        private System.Windows.Forms.Label map16Label;
        private System.Windows.Forms.TextBox map16TextBox;
        private System.Windows.Forms.Button insertButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button moveButton;
    }
}
