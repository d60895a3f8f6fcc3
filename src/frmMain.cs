/*
 * Lets a user point at a SOAP web service, generate and compile a client proxy for it at run time,
 * and call one of its methods with typed arguments. btnExecuteUrl_Click downloads the WSDL,
 * imports it for SOAP 1.2 into a CodeDOM unit and compiles that unit. The unit and the compile
 * results stay in fields, which the list double-click handlers read to show types, methods and
 * properties and to create an instance of the chosen type. Arguments come from a frmParameters
 * dialog, callService invokes the method by reflection, and the link handlers show the result
 * maximized or as serialized XML. Each handler relies on fields filled by the earlier steps.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Net;
using System.CodeDom;
using System.Text;
using System.IO;
using System.Xml;
using System.Dynamic;

namespace WebServiceCall
{
    public class frmMain : Form
    {
        #region Member Variables Declaration

        /// <summary>
        /// Per-load state: btnExecuteUrl_Click replaces client, importer, nameSpace, ccUnit and
        /// cdProvider on each Execute and sets warning, parms and results, which the double-click
        /// handlers then read.
        /// </summary>
        private WebClient client;
        private System.Web.Services.Description.ServiceDescriptionImporter importer;
        private System.CodeDom.CodeNamespace nameSpace;
        private System.CodeDom.CodeCompileUnit ccUnit;
        private System.Web.Services.Description.ServiceDescriptionImportWarnings warning;
        private System.CodeDom.Compiler.CodeDomProvider cdProvider;
        private System.CodeDom.Compiler.CompilerParameters parms;
        private System.CodeDom.Compiler.CompilerResults results;
        /// <summary>
        /// Per-call state: wsvcClass and miCall are set when a method is double-clicked,
        /// objParameters by the parameters dialog, and roProperties by callService from the
        /// returned object.
        /// </summary>
        private object wsvcClass;
        private MethodInfo miCall;
        private object[] objParameters;
        private PropertyInfo[] roProperties;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        Stream stream = null;
        System.Web.Services.Description.ServiceDescription description = null;

        /// <summary>
        /// Assemblies the generated proxy is compiled against, covering the web service client base
        /// types and the XML serialization attributes the imported code uses.
        /// </summary>
        string[] assemblyReferences = new[] {
                                    "System.dll",
                                    "System.Web.Services.dll",
                                    "System.Web.dll",
                                    "System.Xml.dll",
                                    "System.Data.dll"
                                };

        /// <summary>
        /// Type names for which callService prints the result through ToString instead of listing
        /// its properties; checkTypes matches a Type.Name against them exactly and
        /// case-sensitively, so a String or Int32 result is printed directly.
        /// </summary>
        string[] dataTypes = new[]{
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
                            "long",
                            "Int32",
                            "Double",
                            "Single",
                            "Boolean",
                            "Char",
                            "Decimal",
                            "UInt16",
                            "Int16",
                            "UInt32",
                            "UInt64",
                            "Int64"
                            };
        
        /// <summary>
        /// Lays out the controls and wires their events: Execute loads the WSDL, double-clicking
        /// the services list and then the methods list chooses what to call, and the other buttons
        /// and links reach their handlers. Both result links start hidden and are shown by
        /// callService.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(frmMain));
            this.label1 = new System.Windows.Forms.Label();
            this.txtServiceUrl = new System.Windows.Forms.TextBox();
            this.txtWebServiceName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lstWebMethods = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSelectedMethod = new System.Windows.Forms.TextBox();
            this.btnExecuteUrl = new System.Windows.Forms.Button();
            this.lstServices = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtFinalResult = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnCall = new System.Windows.Forms.Button();
            this.btnAddParameters = new System.Windows.Forms.Button();
            this.txtReturns = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lstProperties = new System.Windows.Forms.ListBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lnlblViewMaximised = new System.Windows.Forms.LinkLabel();
            this.lnLblXML = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Web Service URL:";
            //
            // txtServiceUrl
            //
            this.txtServiceUrl.Location = new System.Drawing.Point(148, 18);
            this.txtServiceUrl.Name = "txtServiceUrl";
            this.txtServiceUrl.Size = new System.Drawing.Size(248, 20);
            this.txtServiceUrl.TabIndex = 1;
            //
            // txtWebServiceName
            //
            this.txtWebServiceName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWebServiceName.Location = new System.Drawing.Point(355, 54);
            this.txtWebServiceName.Name = "txtWebServiceName";
            this.txtWebServiceName.ReadOnly = true;
            this.txtWebServiceName.Size = new System.Drawing.Size(111, 20);
            this.txtWebServiceName.TabIndex = 4;
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(260, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Selected Service:";
            //
            // lstWebMethods
            //
            this.lstWebMethods.FormattingEnabled = true;
            this.lstWebMethods.Location = new System.Drawing.Point(148, 121);
            this.lstWebMethods.Name = "lstWebMethods";
            this.lstWebMethods.Size = new System.Drawing.Size(110, 95);
            this.lstWebMethods.TabIndex = 5;
            this.lstWebMethods.DoubleClick += new System.EventHandler(this.lstWebMethods_DoubleClick);
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 121);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Web Methods:";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(23, 230);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Selected Method:";
            //
            // txtSelectedMethod
            //
            this.txtSelectedMethod.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSelectedMethod.Location = new System.Drawing.Point(147, 228);
            this.txtSelectedMethod.Name = "txtSelectedMethod";
            this.txtSelectedMethod.ReadOnly = true;
            this.txtSelectedMethod.Size = new System.Drawing.Size(111, 20);
            this.txtSelectedMethod.TabIndex = 7;
            //
            // btnExecuteUrl
            //
            this.btnExecuteUrl.Location = new System.Drawing.Point(402, 14);
            this.btnExecuteUrl.Name = "btnExecuteUrl";
            this.btnExecuteUrl.Size = new System.Drawing.Size(64, 26);
            this.btnExecuteUrl.TabIndex = 2;
            this.btnExecuteUrl.Text = "Execute";
            this.btnExecuteUrl.UseVisualStyleBackColor = true;
            this.btnExecuteUrl.Click += new System.EventHandler(this.btnExecuteUrl_Click);
            //
            // lstServices
            //
            this.lstServices.FormattingEnabled = true;
            this.lstServices.HorizontalScrollbar = true;
            this.lstServices.Location = new System.Drawing.Point(148, 52);
            this.lstServices.Name = "lstServices";
            this.lstServices.Size = new System.Drawing.Size(110, 56);
            this.lstServices.TabIndex = 3;
            this.lstServices.DoubleClick += new System.EventHandler(this.lstServices_DoubleClick);
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(23, 54);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(114, 13);
            this.label5.TabIndex = 15;
            this.label5.Text = "Web Services/Types :";
            //
            // txtFinalResult
            //
            this.txtFinalResult.BackColor = System.Drawing.SystemColors.Info;
            this.txtFinalResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFinalResult.Location = new System.Drawing.Point(148, 295);
            this.txtFinalResult.Multiline = true;
            this.txtFinalResult.Name = "txtFinalResult";
            this.txtFinalResult.ReadOnly = true;
            this.txtFinalResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFinalResult.Size = new System.Drawing.Size(318, 102);
            this.txtFinalResult.TabIndex = 10;
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(23, 297);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "Final Result:";
            //
            // btnCall
            //
            this.btnCall.Location = new System.Drawing.Point(26, 453);
            this.btnCall.Name = "btnCall";
            this.btnCall.Size = new System.Drawing.Size(248, 34);
            this.btnCall.TabIndex = 13;
            this.btnCall.Text = "Call Web Method";
            this.btnCall.UseVisualStyleBackColor = true;
            this.btnCall.Click += new System.EventHandler(this.btnCall_Click);
            //
            // btnAddParameters
            //
            this.btnAddParameters.Location = new System.Drawing.Point(88, 254);
            this.btnAddParameters.Name = "btnAddParameters";
            this.btnAddParameters.Size = new System.Drawing.Size(317, 29);
            this.btnAddParameters.TabIndex = 9;
            this.btnAddParameters.Text = "Add Parameters for the above method call";
            this.btnAddParameters.UseVisualStyleBackColor = true;
            this.btnAddParameters.Click += new System.EventHandler(this.btnAddParameters_Click);
            //
            // txtReturns
            //
            this.txtReturns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtReturns.Location = new System.Drawing.Point(355, 228);
            this.txtReturns.Name = "txtReturns";
            this.txtReturns.ReadOnly = true;
            this.txtReturns.Size = new System.Drawing.Size(111, 20);
            this.txtReturns.TabIndex = 8;
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(260, 232);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 13);
            this.label7.TabIndex = 20;
            this.label7.Text = "Returns:";
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(264, 121);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 13);
            this.label8.TabIndex = 23;
            this.label8.Text = "Web Properties:";
            //
            // lstProperties
            //
            this.lstProperties.FormattingEnabled = true;
            this.lstProperties.Location = new System.Drawing.Point(356, 121);
            this.lstProperties.Name = "lstProperties";
            this.lstProperties.Size = new System.Drawing.Size(110, 95);
            this.lstProperties.TabIndex = 6;
            //
            // btnCancel
            //
            this.btnCancel.Location = new System.Drawing.Point(296, 455);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(156, 31);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // lnlblViewMaximised
            //
            this.lnlblViewMaximised.AutoSize = true;
            this.lnlblViewMaximised.Location = new System.Drawing.Point(177, 411);
            this.lnlblViewMaximised.Name = "lnlblViewMaximised";
            this.lnlblViewMaximised.Size = new System.Drawing.Size(82, 13);
            this.lnlblViewMaximised.TabIndex = 11;
            this.lnlblViewMaximised.TabStop = true;
            this.lnlblViewMaximised.Text = "Maximised View";
            this.lnlblViewMaximised.Visible = false;
            this.lnlblViewMaximised.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnlblViewMaximised_LinkClicked);
            //
            // lnLblXML
            //
            this.lnLblXML.AutoSize = true;
            this.lnLblXML.Location = new System.Drawing.Point(323, 411);
            this.lnLblXML.Name = "lnLblXML";
            this.lnLblXML.Size = new System.Drawing.Size(69, 13);
            this.lnLblXML.TabIndex = 12;
            this.lnLblXML.TabStop = true;
            this.lnLblXML.Text = "View as XML";
            this.lnLblXML.Visible = false;
            this.lnLblXML.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnLblXML_LinkClicked);
            //
            // frmMain
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 498);
            this.Controls.Add(this.lnLblXML);
            this.Controls.Add(this.lnlblViewMaximised);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lstProperties);
            this.Controls.Add(this.txtReturns);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnAddParameters);
            this.Controls.Add(this.btnCall);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtFinalResult);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lstServices);
            this.Controls.Add(this.btnExecuteUrl);
            this.Controls.Add(this.txtSelectedMethod);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lstWebMethods);
            this.Controls.Add(this.txtWebServiceName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtServiceUrl);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.Text = "Call Any Web Service to test Instantly using Soap 1.2 protocol";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtServiceUrl;
        private System.Windows.Forms.TextBox txtWebServiceName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox lstWebMethods;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtSelectedMethod;
        private System.Windows.Forms.Button btnExecuteUrl;
        private System.Windows.Forms.ListBox lstServices;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtFinalResult;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnCall;
        private System.Windows.Forms.Button btnAddParameters;
        private System.Windows.Forms.TextBox txtReturns;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ListBox lstProperties;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.LinkLabel lnlblViewMaximised;
        private System.Windows.Forms.LinkLabel lnLblXML;

        System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Result of the last call, kept so the XML link can serialize it after callService
        /// returns.
        /// </summary>
        object objResult = null;

        public frmMain()
        {
            InitializeComponent();
        }

        #region Controller methods

        private void btnExecuteUrl_Click(object sender, EventArgs e)
        {
            try
            {
                // Lists and CodeDOM objects are rebuilt on each Execute so nothing from a
                // previously loaded service is listed with the new one.
                lstServices.Items.Clear();
                lstWebMethods.Items.Clear();
                lstProperties.Items.Clear();
                client = new WebClient();
                importer = new System.Web.Services.Description.ServiceDescriptionImporter();
                nameSpace = new System.CodeDom.CodeNamespace();
                ccUnit = new System.CodeDom.CodeCompileUnit();
                cdProvider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider("CSharp");

                //Added to check if the url is a comprehensive wsdl url or just a web service url
                string strUrl = txtServiceUrl.Text.ToLower().EndsWith("?wsdl") ? txtServiceUrl.Text : txtServiceUrl.Text + "?WSDL";
                // For example, a URL ending in Svc.asmx gets ?WSDL appended, while one already
                // ending in ?wsdl in any letter case is read as typed.
                stream = client.OpenRead(strUrl);
                description = System.Web.Services.Description.ServiceDescription.Read(stream);
                stream.Close();

                importer.ProtocolName = "Soap12";

                importer.AddServiceDescription(description, null, null);
                importer.Style = System.Web.Services.Description.ServiceDescriptionImportStyle.Client;
               
                importer.CodeGenerationOptions =
                    System.Xml.Serialization.CodeGenerationOptions.GenerateProperties;
                // The namespace is added before Import so that the generated types land in
                // ccUnit.Namespaces[0], the index every later handler reads.
                ccUnit.Namespaces.Add(nameSpace);
                warning = importer.Import(nameSpace, ccUnit);

                // Only an import with no warning flags set lists the generated types and compiles
                // them; otherwise the lists stay empty.
                if (warning == 0)
                {
                    lstWebMethods.Items.Clear();
                    // Types are listed in CodeDOM order, so an index in lstServices equals the
                    // index into Namespaces[0].Types used by lstServices_DoubleClick.
                    for (int i = 0; i < ccUnit.Namespaces[0].Types.Count; i++)
                    {
                        lstServices.Items.Add(ccUnit.Namespaces[0].Types[i].Name);
                    }

                    parms = new System.CodeDom.Compiler.CompilerParameters(assemblyReferences);
                    // The results, including any compile errors, are checked by
                    // lstWebMethods_DoubleClick before a proxy is created.
                    results = cdProvider.CompileAssemblyFromDom(parms, ccUnit);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error has occurred. Error: " + ex.Message);
            }
        }

        private void lstWebMethods_DoubleClick(object sender, EventArgs e)
        {
            if (lstWebMethods.SelectedIndex >= 0)
            {
                txtSelectedMethod.Text = lstWebMethods.SelectedItem.ToString();
                // Compile errors go to the debug output, and the selection then stops with an
                // exception carrying wscResource.ErrCompile.
                if (results.Errors.Count > 0)
                {
                    foreach (System.CodeDom.Compiler.CompilerError compileError in results.Errors)
                    {

                        System.Diagnostics.Debug.WriteLine("========Compiler error============");
                        Debug.WriteLine(compileError.ErrorText);
                    }
                    throw new InvalidOperationException(wscResource.ErrCompile);
                }
                else
                {
                    // nameSpace was created without a name, so the generated types sit at the top
                    // level and the bare name in txtWebServiceName is enough for CreateInstance.
                    wsvcClass = results.CompiledAssembly.CreateInstance(txtWebServiceName.Text);
                    // Looked up by the double-clicked name, as GetMethods() also returns inherited
                    // and accessor methods in no set order; of overloads, the first is taken.
                    miCall = wsvcClass.GetType().GetMethods().First(m => m.Name == txtSelectedMethod.Text);
                    txtReturns.Text = miCall.ReturnType.Name;
                    btnAddParameters.Enabled = true;
                }
            }
        }


        private void btnAddParameters_Click(object sender, EventArgs e)
        {
            Boolean blnShow = false;
            // Both a loaded service and a double-clicked method are required; either missing case
            // falls through to the warning below.
            if (lstServices.Items.Count > 0)
            {
                if (txtSelectedMethod.Text.Length > 0)
                {
                    // The parameters are those of miCall, the method double-clicked last.
                    int iParams = miCall.GetParameters().Length;
                    frmParameters frmParams = new frmParameters(iParams);
                    for (int i = 0; i < iParams; i++)
                    {
                        // Each textbox is named txtParam{i}Value, the exact name
                        // frmParameters.btnSubmit_Click looks up. The type string drops the
                        // System. prefix, so System.Int32 becomes Int32, while System.String[]
                        // becomes String[], which getValue does not list and passes on as text.
                        frmParams.addControls("lblParam" + i + "Name",
                            miCall.GetParameters()[i].Name + ": ", "txtParam" + i + "Value");
                        frmParams.addParamType(miCall.GetParameters()[i].ParameterType.ToString().Replace("System.", ""), i);
                    }
                    // ShowDialog blocks until Submit succeeds or the dialog is cancelled. After
                    // Cancel, ObjectParameters is null, and Invoke with null arguments only fits a
                    // method without parameters.
                    frmParams.ShowDialog(this);
                    objParameters = frmParams.ObjectParameters;
                    frmParams.Close();
                    frmParams.Dispose();
                }
                else
                    blnShow = true;
            }
            else
                blnShow = true;

            if (blnShow)
                MessageBox.Show(
                    "There is no method selected. Please select a method to add parameters.",
                    "Test Web Service", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void callService()
        {
            try
            {
                // Invoke wraps an exception from the remote call in a TargetInvocationException,
                // so the catch below also shows the inner message with the service's own error.
                objResult = miCall.Invoke(wsvcClass, objParameters);
                roProperties = objResult.GetType().GetProperties();

                // A result whose type name is not in dataTypes is listed one line per property, as
                // its type and name then its value, e.g. "System.String Code\t\t\t:  abc"; +=
                // appends, relying on btnCall_Click having cleared the box.
                if (!checkTypes(objResult.GetType().Name))
                {
                    for (int x = 0; x < roProperties.Length; x++)
                    {
                        txtFinalResult.Text += roProperties[x].ToString()
                            + "\t\t\t:  " + roProperties[x].GetValue(objResult, new object[0]) + "\r\n\r\n";
                    }
                    lnLblXML.Visible = true;
                }
                else
                {
                    // Bare line feeds become CR LF so the multiline TextBox shows the line breaks.
                    txtFinalResult.Text = objResult.ToString().Replace("\n", "\r\n");
                }
                lnlblViewMaximised.Visible = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Error occurred while executing the remote web method.\n\nError: " + ex.Message + "\n\nInner Error: " + (ex.InnerException != null ? ex.InnerException.Message : ""));
            }
        }

        private Boolean checkTypes(string typeName)
        {
            return dataTypes.Contains(typeName);
        }

        private void lstServices_DoubleClick(object sender, EventArgs e)
        {
            if (lstServices.SelectedIndex >= 0)
            {
                txtWebServiceName.Text = lstServices.SelectedItem.ToString();
                // Choosing another service clears the method choice and disables the parameters
                // button until a method is double-clicked again.
                lstWebMethods.Items.Clear();
                lstProperties.Items.Clear();
                txtSelectedMethod.Text = "";
                btnAddParameters.Enabled = false;
                // Members are sorted by their exact CodeDOM class name: CodeMemberMethod goes to
                // the methods list and CodeMemberProperty to the properties list. Constructors,
                // fields and other members have other class names and are not listed.
                for (int i = 0; i < ccUnit.Namespaces[0].Types[lstServices.SelectedIndex].Members.Count; i++)
                {
                    if (ccUnit.Namespaces[0].Types[lstServices.SelectedIndex].Members[i].GetType().Name == "CodeMemberMethod")
                    {
                        lstWebMethods.Items.Add(
                            ccUnit.Namespaces[0].Types[lstServices.SelectedIndex].Members[i].Name);
                    }
                    else if (ccUnit.Namespaces[0].Types[lstServices.SelectedIndex].Members[i].GetType().Name == "CodeMemberProperty")
                    {
                        lstProperties.Items.Add(
                            ccUnit.Namespaces[0].Types[lstServices.SelectedIndex].Members[i].Name);
                    }
                }
            }
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            btnAddParameters.Enabled = false;
        }

        private void btnCall_Click(object sender, EventArgs e)
        {
            lnLblXML.Visible = false;
            lnlblViewMaximised.Visible = false;
            txtFinalResult.Text = "";
            // DoEvents lets the cleared result box and hidden links repaint before the blocking
            // remote call runs on the UI thread.
            Application.DoEvents();
            callService();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
            Dispose();
        }

        private void lnlblViewMaximised_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmMaximizeResult frmMC = new frmMaximizeResult();
            frmMC.txtFinalResult.Text = this.txtFinalResult.Text;
            frmMC.WindowState = FormWindowState.Maximized;
            frmMC.ShowDialog(this);
            frmMC.Dispose();
        }

        private void lnLblXML_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Boolean blnChange = false;
                if (MessageBox.Show(
                    "Would you like to change the data into xml or just want to view the xml conversion?\nClicking \"Yes\" will change the \"&gt;\" to \">\" and \"&lt;\" to \"<\" to represent the raw data into a xml format.\n\nNote: changing the data may cause error in xml file as data may contain illegal xml tags.", "Create XML",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2
                    ) == System.Windows.Forms.DialogResult.Yes)
                    blnChange = true;

                // Removing WebServiceCall.exe from the assembly location leaves its folder, so the
                // temporary file goes beside the executable.
                String strFileName = Assembly.GetAssembly(this.GetType()).Location.Replace("WebServiceCall.exe", "") + "temp_ws_xmldata.xml";

                //make sure the file does not exist
                strFileName = checkPath(strFileName);

                frmViewXML frmXML = new frmViewXML();
                // The serializer is built for the result's runtime type; a type XmlSerializer
                // cannot handle throws into the catch below.
                System.Xml.Serialization.XmlSerializer xmlSz = new System.Xml.Serialization.XmlSerializer(objResult.GetType());

                // The writer is closed even on an error, but the temp file is only deleted when no
                // exception occurs.
                using (StreamWriter sw = new StreamWriter(strFileName))
                {
                    if (blnChange)
                    {
                        MemoryStream ms = new MemoryStream();
                        xmlSz.Serialize(ms, objResult);
                        byte[] b = ms.ToArray();
                        String strTemp = new UTF8Encoding().GetString(b);
                        // Unescaping "&gt;" and "&lt;" turns embedded XML text back into markup, which
                        // can make the document malformed.
                        sw.Write(strTemp.Replace("&gt;", ">").Replace("&lt;", "<"));
                    }
                    else
                    {
                        xmlSz.Serialize(sw, objResult);
                    }
                    sw.Close();
                }
                // The viewer's wbMain browser is navigated to the file, which is deleted only
                // after that modal window closes.
                frmXML.wbMain.Navigate(strFileName);
                frmXML.WindowState = FormWindowState.Maximized;
                frmXML.ShowDialog(this);
                frmXML.Dispose();

                File.Delete(strFileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occurred while getting the xml format of the return data. Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Finds a free name by replacing the last four characters, taken to be .xml, with _1.xml:
        /// temp_ws_xmldata.xml becomes temp_ws_xmldata_1.xml, then temp_ws_xmldata_1_1.xml, until
        /// no file exists.
        /// </summary>
        private String checkPath(String strPath)
        {
            if (File.Exists(strPath))
            {
                strPath = strPath.Substring(0, strPath.Length - 4) + "_1.xml";
                return checkPath(strPath);
            }
            else
                return strPath;
        }
        #endregion
    }
}
