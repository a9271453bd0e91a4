/*
 * A Windows Forms dialog where the user builds a list of source files, picks a temporary folder,
 * and then confirms or cancels. The shared sourceFileListData list holds the entries and the list
 * view shows them; Load copies any list the caller set beforehand into the view, and each add or
 * remove handler changes the list first and then updates the view. CancelProcess is set to true on
 * Load and becomes false only when OK is pressed with at least one entry, so the caller reads it
 * after the dialog closes. Load clears EDBFilePath and EDBSTMPath and fills EDBTempPath; the OST,
 * PST, NSF, MBOX, EML and MSG paths are never written here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Welbelix;

namespace TalraLio
{
	public class BrowseLoadDialog : Form
	{
        /// <summary>
        /// Holder for pd; it must be assigned before OK is pressed on an empty list, because
        /// okButton_Click reads pd.pd_title for the message box title.
        /// </summary>
        private Product product;

		public Product pd
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return product;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				product = value;
			}
		}

		private IContainer components;

		private Label tempPathLabel;

		private TextBox tempPathTextBox;

		private Button browseTempPathButton;

		private Button okButton;

		private Button cancelButton;

		private Label noteLabel;

		private Button removeAllButton;

		private Button removeButton;

		private Button addFolderButton;

		private Button addFileButton;

		private FastObjectListView sourceFileListView;

		private OLVColumn firstColumn;

		private OLVColumn secondColumn;

		private Label titleLabel;

		/// <summary>
		/// Stays true from Load until OK succeeds, so closing through Cancel or the window frame
		/// both leave it true.
		/// </summary>
		private bool cancelProcess;

		private string edbFilePath;

		public bool CancelProcess
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return cancelProcess;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				cancelProcess = value;
			}
		}

		public string EDBFilePath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return edbFilePath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				edbFilePath = value;
			}
		}

		private string ostFilePath;

		public string OSTFilePath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ostFilePath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ostFilePath = value;
			}
		}

		private string pstFilePath;

		public string PSTFilePath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return pstFilePath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				pstFilePath = value;
			}
		}

		private string nsfFilePath;

		public string NSFFilePath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return nsfFilePath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				nsfFilePath = value;
			}
		}

		private string mboxFolderPath;

		public string MBOXFolderPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mboxFolderPath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mboxFolderPath = value;
			}
		}

		private string emlFolderPath;

		public string EMLFolderPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return emlFolderPath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				emlFolderPath = value;
			}
		}

		private string msgFolderPath;

		public string MSGFolderPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return msgFolderPath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				msgFolderPath = value;
			}
		}

		/// <summary>
		/// The list behind the view; every entry the dialog adds goes here and is checked for
		/// duplicates against its FilePath values.
		/// </summary>
		private List<sourceFileList> sourceFiles;

		public List<sourceFileList> sourceFileListData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return sourceFiles;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				sourceFiles = value;
			}
		}

		private string edbStmPath;

		public string EDBSTMPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return edbStmPath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				edbStmPath = value;
			}
		}

		private string edbTempPath;

		public string EDBTempPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return edbTempPath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				edbTempPath = value;
			}
		}

		private string fileRecoveryType;

		public string FileRecoveryType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return fileRecoveryType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				fileRecoveryType = value;
			}
		}

		/// <summary>
		/// The constructor sets this to false, but Load always sets it to true, so a shown dialog
		/// reports true.
		/// </summary>
		private bool isAdvanceRecovery;

		public bool advanceRecovery
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isAdvanceRecovery;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isAdvanceRecovery = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BrowseLoadDialog()
		{
			dlLXGsmMCUmDqYTcje.QJfGhrKrn6NOixhZ7C.rJaqlSvzm6Io9();
			InitializeComponent();
			// These values last only until the form loads; Load sets advanceRecovery to true and
			// assigns the same FileRecoveryType again.
			advanceRecovery = false;
			FileRecoveryType = HiddenStrings.Get(1008);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cancelButton_Click(object sender, EventArgs e)
		{
			CancelProcess = true;
			Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void browseTempPathButton_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			DialogResult dialogResult = folderBrowserDialog.ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				// The path changes only when the picker returns OK. The text box is disabled, so
				// this button is the only way to change the path from the dialog.
				EDBTempPath = folderBrowserDialog.SelectedPath;
				tempPathTextBox.Text = EDBTempPath;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BrowseLoadDialog_Load(object sender, EventArgs e)
		{
			CancelProcess = true;
			EDBFilePath = "";
			EDBSTMPath = "";
			EDBTempPath = "";
			// The default temp folder is the system temp path, which may then be replaced through
			// browseTempPathButton.
			EDBTempPath = System.IO.Path.GetTempPath();
			tempPathTextBox.Text = EDBTempPath;
			FileRecoveryType = HiddenStrings.Get(1008);
			advanceRecovery = true;
			FileRecoveryType = HiddenStrings.Get(1008);
			// A list the caller set before showing is kept and shown; otherwise an empty list is
			// created so the add handlers can call Add without null checks.
			if (sourceFileListData == null)
			{
				sourceFileListData = new System.Collections.Generic.List<sourceFileList>();
			}
			sourceFileListView.AddObjects(sourceFileListData);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void okButton_Click(object sender, EventArgs e)
		{
			// With no entries the dialog stays open and CancelProcess stays true.
			if (sourceFileListData.Count == 0)
			{
				MessageBox.Show(HiddenStrings.Get(19186), pd.pd_title);
				return;
			}
			CancelProcess = false;
			Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ContainsFile(string filePath)
		{
			// Linear scan with case-sensitive string equality, so the same file with different
			// casing in its path counts as a new entry.
			bool result = false;
			foreach (sourceFileList item in sourceFileListData)
			{
				if (item.FilePath == filePath)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void addFileButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = HiddenStrings.Get(19300);
			openFileDialog.Title = HiddenStrings.Get(19536);
			DialogResult dialogResult = openFileDialog.ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				try
				{
					string text = openFileDialog.FileName;
					if (!ContainsFile(text))
					{
						// The display name is the lowercased file name with every occurrence of
						// each of three configured substrings removed, anywhere in the name and
						// not only at its end.
						string text2 = System.IO.Path.GetFileName(text);
						text2 = text2.ToLower();
						text2 = text2.Replace(HiddenStrings.Get(19264), "");
						text2 = text2.Replace(HiddenStrings.Get(19252), "");
						text2 = text2.Replace(HiddenStrings.Get(19276), "");
						sourceFileList sourceFileList = new sourceFileList();
						sourceFileList.FilePath = text;
						sourceFileList.FileName = text2;
						sourceFileListData.Add(sourceFileList);
					}
				}
				catch
				{
				}
			}
			// The view is rebuilt from the whole list even when the picker was cancelled or the
			// add failed.
			sourceFileListView.ClearObjects();
			sourceFileListView.AddObjects(sourceFileListData);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddFilesFromFolder(string folderPath)
		{
			try
			{
				// Reads only the folder's top level, not its subfolders. If the folder can't be
				// read, the outer catch means nothing is added and no error is shown.
				System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(folderPath);
				System.IO.FileInfo[] files = directoryInfo.GetFiles();
				foreach (System.IO.FileInfo fileInfo in files)
				{
					string extension = fileInfo.Extension;
					// A file is kept only if its lowercased extension equals one of the three
					// strings that are also removed from display names; all other files are
					// skipped.
					if (!(extension.ToLower() == HiddenStrings.Get(19252)) && !(extension.ToLower() == HiddenStrings.Get(19264)) && !(extension.ToLower() == HiddenStrings.Get(19276)))
					{
						continue;
					}
					try
					{
						string fullName = fileInfo.FullName;
						string text = fileInfo.Name;
						text = text.ToLower();
						text = text.Replace(HiddenStrings.Get(19252), "");
						text = text.Replace(HiddenStrings.Get(19276), "");
						text = text.Replace(HiddenStrings.Get(19264), "");
						// Duplicates are checked by full path, so scanning the same folder twice
						// adds nothing new.
						if (!ContainsFile(fullName))
						{
							sourceFileList sourceFileList = new sourceFileList();
							sourceFileList.FilePath = fullName;
							sourceFileList.FileName = text;
							sourceFileListData.Add(sourceFileList);
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void addFolderButton_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			DialogResult dialogResult = folderBrowserDialog.ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				string text = folderBrowserDialog.SelectedPath;
				if (System.IO.Directory.Exists(text))
				{
					try
					{
						// The view is cleared before the scan and refilled afterwards.
						// AddFilesFromFolder swallows its own errors, so this message box reports
						// only failures from the view calls.
						sourceFileListView.ClearObjects();
						AddFilesFromFolder(text);
						sourceFileListView.AddObjects(sourceFileListData);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void removeButton_Click(object sender, EventArgs e)
		{
			object selectedObject = sourceFileListView.SelectedObject;
			if (selectedObject != null)
			{
				// The entry is removed from both the list and the view so they stay in step; OK
				// checks the list count, not the view.
				sourceFileListData.Remove((sourceFileList)selectedObject);
				sourceFileListView.RemoveObject(selectedObject);
				sourceFileListView.Refresh();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void removeAllButton_Click(object sender, EventArgs e)
		{
			try
			{
				// The list is cleared before the view so that both are empty afterwards.
				sourceFileListData.Clear();
				sourceFileListView.ClearObjects();
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer components container only during explicit disposal, not on
			// finalization.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout, wires each button's Click handler and the Load handler, and sets the
		/// list view to virtual mode with two columns whose AspectName values select the
		/// sourceFileList properties to display.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(BrowseLoadDialog));
			tempPathLabel = new Label();
			tempPathTextBox = new TextBox();
			noteLabel = new Label();
			cancelButton = new Button();
			browseTempPathButton = new Button();
			okButton = new Button();
			removeAllButton = new Button();
			removeButton = new Button();
			addFolderButton = new Button();
			addFileButton = new Button();
			sourceFileListView = new FastObjectListView();
			firstColumn = new OLVColumn();
			secondColumn = new OLVColumn();
			titleLabel = new Label();
			((System.ComponentModel.ISupportInitialize)sourceFileListView).BeginInit();
			SuspendLayout();
			tempPathLabel.AutoSize = true;
			tempPathLabel.BackColor = System.Drawing.Color.Transparent;
			tempPathLabel.Font = new System.Drawing.Font(HiddenStrings.Get(19606), 13.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			tempPathLabel.Location = new System.Drawing.Point(9, 304);
			tempPathLabel.Name = HiddenStrings.Get(210);
			tempPathLabel.Size = new System.Drawing.Size(152, 17);
			tempPathLabel.TabIndex = 2;
			tempPathLabel.Text = HiddenStrings.Get(19650);
			tempPathTextBox.Enabled = false;
			tempPathTextBox.Location = new System.Drawing.Point(12, 325);
			tempPathTextBox.Multiline = true;
			tempPathTextBox.Name = HiddenStrings.Get(19696);
			tempPathTextBox.Size = new System.Drawing.Size(418, 26);
			tempPathTextBox.TabIndex = 5;
			noteLabel.AutoSize = true;
			noteLabel.BackColor = System.Drawing.Color.Transparent;
			noteLabel.Font = new System.Drawing.Font(HiddenStrings.Get(19606), 12.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			noteLabel.ForeColor = System.Drawing.Color.Olive;
			noteLabel.Location = new System.Drawing.Point(9, 354);
			noteLabel.Name = HiddenStrings.Get(736);
			noteLabel.Size = new System.Drawing.Size(219, 16);
			noteLabel.TabIndex = 13;
			noteLabel.Text = HiddenStrings.Get(19716);
			cancelButton.BackColor = System.Drawing.SystemColors.ControlLight;
			cancelButton.Font = new System.Drawing.Font(HiddenStrings.Get(19790), 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
			cancelButton.Location = new System.Drawing.Point(283, 388);
			cancelButton.Name = HiddenStrings.Get(19820);
			cancelButton.Size = new System.Drawing.Size(96, 37);
			cancelButton.TabIndex = 10;
			cancelButton.Text = HiddenStrings.Get(19848);
			cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			cancelButton.UseVisualStyleBackColor = false;
			cancelButton.Click += cancelButton_Click;
			browseTempPathButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			browseTempPathButton.Image = global::TalraLio.Properties.Resources.BrowseIcon;
			browseTempPathButton.Location = new System.Drawing.Point(449, 321);
			browseTempPathButton.Name = HiddenStrings.Get(19864);
			browseTempPathButton.Size = new System.Drawing.Size(115, 30);
			browseTempPathButton.TabIndex = 8;
			browseTempPathButton.Text = HiddenStrings.Get(19908);
			browseTempPathButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			browseTempPathButton.UseVisualStyleBackColor = true;
			browseTempPathButton.Click += browseTempPathButton_Click;
			okButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			okButton.BackColor = System.Drawing.Color.Transparent;
			okButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			okButton.Font = new System.Drawing.Font(HiddenStrings.Get(19790), 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
			okButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(HiddenStrings.Get(19924));
			okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			okButton.Location = new System.Drawing.Point(135, 388);
			okButton.Name = HiddenStrings.Get(19968);
			okButton.Size = new System.Drawing.Size(142, 35);
			okButton.TabIndex = 9;
			okButton.Text = HiddenStrings.Get(20000);
			okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			okButton.UseVisualStyleBackColor = false;
			okButton.Click += okButton_Click;
			removeAllButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			removeAllButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			removeAllButton.ForeColor = System.Drawing.SystemColors.Highlight;
			removeAllButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(HiddenStrings.Get(20022));
			removeAllButton.Location = new System.Drawing.Point(449, 170);
			removeAllButton.Name = HiddenStrings.Get(800);
			removeAllButton.Size = new System.Drawing.Size(115, 31);
			removeAllButton.TabIndex = 56;
			removeAllButton.Text = HiddenStrings.Get(20052);
			removeAllButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			removeAllButton.UseVisualStyleBackColor = true;
			removeAllButton.Click += removeAllButton_Click;
			removeButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			removeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			removeButton.ForeColor = System.Drawing.SystemColors.Highlight;
			removeButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(HiddenStrings.Get(20076));
			removeButton.Location = new System.Drawing.Point(449, 130);
			removeButton.Name = HiddenStrings.Get(20106);
			removeButton.Size = new System.Drawing.Size(115, 31);
			removeButton.TabIndex = 55;
			removeButton.Text = HiddenStrings.Get(20124);
			removeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			removeButton.UseVisualStyleBackColor = true;
			removeButton.Click += removeButton_Click;
			addFolderButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			addFolderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			addFolderButton.ForeColor = System.Drawing.SystemColors.Highlight;
			addFolderButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(HiddenStrings.Get(20152));
			addFolderButton.Location = new System.Drawing.Point(449, 92);
			addFolderButton.Name = HiddenStrings.Get(20182);
			addFolderButton.Size = new System.Drawing.Size(115, 31);
			addFolderButton.TabIndex = 54;
			addFolderButton.Text = HiddenStrings.Get(20200);
			addFolderButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			addFolderButton.UseVisualStyleBackColor = true;
			addFolderButton.Click += addFolderButton_Click;
			addFileButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			addFileButton.AutoSize = true;
			addFileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			addFileButton.ForeColor = System.Drawing.SystemColors.Highlight;
			addFileButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(HiddenStrings.Get(20232));
			addFileButton.Location = new System.Drawing.Point(449, 55);
			addFileButton.Name = HiddenStrings.Get(20262);
			addFileButton.Size = new System.Drawing.Size(115, 30);
			addFileButton.TabIndex = 53;
			addFileButton.Text = HiddenStrings.Get(20280);
			addFileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			addFileButton.UseVisualStyleBackColor = true;
			addFileButton.Click += addFileButton_Click;
			sourceFileListView.AllColumns.Add(firstColumn);
			sourceFileListView.AllColumns.Add(secondColumn);
			sourceFileListView.AllowColumnReorder = true;
			sourceFileListView.AllowDrop = true;
			sourceFileListView.CellEditUseWholeCell = false;
			sourceFileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[2]
			{
				firstColumn,
				secondColumn
			});
			sourceFileListView.Cursor = System.Windows.Forms.Cursors.Default;
			sourceFileListView.FullRowSelect = true;
			sourceFileListView.GridLines = true;
			sourceFileListView.HeaderUsesThemes = true;
			sourceFileListView.HeaderWordWrap = true;
			sourceFileListView.HideSelection = false;
			sourceFileListView.IncludeColumnHeadersInCopy = true;
			sourceFileListView.Location = new System.Drawing.Point(9, 55);
			sourceFileListView.Name = HiddenStrings.Get(20308);
			sourceFileListView.ShowGroups = false;
			sourceFileListView.ShowImagesOnSubItems = true;
			sourceFileListView.Size = new System.Drawing.Size(437, 225);
			sourceFileListView.TabIndex = 52;
			sourceFileListView.UseCompatibleStateImageBehavior = false;
			sourceFileListView.View = System.Windows.Forms.View.Details;
			sourceFileListView.VirtualMode = true;
			firstColumn.AspectName = HiddenStrings.Get(20342);
			firstColumn.FillsFreeSpace = true;
			firstColumn.Text = HiddenStrings.Get(20362);
			firstColumn.Width = 264;
			secondColumn.AspectName = HiddenStrings.Get(20384);
			secondColumn.FillsFreeSpace = true;
			secondColumn.Text = HiddenStrings.Get(20404);
			secondColumn.Width = 160;
			titleLabel.AutoSize = true;
			titleLabel.BackColor = System.Drawing.Color.Transparent;
			titleLabel.Font = new System.Drawing.Font(HiddenStrings.Get(19606), 13.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			titleLabel.Location = new System.Drawing.Point(9, 18);
			titleLabel.Name = HiddenStrings.Get(126);
			titleLabel.Size = new System.Drawing.Size(180, 17);
			titleLabel.TabIndex = 51;
			titleLabel.Text = HiddenStrings.Get(20426);
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.Control;
			ClientSize = new System.Drawing.Size(567, 449);
			Controls.Add(removeAllButton);
			Controls.Add(removeButton);
			Controls.Add(addFolderButton);
			Controls.Add(addFileButton);
			Controls.Add(sourceFileListView);
			Controls.Add(titleLabel);
			Controls.Add(noteLabel);
			Controls.Add(browseTempPathButton);
			Controls.Add(tempPathTextBox);
			Controls.Add(cancelButton);
			Controls.Add(tempPathLabel);
			Controls.Add(okButton);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Icon = (System.Drawing.Icon)componentResourceManager.GetObject(HiddenStrings.Get(910));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = HiddenStrings.Get(20482);
			ShowInTaskbar = false;
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = HiddenStrings.Get(20518);
			Load += BrowseLoadDialog_Load;
			((System.ComponentModel.ISupportInitialize)sourceFileListView).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
