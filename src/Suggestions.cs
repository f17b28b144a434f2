/*
 * A modeless dialog that SpellCheck.doSpellCheck reuses for each unknown word of one check.
 * setTextBeingChecked copies the control's content into a read-only preview, finds the word's next
 * occurrence and highlights it, and addSuggestedWords fills the list and the replacement box. The
 * button handlers change the source control or the user dictionary, then set canContinue, which
 * the caller polls with Application.DoEvents; Cancel also sets cancelSpellChecking. Search
 * positions, the current word and ignoreList persist between calls, so each check needs a fresh
 * instance, as doSpellCheck creates.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace SuperSpellCheckerLibrary
{
	/// <summary>
	/// Dialog that shows a misspelled word and proposes replacements.
	/// </summary>
	public class Suggestions : Form
	{
		private System.ComponentModel.IContainer components;
		#region Controls
		private RichTextBox rtbTextChecked;
		private Label label1;
		private Label lblReplaceWith;
		private ListBox lstSuggestions;
		private Button btIgnore;
		private Button btIgnoreAll;
		private Button btAdd;
		private Button btReplace;
		private Button btReplaceAll;
		private Button btCancel;
		private Label lblAuxReplaceWith;
		private Label lblAuxMsgTextIsOk;
		private TextBox txtGoodWord;
		private Label lblProgress;
		private Label lblSpellCheckDialog;
		//- - - - - - - - - - - - - - -
		String word = "";
		/// <summary>
		/// Content as of the last search: RTF for RichTextBox and TextControl, plain text for
		/// TextBox and a grid cell.
		/// </summary>
		String rtf = "";
		private Control parentControl;
		/// <summary>
		/// Set when the replacement was typed rather than picked, so Replace also adds it to the
		/// user dictionary.
		/// </summary>
		private bool wordEdited = false;
		/// <summary>
		/// Offset of the current word in the preview's plain text, while foundRTFIndex is its
		/// offset in the raw RTF string; for TextBox and grid cells the two are equal. -1 in either
		/// makes the next search restart at 0.
		/// </summary>
		private int foundTextIndex = 0;
		private int foundRTFIndex = 0;
		/// <summary>
		/// Words skipped by Ignore All for the rest of this dialog's life, matched exactly, case
		/// included.
		/// </summary>
		public ArrayList ignoreList = new ArrayList();
		private UserDictionary userDictionary;
		/// <summary>
		/// Both are polled by doSpellCheck: canContinue ends its wait loop, and
		/// cancelSpellChecking, reset for each shown word, then stops the check.
		/// </summary>
		public bool cancelSpellChecking;
		public bool canContinue;
		private int columnIndex;
		private int rowIndex;
		#endregion
		//
		//================================================
		#region Public members for localizing
		public String s_lblAuxTextIsOk
		{
			// Returns the text of a hidden label loaded from the form's resources, so SpellCheck
			// can show a localized all-correct message.
			get
			{
				return lblAuxMsgTextIsOk.Text;
			}			
		}
		public String s_lblAuxVerificationOK
		{	
			get
			{
				return lblSpellCheckDialog.Text;
			}
		}
		#endregion
		//
		//================================================
		#region Constructor
		public Suggestions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion
		//
		//================================================
		#region Clean up any resources being used.
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		//
		//================================================
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Suggestions));
			this.rtbTextChecked = new System.Windows.Forms.RichTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblReplaceWith = new System.Windows.Forms.Label();
			this.lstSuggestions = new System.Windows.Forms.ListBox();
			this.btIgnore = new System.Windows.Forms.Button();
			this.btIgnoreAll = new System.Windows.Forms.Button();
			this.btAdd = new System.Windows.Forms.Button();
			this.btReplace = new System.Windows.Forms.Button();
			this.btReplaceAll = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.lblAuxReplaceWith = new System.Windows.Forms.Label();
			this.lblAuxMsgTextIsOk = new System.Windows.Forms.Label();
			this.txtGoodWord = new System.Windows.Forms.TextBox();
			this.lblProgress = new System.Windows.Forms.Label();
			this.lblSpellCheckDialog = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// rtbTextChecked
			// 
			resources.ApplyResources(this.rtbTextChecked, "rtbTextChecked");
			this.rtbTextChecked.Name = "rtbTextChecked";
			this.rtbTextChecked.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblReplaceWith
			// 
			resources.ApplyResources(this.lblReplaceWith, "lblReplaceWith");
			this.lblReplaceWith.Name = "lblReplaceWith";
			// 
			// lstSuggestions
			// 
			this.lstSuggestions.FormattingEnabled = true;
			resources.ApplyResources(this.lstSuggestions, "lstSuggestions");
			this.lstSuggestions.Name = "lstSuggestions";
			this.lstSuggestions.SelectedIndexChanged += new System.EventHandler(this.lstSuggestions_SelectedIndexChanged);
			// 
			// btIgnore
			// 
			this.btIgnore.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btIgnore, "btIgnore");
			this.btIgnore.Name = "btIgnore";
			this.btIgnore.UseVisualStyleBackColor = true;
			this.btIgnore.Click += new System.EventHandler(this.btIgnore_Click);
			// 
			// btIgnoreAll
			// 
			this.btIgnoreAll.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btIgnoreAll, "btIgnoreAll");
			this.btIgnoreAll.Name = "btIgnoreAll";
			this.btIgnoreAll.UseVisualStyleBackColor = true;
			this.btIgnoreAll.Click += new System.EventHandler(this.btIgnoreAll_Click);
			// 
			// btAdd
			// 
			this.btAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Name = "btAdd";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btReplace
			// 
			this.btReplace.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btReplace, "btReplace");
			this.btReplace.Name = "btReplace";
			this.btReplace.UseVisualStyleBackColor = true;
			this.btReplace.Click += new System.EventHandler(this.btReplace_Click);
			// 
			// btReplaceAll
			// 
			this.btReplaceAll.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btReplaceAll, "btReplaceAll");
			this.btReplaceAll.Name = "btReplaceAll";
			this.btReplaceAll.UseVisualStyleBackColor = true;
			this.btReplaceAll.Click += new System.EventHandler(this.btReplaceAll_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// lblAuxReplaceWith
			// 
			resources.ApplyResources(this.lblAuxReplaceWith, "lblAuxReplaceWith");
			this.lblAuxReplaceWith.Name = "lblAuxReplaceWith";
			// 
			// lblAuxMsgTextIsOk
			// 
			resources.ApplyResources(this.lblAuxMsgTextIsOk, "lblAuxMsgTextIsOk");
			this.lblAuxMsgTextIsOk.Name = "lblAuxMsgTextIsOk";
			// 
			// txtGoodWord
			// 
			resources.ApplyResources(this.txtGoodWord, "txtGoodWord");
			this.txtGoodWord.Name = "txtGoodWord";
			this.txtGoodWord.TextChanged += new System.EventHandler(this.txtGoodWord_TextChanged);
			// 
			// lblProgress
			// 
			resources.ApplyResources(this.lblProgress, "lblProgress");
			this.lblProgress.Name = "lblProgress";
			// 
			// lblSpellCheckDialog
			// 
			resources.ApplyResources(this.lblSpellCheckDialog, "lblSpellCheckDialog");
			this.lblSpellCheckDialog.Name = "lblSpellCheckDialog";
			// 
			// Suggestions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblSpellCheckDialog);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.txtGoodWord);
			this.Controls.Add(this.lblAuxMsgTextIsOk);
			this.Controls.Add(this.lblAuxReplaceWith);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btReplaceAll);
			this.Controls.Add(this.btReplace);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.btIgnoreAll);
			this.Controls.Add(this.btIgnore);
			this.Controls.Add(this.lstSuggestions);
			this.Controls.Add(this.lblReplaceWith);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.rtbTextChecked);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Suggestions";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		//
		//================================================
		#region Methods
		internal bool setTextBeingChecked(Control c,int columnIndex, int rowIndex, string word, int percentageComplete, UserDictionary userDictionary)
		{
			// Loads the control's content into the preview, finds the next occurrence of word
			// after the previous one and highlights it. Returns false for ignored words and for a
			// word that is no longer there (Replace All took it), so the caller shows no dialog.
			int newIndex = -1;
			this.columnIndex = columnIndex;
			this.rowIndex = rowIndex;
			this.userDictionary = userDictionary;
			// e.g. after a 3-letter word found at 10, the next search starts at 13, so a repeated
			// misspelling is matched at its next occurrence.
			if (foundRTFIndex == -1 || foundTextIndex == -1)
			{
				foundRTFIndex = 0;
				foundTextIndex = 0;
			}
			else
			{
				foundRTFIndex += this.word.Length;
				foundTextIndex += this.word.Length;
			}
			if (c.GetType() == typeof(TextBox))
			{
				rtf = c.Text;
				// Each "\r\n" becomes two spaces because the preview stores a line break as one
				// character. This keeps preview offsets equal to the TextBox's, which Replace
				// uses.
				rtbTextChecked.Text = rtf.Replace("\r\n", "  ");
				newIndex = rtbTextChecked.Find(word, foundTextIndex, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
				if (newIndex >= 0)
				{
					foundTextIndex = foundRTFIndex = newIndex;
				} 
			} 
			else if (c.GetType().Name.Substring(0, Math.Min(11, c.GetType().Name.Length)) =="RichTextBox") 
			{
				rtf = ((RichTextBox)c).Rtf;
				rtbTextChecked.Rtf = ((RichTextBox)c).Rtf;
				// The word is searched twice: in the raw RTF for the offset Replace splices at,
				// and in the preview's text for the highlight.
				newIndex = rtbTextChecked.Rtf.IndexOf(word, foundRTFIndex);
				if (newIndex >= 0)
				{
					foundTextIndex = rtbTextChecked.Find(word, foundTextIndex, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
					foundRTFIndex = newIndex;
				}
			} 
			else if (c.GetType().Name == "TextControl")
			{
				rtf = TextControlProxy.SaveRTF(c);
				rtbTextChecked.Rtf = rtf;
				newIndex = rtf.IndexOf(word, foundRTFIndex);
				if (newIndex >= 0)
				{
					foundTextIndex = rtbTextChecked.Find(word, foundTextIndex, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
					foundRTFIndex = newIndex;
				}
			}
			else if (c.GetType().Name == "DataGridView") 
			{
				DataGridView dataGrid = (DataGridView)c;
				object dataGridCell = dataGrid[columnIndex, rowIndex].Value;
				if (dataGridCell != null) {
					rtf = dataGridCell.ToString();
					rtbTextChecked.Text = rtf;
					newIndex = rtbTextChecked.Find(word, foundTextIndex, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
					if (newIndex >= 0)
					{
						foundTextIndex = foundRTFIndex = newIndex;
					}
				}
			}
			else
			{
				throw new Exception("Control type not supported.");
			}
			// Set before the ignore test, so the next search starts past this word.
			this.word = word;
			if (ignoreList.Contains(word))
			{
				return false;
			}
			//- - - - - - - - - - - - - - - -
			cancelSpellChecking = false;
			parentControl = c;
			// Each '$' in the hidden label's text becomes the word in double quotes.
			lblReplaceWith.Text = lblAuxReplaceWith.Text.Replace("$", '"' + word + '"');
			lblProgress.Text = percentageComplete + " %";
			// Find left the match selected, so these formats apply to it. ScrollToCaret brings it
			// into view, then the selection is collapsed to the start so the highlight shows
			// plainly.
			rtbTextChecked.SelectionFont = new Font(rtbTextChecked.SelectionFont,
				FontStyle.Bold | FontStyle.Underline);
			rtbTextChecked.SelectionColor = Color.Red;
			rtbTextChecked.SelectionBackColor = Color.Yellow;
			rtbTextChecked.ScrollToCaret();
			rtbTextChecked.Select(0, 0);
			return newIndex >= 0;
		}

		internal void showWorking(Boolean state)
		{
			// Disables every control while suggestions are computed and lets the form repaint.
			foreach (Control control in Controls)
			{
				control.Enabled = !state;
			}
			Application.DoEvents();
		}

		internal void addSuggestedWords(String[] proposedWords)
		{
			this.lstSuggestions.Items.Clear();
			foreach (String word in proposedWords)
			{
				this.lstSuggestions.Items.Add(word);
				// Stops after the 13th item.
				if (this.lstSuggestions.Items.Count > 12) break;
			}
			if (this.lstSuggestions.Items.Count > 0)
			{
				this.btReplace.Enabled =
					this.btReplaceAll.Enabled = true;
				this.lstSuggestions.SelectedIndex = 0;
			}
			else
			{
				this.btReplace.Enabled =
					this.btReplaceAll.Enabled = false;
				this.txtGoodWord.Text = "";
			}
			// Reset last, because filling txtGoodWord above fires txtGoodWord_TextChanged, which
			// sets it.
			this.wordEdited = false;
			
		}
		#endregion
		//
		//================================================
		#region Event Handlers
		//
		//------------------------------------------------
		#region Buttons
		private void btReplace_Click(object sender, EventArgs e)
		{
			// Splices the replacement over the word at the recorded offset; e.g. "a teh b" with
			// the word at 2 and "the" typed gives "a " + "the" + " b". TextControl and grid cells
			// use the snapshot from setTextBeingChecked, while RichTextBox (in RTF) and other
			// controls use the control's current content.
			string newText = "";
			string wordToReplace = this.txtGoodWord.Text;
			if (parentControl.GetType().Name == "TextControl")
			{
				if (foundRTFIndex > 0)
				{
					newText += this.rtf.Substring(0, foundRTFIndex);
				}
				newText += wordToReplace;
				newText += this.rtf.Substring(foundRTFIndex + this.word.Length);
				TextControlProxy.LoadRTF(parentControl, newText);
			}
			else if (parentControl.GetType().Name.Substring(0, Math.Min(11, parentControl.GetType().Name.Length)) == "RichTextBox") 
			{
				if (foundRTFIndex > 0)
				{
					newText += ((RichTextBox)this.parentControl).Rtf.Substring(0, foundRTFIndex);
				}
				newText += wordToReplace;
				newText += ((RichTextBox)this.parentControl).Rtf.Substring(foundRTFIndex + this.word.Length);
				((RichTextBox)this.parentControl).Rtf = newText;
			}
			else if (parentControl.GetType().Name == "DataGridView") 
			{
				if (foundRTFIndex > 0)
				{
					newText += rtf.Substring(0, foundRTFIndex);
				}
				newText += wordToReplace;
				newText += rtf.Substring(foundRTFIndex + this.word.Length);
				DataGridView dataGrid = (DataGridView)this.parentControl;
				dataGrid[columnIndex, rowIndex].Value = newText;
			}
			else 
			{
				if (foundTextIndex > 0)
				{
					newText += this.parentControl.Text.Substring(0, foundTextIndex);
				}
				newText += wordToReplace;
				newText += this.parentControl.Text.Substring(foundTextIndex + this.word.Length); 
				this.parentControl.Text = newText;
			}
			// A typed replacement is added to the user dictionary; a picked one is not.
			if (this.wordEdited)
			{
				addWordToUserDictionary(this.txtGoodWord.Text);
			}
			// Releases doSpellCheck's wait loop so it moves to the next word.
			this.canContinue = true;
		}


		private void btReplaceAll_Click(object sender, EventArgs e)
		{
			// Replaces every occurrence in the control's current content, not only the highlighted
			// one: whole words only, and none right after a backslash, as in an RTF control word.
			String wordToReplace = this.txtGoodWord.Text;
			Regex wholeWord = new Regex(@"(?<![\w\\])" + Regex.Escape(word) + @"(?!\w)");
			if (parentControl.GetType().Name == "TextControl")
			{
				string newText = TextControlProxy.SaveRTF(parentControl);
				// A MatchEvaluator is used so that a '$' in the typed text is inserted literally,
				// not read as a group substitution.
				newText = wholeWord.Replace(newText, m => wordToReplace);
				TextControlProxy.LoadRTF(parentControl, newText);
			}
			else if (parentControl.GetType().Name == "DataGridView") 
			{
				DataGridView dataGrid = (DataGridView)parentControl;
				string newText = wholeWord.Replace(dataGrid[columnIndex, rowIndex].Value.ToString(), m => wordToReplace);
				dataGrid[columnIndex, rowIndex].Value = newText;
			}
			else if (parentControl.GetType().Name.Substring(0, Math.Min(11, parentControl.GetType().Name.Length)) == "RichTextBox")
			{
				// Through the RTF, as in btReplace_Click, so the formatting stays.
				((RichTextBox)parentControl).Rtf = wholeWord.Replace(((RichTextBox)parentControl).Rtf, m => wordToReplace);
			}
			else {
				this.parentControl.Text = wholeWord.Replace(this.parentControl.Text, m => wordToReplace); 
			}
			if (this.wordEdited)
			{
				addWordToUserDictionary(this.txtGoodWord.Text);
			}
			this.canContinue = true;
		}

		private void btIgnore_Click(object sender, EventArgs e)
		{
			this.canContinue = true;
		} //btIgnore_Click

	
		private void btIgnoreAll_Click(object sender, EventArgs e)
		{
			// setTextBeingChecked then returns false for this word, so later occurrences pass
			// without the dialog.
			this.ignoreList.Add(this.word);
			this.canContinue = true;
		} //btIgnoreAll_Click

	
		private void btCancel_Click(object sender, EventArgs e)
		{
			this.canContinue = true;
			this.cancelSpellChecking = true;
		} 

		private void btAdd_Click(object sender, EventArgs e)
		{
			// Only updates the user dictionary; canContinue stays false, so the wait goes on until
			// another button is pressed.
			addWordToUserDictionary(this.word);
		}

		private void addWordToUserDictionary(String wordToAdd)
		{
			this.userDictionary.Add(wordToAdd);
		}
		#endregion
		//
		//------------------------------------------------
		#region TextBoxes, ListBoxes
		
        private void lstSuggestions_SelectedIndexChanged(object sender, EventArgs e)
        {
			// Setting the text fires txtGoodWord_TextChanged, so wordEdited is cleared after it.
			txtGoodWord.Text = lstSuggestions.Text;
			this.wordEdited = false;
        }

        private void txtGoodWord_TextChanged(object sender, EventArgs e)
        {
			wordEdited = true;
			// Replace and Replace All need a non-empty replacement.
			btReplaceAll.Enabled = btReplace.Enabled = txtGoodWord.Text.Length > 0;
        }
		#endregion
		//
		#endregion
	}
}
