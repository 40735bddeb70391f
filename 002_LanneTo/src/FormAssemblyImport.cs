/*
 * Imports assembly data from a chosen Excel file into the assembly table for a project code. The
 * constructor fills two attribute dropdowns from NDCache and preselects the first entry of each.
 * The file button stores the chosen path in a read-only textbox. Start Transfer reads the file
 * twice, once into AssExcelRecord rows and once as tables. It then builds the assembly list from
 * the configured worksheet with the chosen name and description attributes, writes it, and
 * optionally converts assembly blocks before closing.
 */
using LanneTo.Logic.Handlers;
using Rhino;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Windows.Forms;
using Point3d = Rhino.Geometry.Point3d;

namespace LanneTo
{
    public partial class FormAssemblyImport : FormBase
    {
        public FormAssemblyImport()
        {
            InitializeComponent();
            this.TxtProducedFilePath.ReadOnly = true;
            this.TxtProducedFilePath.CausesValidation = false;

            this.cmbAssemblyAttribute.Items.Clear();

            foreach (string s in NDCache.listOfAssemblyMainAttributes)
            {
                cmbAssemblyAttribute.Items.Add(s);
            }
            // Setting SelectedIndex to 0 on an empty list throws, so both cache lists need at
            // least one entry.
            this.cmbAssemblyAttribute.SelectedIndex = 0;

            this.cmbDescriptionAttribute.Items.Clear();

            foreach (string s in NDCache.listOfAssemblyDescriptionAttributes)
            {
                cmbDescriptionAttribute.Items.Add(s);
            }
            this.cmbDescriptionAttribute.SelectedIndex = 0;

        }

        private void fileSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog()
            {
                Title = "Select the file for Structure Import",
                Filter = "XLSX files|*.xlsx|All files|*.*"
            };
            // The dialog opens in the main folder only when that path is set.
            if (string.IsNullOrWhiteSpace(GLOBAL_STATIC.mainFolderPath) == false)
                dialog.InitialDirectory = GLOBAL_STATIC.mainFolderPath;
            if (dialog.ShowDialog() == DialogResult.OK)
            {

                //  set the filepath to textbox
                this.TxtProducedFilePath.Text = dialog.FileName;
            }
        }


        private void button1_Click(object sender, EventArgs e)
        {
            // Both inputs must be non-empty; a project code of only spaces still passes.
            if (this.TxtProducedFilePath.Text == "")
            {
                csLogger.msgBox("Please select Excel File.");
                return;
            }
            else if (this.TxtProjectCode.Text == "")
            {
                csLogger.msgBox("Please select Project Code.");
                return;
            }

            csLogger.log("Assembly import started.");

            List<AssExcelRecord> records;
            // The records are read first and handed to GetAssemblyImportData together with the
            // worksheet table.
            Logic.Transfers.RWExcel.GetStructureAssemblyDataFromExcel(this.TxtProducedFilePath.Text, out records);
            
                var result = Logic.Transfers.clsExcel2Rh.OpenExcelFile(TxtProducedFilePath.Text, Convert.ToString(NDCache.setImportXLSWorksheetName));

                var fileName = result.Item1;
                var tables = result.Item2;

                // Missing or empty tables, an empty assembly list, or a false result from the
                // write all return silently, leaving the form open and the finished log unwritten.
                if (tables == null || tables.Count == 0) return;

                // The same NDCache worksheet name that opened the file picks the table here.
                var listOfAssemblies = Logic.Readers.JoineryTableReader.GetAssemblyImportData(tables[Convert.ToString(NDCache.setImportXLSWorksheetName)], TxtProjectCode.Text, records,
                 this.cmbAssemblyAttribute.Text, this.cmbDescriptionAttribute.Text);

                if (listOfAssemblies == null || listOfAssemblies.Count == 0) return;

                if (Logic.Transfers.clsExcel2Rh.AddToNdAssemblyTable2(listOfAssemblies, TxtProjectCode.Text, this.progBarAssemblyTransfer, this.lblInfo) == false)
                    return;
                // Block conversion runs only after a successful write, and only when the checkbox
                // is ticked.
                if (this.chkIsUpdateAssemblyBlocks.Checked == true)
                    Logic.Transfers.clsExcel2Rh.UpdateAssemblyBlockName(progBarAssemblyTransfer, lblInfo);
            

            csLogger.log("Assembly import finished.");

            // The form closes only when the import has run all the way through.
            this.Close();
        }
    }
}
