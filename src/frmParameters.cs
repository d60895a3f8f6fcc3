/*
 * Dialog that collects one text value per web method parameter and converts each to the
 * parameter's type. The caller creates it with the parameter count, then calls addControls and
 * addParamType once per parameter in index order before ShowDialog. addControls stacks each label
 * and textbox 25 pixels below the previous row and grows the form. Submit parses each textbox
 * named txtParam{i}Value by the type stored at index i, and ObjectParameters then holds the parsed
 * array.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WebServiceCall
{
    public class frmParameters : Form
    {
        #region member variables declaration
        private object[] _pobjParameters;
        private string[] _strParamsTypes;
        private Button btnSubmit;
        private Button btnCancel;
        /// <summary>
        /// Position of the next label; X stays at 24 and Y grows by 25 per row.
        /// </summary>
        private int lastXLocation = 24;
        private int lastYLocation = 18;
        /// <summary>
        /// Position of the next textbox, 3 pixels above its label's Y so the two line up, also
        /// moved down 25 per row.
        /// </summary>
        private Point pTextBox = new Point(125, 15);
        private Size sTextBox = new Size(143, 20);
        private Label label = null;
        private TextBox textBox = null;
        /// <summary>
        /// Rows actually added by addControls; Submit reads this many textboxes, not the count
        /// passed to the constructor.
        /// </summary>
        private int iParamsCount = 0;
        private String[] dataTypes = new[]{
                            "String",
                            "int",
                            "double",
                            "float",
                            "bool",
                            "SByte",
                            "char",
                            "decimal",
                            "ushort",
                            "short",
                            "uint",
                            "ulong",
                            "long"
                            };
        #endregion

        IContainer components = null;
        /// <summary>
        /// The count sizes the type array, so addParamType positions must lie from 0 to count minus
        /// 1.
        /// </summary>
        public frmParameters(int intNumberOfParameters)
        {
            _strParamsTypes = new string[intNumberOfParameters];
            
            InitializeComponent();
        }

        public object[] ObjectParameters
        {
            get { return _pobjParameters; }
        }

        public frmParameters()
        {
            InitializeComponent();
        }

        public void addParamType(String strType, int pos)
        {
            _strParamsTypes[pos] = strType;
        }

        /// <summary>
        /// this function is used to add controls like a label and textbox in real time.
        /// </summary>
        /// <param name="strLabelName">Give it a unique name. It should be like this:\n\t\tlblParam"+i+"Name\nwhere i represents a sequential number starting from 0.</param>
        /// <param name="strLabelText">Gives the label text caption</param>
        /// <param name="strTextBoxName">Give it a unique name. It should be like this:\n\t\ttxtParam"+i+"Value\nwhere i represents a sequential number starting from 0.</param>
        public void addControls(string strLabelName, string strLabelText, string strTextBoxName)
        {
            SuspendLayout();
            //Label Controls will be added here dynamically when requested.
            this.label = new System.Windows.Forms.Label();
            this.label.Location = new System.Drawing.Point(this.lastXLocation, this.lastYLocation);
            this.label.AutoSize = true;
            this.label.Name = strLabelName;
            this.label.Visible = true;
            this.label.Text = strLabelText;

            // With Submit starting at Y 50, the test line is 30: the first label at 18 fits, the
            // second at 43 moves both buttons to 75 and grows the form by 25, and the third at 68
            // passes 55 and moves them to 100, so each row from the second on pushes them down.
            if (this.label.Top > this.btnSubmit.Top - 20)
            {
                this.btnSubmit.Top += 25;
                this.btnCancel.Top += 25;
                this.Height += 25;
            }

            this.textBox = new System.Windows.Forms.TextBox();
            this.textBox.Location = this.pTextBox;
            this.textBox.Name = strTextBoxName;
            this.textBox.Size = this.sTextBox;
            this.Controls.Add(this.label);
            this.Controls.Add(this.textBox);
            ResumeLayout(false);
            PerformLayout();

            // Advancing only after the controls are added places the next row 25 pixels lower.
            lastYLocation += 25;
            pTextBox = new Point(pTextBox.X, pTextBox.Y + 25);
            iParamsCount += 1;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel ends the dialog without setting _pobjParameters, so ObjectParameters is null
            // afterwards.
            this.Close();
            this.Dispose();
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // Textboxes are found by name through the Controls collection, so row i must have been
            // added as txtParam{i}Value and typed by addParamType at position i.
            _pobjParameters = new object[iParamsCount];
            try
            {
                for (int i = 0; i < iParamsCount; i++)
                {
                    _pobjParameters[i] = getValue(this.Controls["txtParam" + i + "Value"].Text, i);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // The dialog stays open so the value can be corrected; until then there are no
                // parameters, as after Cancel.
                _pobjParameters = null;
                MessageBox.Show("Please correct the parameter values. Error: " + ex.Message,
                    "Add Parameters", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Ends the dialog by its result rather than Close, so the caller can still read
            // ObjectParameters after ShowDialog returns; a bare Hide leaves the owner disabled
            // under Mono.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Parse failures throw FormatException or OverflowException, which the Submit handler
        /// reports. Any unlisted type name, including arrays and complex types, is passed on as
        /// the raw string.
        /// </summary>
        private object getValue(String strValue, int pos)
        {
            // Keys are CLR type names with System. removed, so Int32 with text 42 gives the int 42
            // and Boolean accepts true or False. The numeric parses use the current culture, so
            // decimal separators follow the machine settings.
            switch (_strParamsTypes[pos])
            {
                case "String":
                    return strValue;
                case "int":
                    return int.Parse(strValue);
                case "double":
                case "Double":
                    return double.Parse(strValue);
                case "float":
                case "Single":
                    return float.Parse(strValue);
                case "bool":
                case "Boolean":
                    return bool.Parse(strValue);
                case "SByte":
                    return sbyte.Parse(strValue);
                case "char":
                case "Char":
                    return char.Parse(strValue);
                case "decimal":
                case "Decimal":
                    return decimal.Parse(strValue);
                case "ushort":
                case "UInt16":
                    return ushort.Parse(strValue);
                case "short":
                    return short.Parse(strValue);
                case "uint":
                case "UInt32":
                    return uint.Parse(strValue);
                case "ulong":
                case "UInt64":
                    return ulong.Parse(strValue);
                case "long":
                    return long.Parse(strValue);
                case "Int16":
                    return short.Parse(strValue);
                case "Int32":
                    return int.Parse(strValue);
                case "Int64":
                    return long.Parse(strValue);
                default:
                    return strValue;
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

       
       
        /// <summary>
        /// Submit is the accept button and Cancel the cancel button, so Enter submits and Escape
        /// cancels. The buttons start at Y 50, the value addControls compares new labels against.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmParameters));
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(12, 50);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(120, 32);
            this.btnSubmit.TabIndex = 2;
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 50);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 32);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmParameters
            // 
            this.AcceptButton = this.btnSubmit;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(307, 94);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSubmit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmParameters";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Parameters";
            this.ResumeLayout(false);
        }
    }
}
