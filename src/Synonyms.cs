/*
 * Dialog that shows a word's synonym groups in up to four list boxes and hands back the entry the
 * user double-clicks. A caller builds it with the word and the groups, shows it modally, and reads
 * Synonym when the result is OK; Cancel leaves Synonym empty. Its two no-results labels are only a
 * source of localized text, read through their getters even when the form is never shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SuperSpellCheckerLibrary
{
    public class Synonyms : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.ListBox listBox3;
        private System.Windows.Forms.ListBox listBox4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblNoResults;
        private System.Windows.Forms.Label lblNoResultsTitle;

        public string s_AuxLabelNoResults
        {
            get { return lblNoResults.Text; }
        }

        public string s_AuxLabelNoResultsTitle
        {
            get { return lblNoResultsTitle.Text; }
        }

        private string m_synonym = "";
        public string Synonym{
            get { return m_synonym; }
        }

        public Synonyms(string word, List<string> seqs)
        {
            InitializeComponent();
            // The resource title holds $ as the place where the word goes.
            this.Text = lblTitle.Text.Replace("$", word);
            List<string> l = new List<string>();
            // Only the first four groups are shown, one per list box in order, and later groups
            // are dropped; the shared list l keeps a synonym from appearing in more than one box.
            for (int seqsIndex = 0; seqsIndex < seqs.Count && seqsIndex < 4; seqsIndex++)
            {
                ListBox currentListBox;
                switch (seqsIndex)
                {
                    case 1: currentListBox = listBox2; break;
                    case 2: currentListBox = listBox3; break;
                    case 3: currentListBox = listBox4; break;
                    default: currentListBox = listBox1; break;
                }
                string[] syns = seqs[seqsIndex].Split(',');
                foreach (string syn in syns)
                {
                    // Skips one-letter entries, empty pieces left by doubled commas, the looked-up
                    // word itself and repeats; for "cat,feline,cat" with word "cat", only "feline"
                    // is added.
                    if (syn.Length > 1 && word != syn && !l.Contains(syn))
                    {
                        currentListBox.Items.Add(syn);
                        l.Add(syn);
                    }
                }
                // Sorting is switched on after the items are added, so each box ends up
                // alphabetical.
                currentListBox.Sorted = true;
            }
        }
        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            ListBox lb = (ListBox)sender;
            // A double-click on empty space leaves no selection, so nothing is returned and the
            // dialog stays open.
            if (lb.SelectedItem == null) return;
            m_synonym = lb.SelectedItem.ToString();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Clears the value so a cancelled dialog returns no synonym.
            m_synonym = "";
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Releases the resources used by the Form.
        /// </summary>
        /// <param name="disposing">true if called to release unmanaged resources and 
        /// managed resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Synonyms));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.listBox3 = new System.Windows.Forms.ListBox();
            this.listBox4 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblNoResults = new System.Windows.Forms.Label();
            this.lblNoResultsTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.AccessibleDescription = null;
            this.listBox1.AccessibleName = null;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.BackgroundImage = null;
            this.listBox1.Font = null;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Name = "listBox1";
            this.listBox1.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // listBox2
            // 
            this.listBox2.AccessibleDescription = null;
            this.listBox2.AccessibleName = null;
            resources.ApplyResources(this.listBox2, "listBox2");
            this.listBox2.BackgroundImage = null;
            this.listBox2.Font = null;
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Name = "listBox2";
            this.listBox2.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // listBox3
            // 
            this.listBox3.AccessibleDescription = null;
            this.listBox3.AccessibleName = null;
            resources.ApplyResources(this.listBox3, "listBox3");
            this.listBox3.BackgroundImage = null;
            this.listBox3.Font = null;
            this.listBox3.FormattingEnabled = true;
            this.listBox3.Name = "listBox3";
            this.listBox3.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // listBox4
            // 
            this.listBox4.AccessibleDescription = null;
            this.listBox4.AccessibleName = null;
            resources.ApplyResources(this.listBox4, "listBox4");
            this.listBox4.BackgroundImage = null;
            this.listBox4.Font = null;
            this.listBox4.FormattingEnabled = true;
            this.listBox4.Name = "listBox4";
            this.listBox4.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btCancel
            // 
            this.btCancel.AccessibleDescription = null;
            this.btCancel.AccessibleName = null;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.BackgroundImage = null;
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Font = null;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AccessibleDescription = null;
            this.lblTitle.AccessibleName = null;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Font = null;
            this.lblTitle.Name = "lblTitle";
            // 
            // lblNoResults
            // 
            this.lblNoResults.AccessibleDescription = null;
            this.lblNoResults.AccessibleName = null;
            resources.ApplyResources(this.lblNoResults, "lblNoResults");
            this.lblNoResults.Font = null;
            this.lblNoResults.Name = "lblNoResults";
            // 
            // lblNoResultsTitle
            // 
            this.lblNoResultsTitle.AccessibleDescription = null;
            this.lblNoResultsTitle.AccessibleName = null;
            resources.ApplyResources(this.lblNoResultsTitle, "lblNoResultsTitle");
            this.lblNoResultsTitle.Font = null;
            this.lblNoResultsTitle.Name = "lblNoResultsTitle";
            // 
            // Synonyms
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.lblNoResultsTitle);
            this.Controls.Add(this.lblNoResults);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox4);
            this.Controls.Add(this.listBox3);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.listBox1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Synonyms";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
