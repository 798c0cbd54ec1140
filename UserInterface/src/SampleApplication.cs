/*
 * Runs a Windows Forms window for a data-access sample, with one button per step. Each numbered
 * button starts a DataAccessTransaction from DataAccessController and uses it to create, read or
 * link Supplier, Product, Publisher and Order objects. It then commits, and most handlers roll
 * back and show the message in a box when an exception is thrown. The list box and the read-only
 * rich text box fill the same right-hand panel, and handlers swap between them by toggling
 * Visible. The write steps depend on each other: assigning products and creating orders look up
 * records by the names and codes the earlier add buttons save, so the buttons are meant to be run
 * in order. The constructor sets the working directory, which every relative file path used by the
 * links and the Load handler relies on.
 */
namespace UserInterface
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Windows.Forms;

    using Dalsato.Sample;
    
    /// <summary>
    /// Main form and program entry point. Controls sit in private fields and are reached through
    /// internal virtual properties, whose setters keep the event handlers attached to whichever
    /// control is current. The hard-coded arrays below hold the sample rows that the add buttons
    /// save.
    /// </summary>
    public class SampleApplication : System.Windows.Forms.Form
    {
        /// <summary>
        /// These are backing fields for the controls. InitializeComponent assigns through the
        /// properties rather than these fields, and that is what wires the Click and LinkClicked
        /// handlers; assigning a field directly would leave its control with no handler.
        /// </summary>
        private System.Windows.Forms.Panel _Panel3;
        private System.Windows.Forms.Button _b03_ReadSupplier;
        private System.Windows.Forms.Button _b08_ListSupplierProducts;
        private System.Windows.Forms.Button _b07_AssignProducts;
        private System.Windows.Forms.Button _b06_ListProducts;
        private System.Windows.Forms.Panel _Panel2;
        private System.Windows.Forms.Button _b12_ListOrders;
        private System.Windows.Forms.Button _b11_CreateOrders;
        private System.Windows.Forms.Panel _Panel1;
        private System.Windows.Forms.RichTextBox _RichTextBox1;
        private System.Windows.Forms.Button _b05_AddProducts;
        private System.Windows.Forms.ListBox _ListBox1;
        private System.Windows.Forms.LinkLabel _doViewParams;
        private System.Windows.Forms.LinkLabel _doViewDefinition;
        private System.Windows.Forms.LinkLabel _doViewReadMe;
        private System.Windows.Forms.LinkLabel _doViewHelp;
        private System.Windows.Forms.Button _b10_ListProducts;
        private System.Windows.Forms.Button _b02_ListSuppliers;
        private System.Windows.Forms.Button _b04_UpdateSupplier;
        private System.Windows.Forms.Button _b01_AddSuppliers;
        private System.Windows.Forms.Button _b09_AddProductSubtypes;
        private System.Windows.Forms.Button _bClose;
        /// <summary>
        /// This is the designer component container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Every button and link property follows this pattern: the setter unhooks the handler from
        /// the old control and hooks it onto the new one. Replacing a control therefore never
        /// leaves a handler on the old control or attaches it twice. Synchronized makes the setter
        /// lock on this form instance while it runs.
        /// </summary>
        internal virtual System.Windows.Forms.Button bClose
        {
            get { return _bClose; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // On the first assignment from InitializeComponent the field is still null, so
                // there is nothing to unhook.
                if (_bClose != null)
                {
                    _bClose.Click -= new System.EventHandler(bClose_Click);
                }

                _bClose = value;
                // Assigning null detaches the handler and leaves no control wired to bClose_Click.
                if (_bClose != null)
                {
                    _bClose.Click += new System.EventHandler(bClose_Click);
                }

            }
        }

        /// <summary>
        /// No event of the list box is handled, so this setter, like those of the rich text box and
        /// the three panels, only stores the control; its null-check blocks do nothing.
        /// </summary>
        internal virtual System.Windows.Forms.ListBox ListBox1
        {
            get { return _ListBox1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ListBox1 != null)
                {
                }

                _ListBox1 = value;
                if (_ListBox1 != null)
                {
                }
            }
        }

        internal virtual System.Windows.Forms.RichTextBox RichTextBox1
        {
            get { return _RichTextBox1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_RichTextBox1 != null)
                {
                }

                _RichTextBox1 = value;
                if (_RichTextBox1 != null)
                {
                }
            }
        }

        internal virtual System.Windows.Forms.Panel Panel1
        {
            get { return _Panel1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_Panel1 != null)
                {
                }

                _Panel1 = value;
                if (_Panel1 != null)
                {
                }
            }
        }

        internal virtual System.Windows.Forms.Panel Panel2
        {
            get { return _Panel2; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_Panel2 != null)
                {
                }

                _Panel2 = value;
                if (_Panel2 != null)
                {
                }
            }
        }

        internal virtual System.Windows.Forms.Panel Panel3
        {
            get { return _Panel3; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_Panel3 != null)
                {
                }

                _Panel3 = value;
                if (_Panel3 != null)
                {
                }
            }
        }

        /// <summary>
        /// Assigning a button here attaches b01_AddSuppliers_Click, and the other numbered buttons
        /// below are wired to their own handlers in the same way.
        /// </summary>
        internal virtual System.Windows.Forms.Button b01_AddSuppliers
        {
            get { return _b01_AddSuppliers; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b01_AddSuppliers != null)
                {
                    _b01_AddSuppliers.Click -= new System.EventHandler(b01_AddSuppliers_Click);
                }

                _b01_AddSuppliers = value;
                if (_b01_AddSuppliers != null)
                {
                    _b01_AddSuppliers.Click += new System.EventHandler(b01_AddSuppliers_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b02_ListSuppliers
        {
            get { return _b02_ListSuppliers; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b02_ListSuppliers != null)
                {
                    _b02_ListSuppliers.Click -= new System.EventHandler(b02_ListSuppliers_Click);
                }

                _b02_ListSuppliers = value;
                if (_b02_ListSuppliers != null)
                {
                    _b02_ListSuppliers.Click += new System.EventHandler(b02_ListSuppliers_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b03_ReadSupplier
        {
            get { return _b03_ReadSupplier; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b03_ReadSupplier != null)
                {
                    _b03_ReadSupplier.Click -= new System.EventHandler(b03_ReadSupplier_Click);
                }

                _b03_ReadSupplier = value;
                if (_b03_ReadSupplier != null)
                {
                    _b03_ReadSupplier.Click += new System.EventHandler(b03_ReadSupplier_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b04_UpdateSupplier
        {
            get { return _b04_UpdateSupplier; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b04_UpdateSupplier != null)
                {
                    _b04_UpdateSupplier.Click -= new System.EventHandler(b04_UpdateSupplier_Click);
                }

                _b04_UpdateSupplier = value;
                if (_b04_UpdateSupplier != null)
                {
                    _b04_UpdateSupplier.Click += new System.EventHandler(b04_UpdateSupplier_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b05_AddProducts
        {
            get { return _b05_AddProducts; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b05_AddProducts != null)
                {
                    _b05_AddProducts.Click -= new System.EventHandler(b05_AddProducts_Click);
                }

                _b05_AddProducts = value;
                if (_b05_AddProducts != null)
                {
                    _b05_AddProducts.Click += new System.EventHandler(b05_AddProducts_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b06_ListProducts
        {
            get { return _b06_ListProducts; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b06_ListProducts != null)
                {
                    _b06_ListProducts.Click -= new System.EventHandler(b06_ListProducts_Click);
                }

                _b06_ListProducts = value;
                if (_b06_ListProducts != null)
                {
                    _b06_ListProducts.Click += new System.EventHandler(b06_ListProducts_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b07_AssignProducts
        {
            get { return _b07_AssignProducts; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b07_AssignProducts != null)
                {
                    _b07_AssignProducts.Click -= new System.EventHandler(b07_AssignProducts_Click);
                }

                _b07_AssignProducts = value;
                if (_b07_AssignProducts != null)
                {
                    _b07_AssignProducts.Click += new System.EventHandler(b07_AssignProducts_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b08_ListSupplierProducts
        {
            get { return _b08_ListSupplierProducts; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b08_ListSupplierProducts != null)
                {
                    _b08_ListSupplierProducts.Click -= new System.EventHandler(b08_ListSupplierProducts_Click);
                }

                _b08_ListSupplierProducts = value;
                if (_b08_ListSupplierProducts != null)
                {
                    _b08_ListSupplierProducts.Click += new System.EventHandler(b08_ListSupplierProducts_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b09_AddProductSubtypes
        {
            get { return _b09_AddProductSubtypes; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b09_AddProductSubtypes != null)
                {
                    _b09_AddProductSubtypes.Click -= new System.EventHandler(b09_AddProductSubtypes_Click);
                }

                _b09_AddProductSubtypes = value;
                if (_b09_AddProductSubtypes != null)
                {
                    _b09_AddProductSubtypes.Click += new System.EventHandler(b09_AddProductSubtypes_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b11_CreateOrders
        {
            get { return _b11_CreateOrders; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b11_CreateOrders != null)
                {
                    _b11_CreateOrders.Click -= new System.EventHandler(b11_CreateOrders_Click);
                }

                _b11_CreateOrders = value;
                if (_b11_CreateOrders != null)
                {
                    _b11_CreateOrders.Click += new System.EventHandler(b11_CreateOrders_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b12_ListOrders
        {
            get { return _b12_ListOrders; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b12_ListOrders != null)
                {
                    _b12_ListOrders.Click -= new System.EventHandler(b12_ListOrders_Click);
                }

                _b12_ListOrders = value;
                if (_b12_ListOrders != null)
                {
                    _b12_ListOrders.Click += new System.EventHandler(b12_ListOrders_Click);
                }
            }
        }

        internal virtual System.Windows.Forms.Button b10_ListProducts
        {
            get { return _b10_ListProducts; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_b10_ListProducts != null)
                {
                    _b10_ListProducts.Click -= new System.EventHandler(b10_ListProducts_Click);
                }

                _b10_ListProducts = value;
                if (_b10_ListProducts != null)
                {
                    _b10_ListProducts.Click += new System.EventHandler(b10_ListProducts_Click);
                }
            }
        }

        /// <summary>
        /// The link labels raise LinkClicked with a LinkLabelLinkClickedEventHandler instead of
        /// Click, but they detach and reattach in the same way as the buttons.
        /// </summary>
        internal virtual System.Windows.Forms.LinkLabel doViewHelp
        {
            get { return _doViewHelp; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_doViewHelp != null)
                {
                    _doViewHelp.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(doViewHelp_LinkClicked);
                }

                _doViewHelp = value;
                if (_doViewHelp != null)
                {
                    _doViewHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(doViewHelp_LinkClicked);
                }
            }
        }

        internal virtual System.Windows.Forms.LinkLabel doViewReadMe
        {
            get { return _doViewReadMe; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_doViewReadMe != null)
                {
                    _doViewReadMe.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(doViewReadMe_LinkClicked);
                }

                _doViewReadMe = value;
                if (_doViewReadMe != null)
                {
                    _doViewReadMe.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(doViewReadMe_LinkClicked);
                }
            }
        }

        internal virtual System.Windows.Forms.LinkLabel doViewDefinition
        {
            get { return _doViewDefinition; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_doViewDefinition != null)
                {
                    _doViewDefinition.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(doViewDefinition_LinkClicked);
                }

                _doViewDefinition = value;
                if (_doViewDefinition != null)
                {
                    _doViewDefinition.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(doViewDefinition_LinkClicked);
                }
            }
        }

        internal virtual System.Windows.Forms.LinkLabel doViewParams
        {
            get { return _doViewParams; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_doViewParams != null)
                {
                    _doViewParams.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(doViewParams_LinkClicked);
                }

                _doViewParams = value;
                if (_doViewParams != null)
                {
                    _doViewParams.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(doViewParams_LinkClicked);
                }
            }
        }

        /// <summary>
        /// SupplierNames, SupplierAddress and SupplierPhone are parallel arrays: index i of each
        /// describes one supplier. The add loop runs over the length of SupplierNames, so the other
        /// two need at least as many entries (five each here). Otherwise indexing throws
        /// IndexOutOfRangeException and the whole batch is rolled back.
        /// </summary>
        private string[] SupplierNames = new string[] 
        { 
            "ABC Supply Company", 
            "DEF Supply Corporation", 
            "XYZ Inc", 
            "The Widget Company", 
            "Suppliers Incorporated" 
        };
        
        private string[] SupplierAddress = new string[] 
        { 
            "123 High Street", 
            "Unit 7, 25 Smith Street", 
            "1A Main Road", 
            "The Avenue, Suite 15", 
            "17 The Grove" 
        };
        
        private string[] SupplierPhone = new string[] 
        { 
            "02 5550 1234", 
            "417 223 7865", 
            "0620 2245 2276", 
            "6281 3764", 
            "+61 2 5550 1234" 
        };
        
        /// <summary>
        /// ProductNames and ProductPrice pair up by index, with seven entries each. A product's
        /// position also sets its code, 1234 plus the index, so index 1, the tablet PC, becomes
        /// "1235". Reordering these arrays changes which products the assign and order handlers
        /// find by code.
        /// </summary>
        private string[] ProductNames = new string[] 
        { 
            "Model 3500XP Notebook", 
            "Model 3600XL Tablet PC", 
            "Model 3450XP Notebook", 
            "CD/RW drive IDE", 
            "DVD-ROM drive IDE", 
            "Monitor 17inch CRT", 
            "Monitor 15inch TFT" 
        };
        
        private decimal[] ProductPrice = new decimal[] 
        { 
            2195m, 
            3750.5m, 
            1595.45m, 
            65m, 
            55m, 
            150m, 
            95m 
        };

        /// <summary>
        /// Software names and prices pair up by index, three each. Codes start at 2234, so the
        /// professional license at index 1 gets "2235", the code the order handler adds ten of.
        /// </summary>
        private string[] SoftwareProductName = new string[] 
        { 
            "Dalsato Standard", 
            "Professional License", 
            "Enterprise License"
        };
        
        private decimal[] SoftwareProductPrice = new decimal[] 
        { 
            0m, 
            99m, 
            1750m
        };

        /// <summary>
        /// Hardware names and prices pair up by index, two each, and are given codes 2334 and 2335.
        /// </summary>
        private string[] HardwareProductName = new string[] 
        { 
            "60GB HDD ATA", 
            "80GB HDD SCSI"
        };
        
        private decimal[] HardwareProductPrice = new decimal[] 
        { 
            129.95m, 
            149.95m
        };


        /// <summary>
        /// STAThread puts the UI thread in a single-threaded COM apartment, which Windows Forms
        /// needs for things such as the clipboard and common dialogs. Application.Run shows the
        /// form and pumps messages until the form closes.
        /// </summary>
        [STAThread()]
        public static void Main()
        {
            Application.Run(new SampleApplication());
        }

        /// <summary>
        /// The constructor hooks the Load handler, builds the controls and then changes the working
        /// directory. Load fires only when the form is first shown, after the constructor has
        /// returned, so the read-me it opens is resolved against the directory set here.
        /// </summary>
        public SampleApplication()
        {
            this.Load += new System.EventHandler(this.SampleApplication_Load);

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Start from the executable's directory and move up so that the ReadMe file,
            // help files and application definition (ADX) are all found
            Environment.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);

            // The executable sits in the shared bin folder, so the working directory is this
            // project's src folder, beside bin; the database is found there. The help, read-me and
            // definition files are then opened with a further "..\" prefix, so they are expected in
            // UserInterface. Any later change of working directory breaks those relative paths.
            Directory.SetCurrentDirectory(@"..\UserInterface\src");

            // Every button starts its transaction for the thread's principal.
            DataAccessController.UseThreadPrincipal = true;
        }

        /// <summary>
        /// Designer components are released only on the disposing path, not from a finalizer, where
        /// managed objects may already have been collected. The base call then disposes the form's
        /// child controls.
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.b01_AddSuppliers = new System.Windows.Forms.Button();
            this.b02_ListSuppliers = new System.Windows.Forms.Button();
            this.b03_ReadSupplier = new System.Windows.Forms.Button();
            this.b04_UpdateSupplier = new System.Windows.Forms.Button();
            this.b05_AddProducts = new System.Windows.Forms.Button();
            this.b06_ListProducts = new System.Windows.Forms.Button();
            this.b07_AssignProducts = new System.Windows.Forms.Button();
            this.b08_ListSupplierProducts = new System.Windows.Forms.Button();
            this.b09_AddProductSubtypes = new System.Windows.Forms.Button();
            this.b11_CreateOrders = new System.Windows.Forms.Button();
            this.b12_ListOrders = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.doViewHelp = new System.Windows.Forms.LinkLabel();
            this.doViewReadMe = new System.Windows.Forms.LinkLabel();
            this.ListBox1 = new System.Windows.Forms.ListBox();
            this.RichTextBox1 = new System.Windows.Forms.RichTextBox();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.b10_ListProducts = new System.Windows.Forms.Button();
            this.doViewDefinition = new System.Windows.Forms.LinkLabel();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.Panel3 = new System.Windows.Forms.Panel();
            this.doViewParams = new System.Windows.Forms.LinkLabel();
            this.Panel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            this.Panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // b01_AddSuppliers
            // 
            this.b01_AddSuppliers.Location = new System.Drawing.Point(16, 24);
            this.b01_AddSuppliers.Name = "b01_AddSuppliers";
            this.b01_AddSuppliers.Size = new System.Drawing.Size(160, 24);
            this.b01_AddSuppliers.TabIndex = 0;
            this.b01_AddSuppliers.Text = "Add Suppliers";
            // 
            // b02_ListSuppliers
            // 
            this.b02_ListSuppliers.Location = new System.Drawing.Point(16, 56);
            this.b02_ListSuppliers.Name = "b02_ListSuppliers";
            this.b02_ListSuppliers.Size = new System.Drawing.Size(160, 24);
            this.b02_ListSuppliers.TabIndex = 0;
            this.b02_ListSuppliers.Text = "List Suppliers";
            // 
            // b03_ReadSupplier
            // 
            this.b03_ReadSupplier.Location = new System.Drawing.Point(16, 88);
            this.b03_ReadSupplier.Name = "b03_ReadSupplier";
            this.b03_ReadSupplier.Size = new System.Drawing.Size(160, 24);
            this.b03_ReadSupplier.TabIndex = 0;
            this.b03_ReadSupplier.Text = "Get Supplier";
            // 
            // b04_UpdateSupplier
            // 
            this.b04_UpdateSupplier.Location = new System.Drawing.Point(16, 120);
            this.b04_UpdateSupplier.Name = "b04_UpdateSupplier";
            this.b04_UpdateSupplier.Size = new System.Drawing.Size(160, 24);
            this.b04_UpdateSupplier.TabIndex = 0;
            this.b04_UpdateSupplier.Text = "Update Supplier";
            // 
            // b05_AddProducts
            // 
            this.b05_AddProducts.Location = new System.Drawing.Point(16, 152);
            this.b05_AddProducts.Name = "b05_AddProducts";
            this.b05_AddProducts.Size = new System.Drawing.Size(160, 24);
            this.b05_AddProducts.TabIndex = 0;
            this.b05_AddProducts.Text = "Add Products";
            // 
            // b06_ListProducts
            // 
            this.b06_ListProducts.Location = new System.Drawing.Point(16, 184);
            this.b06_ListProducts.Name = "b06_ListProducts";
            this.b06_ListProducts.Size = new System.Drawing.Size(160, 24);
            this.b06_ListProducts.TabIndex = 0;
            this.b06_ListProducts.Text = "List Products";
            // 
            // b07_AssignProducts
            // 
            this.b07_AssignProducts.Location = new System.Drawing.Point(16, 216);
            this.b07_AssignProducts.Name = "b07_AssignProducts";
            this.b07_AssignProducts.Size = new System.Drawing.Size(160, 24);
            this.b07_AssignProducts.TabIndex = 0;
            this.b07_AssignProducts.Text = "Assign Products";
            // 
            // b08_ListSupplierProducts
            // 
            this.b08_ListSupplierProducts.Location = new System.Drawing.Point(16, 248);
            this.b08_ListSupplierProducts.Name = "b08_ListSupplierProducts";
            this.b08_ListSupplierProducts.Size = new System.Drawing.Size(160, 24);
            this.b08_ListSupplierProducts.TabIndex = 0;
            this.b08_ListSupplierProducts.Text = "List Supplier Products";
            // 
            // b09_AddProductSubtypes
            // 
            this.b09_AddProductSubtypes.Location = new System.Drawing.Point(16, 280);
            this.b09_AddProductSubtypes.Name = "b09_AddProductSubtypes";
            this.b09_AddProductSubtypes.Size = new System.Drawing.Size(160, 24);
            this.b09_AddProductSubtypes.TabIndex = 0;
            this.b09_AddProductSubtypes.Text = "Add Software Products";
            // 
            // b11_CreateOrders
            // 
            this.b11_CreateOrders.Location = new System.Drawing.Point(16, 344);
            this.b11_CreateOrders.Name = "b11_CreateOrders";
            this.b11_CreateOrders.Size = new System.Drawing.Size(160, 24);
            this.b11_CreateOrders.TabIndex = 0;
            this.b11_CreateOrders.Text = "Create Orders";
            // 
            // b12_ListOrders
            // 
            this.b12_ListOrders.Location = new System.Drawing.Point(16, 376);
            this.b12_ListOrders.Name = "b12_ListOrders";
            this.b12_ListOrders.Size = new System.Drawing.Size(160, 24);
            this.b12_ListOrders.TabIndex = 0;
            this.b12_ListOrders.Text = "List Orders";
            // 
            // bClose
            // 
            this.bClose.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.bClose.Location = new System.Drawing.Point(432, 16);
            this.bClose.Name = "bClose";
            this.bClose.TabIndex = 2;
            this.bClose.Text = "Close";
            // 
            // doViewHelp
            // 
            this.doViewHelp.Location = new System.Drawing.Point(16, 478);
            this.doViewHelp.Name = "doViewHelp";
            this.doViewHelp.Size = new System.Drawing.Size(144, 16);
            this.doViewHelp.TabIndex = 3;
            this.doViewHelp.TabStop = true;
            this.doViewHelp.Text = "View Help file";
            // 
            // doViewReadMe
            // 
            this.doViewReadMe.Location = new System.Drawing.Point(16, 455);
            this.doViewReadMe.Name = "doViewReadMe";
            this.doViewReadMe.Size = new System.Drawing.Size(144, 16);
            this.doViewReadMe.TabIndex = 4;
            this.doViewReadMe.TabStop = true;
            this.doViewReadMe.Text = "View Read Me file";
            // 
            // ListBox1
            // 
            this.ListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListBox1.Location = new System.Drawing.Point(20, 20);
            this.ListBox1.Name = "ListBox1";
            this.ListBox1.Size = new System.Drawing.Size(480, 433);
            this.ListBox1.TabIndex = 5;
            // 
            // RichTextBox1
            // 
            this.RichTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RichTextBox1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.RichTextBox1.Location = new System.Drawing.Point(20, 20);
            this.RichTextBox1.Name = "RichTextBox1";
            this.RichTextBox1.ReadOnly = true;
            this.RichTextBox1.Size = new System.Drawing.Size(480, 445);
            this.RichTextBox1.TabIndex = 6;
            this.RichTextBox1.Text = "";
            this.RichTextBox1.Visible = false;
            this.RichTextBox1.WordWrap = false;
            // 
            // Panel1
            // 
            this.Panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.doViewParams,
																				 this.b01_AddSuppliers,
																				 this.b02_ListSuppliers,
																				 this.b03_ReadSupplier,
																				 this.b04_UpdateSupplier,
																				 this.b05_AddProducts,
																				 this.b06_ListProducts,
																				 this.b07_AssignProducts,
																				 this.b08_ListSupplierProducts,
																				 this.b09_AddProductSubtypes,
																				 this.b11_CreateOrders,
																				 this.b12_ListOrders,
																				 this.b10_ListProducts,
																				 this.doViewReadMe,
																				 this.doViewHelp,
																				 this.doViewDefinition});
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.Panel1.Location = new System.Drawing.Point(0, 0);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(192, 533);
            this.Panel1.TabIndex = 7;
            // 
            // b10_ListProducts
            // 
            this.b10_ListProducts.Location = new System.Drawing.Point(16, 312);
            this.b10_ListProducts.Name = "b10_ListProducts";
            this.b10_ListProducts.Size = new System.Drawing.Size(160, 24);
            this.b10_ListProducts.TabIndex = 0;
            this.b10_ListProducts.Text = "List Products (SubType)";
            // 
            // doViewDefinition
            // 
            this.doViewDefinition.Location = new System.Drawing.Point(16, 501);
            this.doViewDefinition.Name = "doViewDefinition";
            this.doViewDefinition.Size = new System.Drawing.Size(144, 16);
            this.doViewDefinition.TabIndex = 3;
            this.doViewDefinition.TabStop = true;
            this.doViewDefinition.Text = "View Application Definition";
            // 
            // Panel2
            // 
            this.Panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.bClose});
            this.Panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel2.Location = new System.Drawing.Point(192, 485);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new System.Drawing.Size(520, 48);
            this.Panel2.TabIndex = 8;
            // 
            // Panel3
            // 
            this.Panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ListBox1,
																				 this.RichTextBox1});
            this.Panel3.DockPadding.All = 20;
            this.Panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel3.Location = new System.Drawing.Point(192, 0);
            this.Panel3.Name = "Panel3";
            this.Panel3.Size = new System.Drawing.Size(520, 485);
            this.Panel3.TabIndex = 9;
            // 
            // doViewParams
            // 
            this.doViewParams.Location = new System.Drawing.Point(16, 432);
            this.doViewParams.Name = "doViewParams";
            this.doViewParams.Size = new System.Drawing.Size(144, 16);
            this.doViewParams.TabIndex = 5;
            this.doViewParams.TabStop = true;
            this.doViewParams.Text = "View Runtime Parameters";
            // 
            // SampleApplication
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(712, 533);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.Panel3,
																		  this.Panel2,
																		  this.Panel1});
            this.MinimumSize = new System.Drawing.Size(720, 560);
            this.Name = "SampleApplication";
            this.Text = "Data Access Tutorial - Step 6";
            this.Panel1.ResumeLayout(false);
            this.Panel2.ResumeLayout(false);
            this.Panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Saves all five suppliers in a single transaction: if any Save or the commit throws, the
        /// rollback covers the whole batch rather than leaving part of it. Running this twice saves
        /// a second set with the same names, and later handlers look suppliers up by these names.
        /// </summary>
        private void b01_AddSuppliers_Click(System.Object sender, System.EventArgs e)
        {
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            int i;
            Supplier Supplier;

            try
            {
                // The loop is bounded by SupplierNames, so i runs from 0 to 4.
                for (i = 0; i <= (SupplierNames.Length - 1); i++)
                {
                    Supplier = new Supplier();
                    Supplier.CompanyName = SupplierNames[i];
                    Supplier.PhoneNumber = SupplierPhone[i];
                    Supplier.Address = SupplierAddress[i];
                    // Each save runs inside the shared transaction, so nothing is final until
                    // CommitTransaction.
                    Supplier.Save(Transaction);
                }

                Transaction.CommitTransaction();
                // The completion message appears only after the commit returns; a commit that
                // throws ends up in the catch instead.
                MessageBox.Show(this, "Add Suppliers - Complete");
            }
            catch (Exception ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Switches the panel to the list box and binds it to every supplier read in a new
        /// transaction.
        /// </summary>
        private void b02_ListSuppliers_Click(System.Object sender, System.EventArgs e)
        {
            // The list box and the rich text box fill the same panel, so hiding one reveals the
            // other.
            this.RichTextBox1.Visible = false;
            this.ListBox1.Visible = true;

            DataAccessTransaction Transaction = DataAccessController.StartTransaction();

            // Resetting DataSource to null drops the previous binding before the new array is
            // attached, so the list shows only this read.
            this.ListBox1.DataSource = null;
            this.ListBox1.DataSource = Supplier.ReadAll(Transaction);
            // Each bound Supplier is displayed by its CompanyName property instead of its ToString
            // text.
            this.ListBox1.DisplayMember = "CompanyName";

            // The transaction only read data, but it is still ended with a commit, as in every
            // handler here.
            Transaction.CommitTransaction();
        }

        /// <summary>
        /// Looks up one supplier by its exact name and shows its three fields. A null result is
        /// reported as not found instead of being treated as an error.
        /// </summary>
        private void b03_ReadSupplier_Click(System.Object sender, System.EventArgs e)
        {
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();

            try
            {
                Supplier Supplier;

                // The local variable has the same name as the Supplier type, yet C# still binds
                // Supplier.ReadName to the static method. It has to, because the local has not
                // been assigned at this point.
                Supplier = Supplier.ReadName(Transaction, "DEF Supply Corporation");
                if (Supplier == null)
                    MessageBox.Show(this, "Supplier DEF not found");
                else
                {
                    MessageBox.Show(this, "Supplier found: " +
                        string.Format("Name = {0}, Address = {1}, Phone = {2}",
                              Supplier.CompanyName, Supplier.Address, Supplier.PhoneNumber));
                }

                Transaction.CommitTransaction();
            }
            catch (Exception Ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + Ex.Message);
            }
            
        }

        /// <summary>
        /// Reads the same supplier as the Get Supplier button and sets a new CompanyName on the
        /// returned object. The message then shows the values that object now holds.
        /// </summary>
        private void b04_UpdateSupplier_Click(System.Object sender, System.EventArgs e)
        {
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();

            try
            {
                Supplier Supplier;

                Supplier = Supplier.ReadName(Transaction, "DEF Supply Corporation");
                if (Supplier == null)
                    MessageBox.Show(this, "Supplier DEF not found");
                else
                {
                    Supplier.CompanyName = "DEF Supply and Manufacturing";
                    MessageBox.Show(this, "Supplier found and name changed" + 
                        Environment.NewLine  +
                        string.Format("Name = {0}, Address = {1}, Phone = {2}",
                              Supplier.CompanyName, Supplier.Address, Supplier.PhoneNumber));
                }

                Transaction.CommitTransaction();
            }
            catch (Exception Ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + Ex.Message);
            }
        }

        /// <summary>
        /// Saves seven products in one transaction. Each gets its sell price from ProductPrice, a
        /// buy price of 80% of that, and a code counting up from 1234. For example, index 0 gets
        /// sell 2195, buy 1756.0 and code "1234"; index 6 gets 95, 76.0 and "1240".
        /// </summary>
        private void b05_AddProducts_Click(System.Object sender, System.EventArgs e)
        {
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            int i;
            Product Product;

            try
            {
                for (i = 0; i <= (ProductNames.Length - 1); i++)
                {
                    Product = new Product();
                    Product.Name = ProductNames[i];
                    Product.SellPrice = ProductPrice[i];
                    Product.BuyPrice = ProductPrice[i] * .8m;  //not a real market price 
                    // Codes are stored as strings; the assign and order handlers later find
                    // products by these exact strings.
                    Product.Code = System.Convert.ToString(1234 + i);
                    Product.Save(Transaction);
                }

                Transaction.CommitTransaction();
                MessageBox.Show(this, "Add Products - Complete");
            }
            catch (Exception ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Binds the list to every product read in a new transaction, rolling back and reporting
        /// the message if the read throws.
        /// </summary>
        private void b06_ListProducts_Click(System.Object sender, System.EventArgs e)
        {
            this.RichTextBox1.Visible = false;
            this.ListBox1.Visible = true;

            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            try
            {
                // As in the supplier list, clearing the binding first makes the list show only the
                // new array.
                this.ListBox1.DataSource = null;
                this.ListBox1.DataSource = Product.ReadAll(Transaction);

                Transaction.CommitTransaction();
            }
            catch (Exception Ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + Ex.Message);
            }
        }

        /// <summary>
        /// Links suppliers and products in both directions. ABC gets products 1235 and 1237 through
        /// its Products collection. Product 1236 gets ABC, XYZ and The Widget Company through its
        /// Suppliers collection, and 1235 also gets ABC through its own Suppliers. Every lookup is
        /// by a name or code saved by the Add Suppliers and Add Products buttons, so those must
        /// have run first.
        /// </summary>
        private void b07_AssignProducts_Click(System.Object sender, System.EventArgs e)
        {
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            Supplier Supplier;

            try
            {
                Product Product1235;
                Product Product1236;
                Product Product1237;
                Supplier Supplier1;
                Supplier Supplier2;
                Supplier Supplier3;

                // build collection of products (inverse direction)
                Supplier = Supplier.ReadName(Transaction, "ABC Supply Company");
                Product1235 = Product.ReadProductCode(Transaction, "1235");
                Product1237 = Product.ReadProductCode(Transaction, "1237");
                // The non-short-circuit | evaluates all three tests. Any null throws before a
                // collection is touched, and the throw sends control to the catch, which rolls
                // back.
                if ((Product1235 == null) | (Product1237 == null) | (Supplier == null))
                    throw (new ApplicationException("Failed to read product or supplier"));

                Supplier.Products.Add(Product1235);
                Supplier.Products.Add(Product1237);

                // build collection of suppliers
                Product1236 = Product.ReadProductCode(Transaction, "1236");
                Supplier1 = Supplier.ReadName(Transaction, "ABC Supply Company");
                Supplier2 = Supplier.ReadName(Transaction, "XYZ Inc");
                Supplier3 = Supplier.ReadName(Transaction, "The Widget Company");
                if ((Product1236 == null) | (Supplier1 == null) | 
                    (Supplier2 == null) | (Supplier3 == null))
                    throw (new ApplicationException("Failed to read product or supplier"));

                // This direction adds suppliers to the product's Suppliers collection, the reverse
                // of the Products.Add calls above.
                Product1236.Suppliers.Add(Supplier1);
                Product1236.Suppliers.Add(Supplier2);
                Product1236.Suppliers.Add(Supplier3);

                /* alternate method of building the collection */
                Product1235.Suppliers.Add( Supplier1 );

                Transaction.CommitTransaction();
                MessageBox.Show(this, "Assign Products - Complete");
            }
            catch (Exception Ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + Ex.Message);
            }
        }

        /// <summary>
        /// Writes a report to the rich text box: each supplier's CompanyName on its own line,
        /// followed by one line for each product in its Products collection. Product lines are
        /// indented four spaces and use ToString. A supplier with no products gives only its name
        /// line.
        /// </summary>
        private void b08_ListSupplierProducts_Click(System.Object sender, System.EventArgs e)
        {
            this.RichTextBox1.Visible = true;
            // Empties text left by an earlier report or file, because the loop below only appends.
            this.RichTextBox1.Text = "";
            this.ListBox1.Visible = false;
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            Supplier Supplier;

            try
            {
                Supplier[] Suppliers;

                Suppliers = Supplier.ReadAll(Transaction);
                for (int i = 0; i < Suppliers.Length; i++)
                {
                    Supplier = Suppliers[i];
                    this.RichTextBox1.AppendText(Supplier.CompanyName + Environment.NewLine);
                    // foreach needs only that Products be enumerable, and it casts each item to
                    // Product as it goes.
                    foreach( Product Product in Supplier.Products )
                        this.RichTextBox1.AppendText("    " + Product.ToString() + Environment.NewLine);
                }

                Transaction.CommitTransaction();
            }
            catch (Exception ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Saves one publisher, then three software products that all refer to it, then two
        /// hardware products, all in one transaction. The publisher is saved before any product
        /// that refers to it.
        /// </summary>
        private void b09_AddProductSubtypes_Click(System.Object sender, System.EventArgs e)
        {
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            int i;
            Publisher Publisher;
            SoftwareProduct SoftwareProduct;
            HardwareProduct HardwareProduct;

            try
            {
                Publisher = new Publisher();
                Publisher.Name = "Dalsato Pty Ltd";
                Publisher.Save(Transaction);

                for (i = 0; i <= (SoftwareProductName.Length - 1); i++)
                {
                    SoftwareProduct = new SoftwareProduct();
                    SoftwareProduct.Name = SoftwareProductName[i];
                    SoftwareProduct.SellPrice = SoftwareProductPrice[i];
                    SoftwareProduct.BuyPrice = SoftwareProductPrice[i] * .8m;  //not a real market price 
                    // Software codes are "2234" to "2236". "Dalsato Standard" has a price of 0, so
                    // its buy price is also 0.
                    SoftwareProduct.Code = System.Convert.ToString(2234 + i);
                    // Every software product refers to the same Publisher object saved above, and
                    // each is marked as Windows software.
                    SoftwareProduct.Publisher = Publisher;
                    SoftwareProduct.OperatingSystem = OperatingSystemType.Windows;
                    SoftwareProduct.Save(Transaction);
                }

                // Hardware codes are 2334 and 2335. The 80% rule gives buy prices of 103.960 and
                // 119.960, and both items get a fixed weight of 0.35.
                for (i = 0; i <= (HardwareProductName.Length - 1); i++)
                {
                    HardwareProduct = new HardwareProduct();
                    HardwareProduct.Name = HardwareProductName[i];
                    HardwareProduct.SellPrice = HardwareProductPrice[i];
                    HardwareProduct.BuyPrice = HardwareProductPrice[i] * .8m;  //not a real market price 
                    HardwareProduct.Code = System.Convert.ToString(2334 + i);
                    HardwareProduct.Weight = .35m;
                    HardwareProduct.Save(Transaction);
                }

                Transaction.CommitTransaction();
                MessageBox.Show(this, "Add Products (Subtypes) - Complete");
            }
            catch (Exception ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the list by hand instead of binding it, labelling each product by its runtime
        /// type.
        /// </summary>
        private void b10_ListProducts_Click(System.Object sender, System.EventArgs e)
        {
            this.RichTextBox1.Visible = false;
            this.ListBox1.Visible = true;
                        
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            Product[] Products;

            try
            {
                // DataSource must be null before Items is changed, because a ListBox with a bound
                // DataSource throws when its Items collection is modified.
                this.ListBox1.DataSource = null;

                // Removes entries added by an earlier click on this button.
                this.ListBox1.Items.Clear();
                Products = Product.ReadAll(Transaction);
                foreach( Product Product in Products )
                {
                    // SoftwareProduct is tested first, so a software product always gets the
                    // Software label. Products created as plain Product by the Add Products button
                    // match neither subtype and fall through to Other.
                    if ( Product is SoftwareProduct )
                    {
                        this.ListBox1.Items.Add( "Software: " + Product.ToString() );
                        SoftwareProduct SoftwareProduct = (SoftwareProduct)Product;
                        // Software entries take two lines: the product, then an indented line with
                        // its publisher and operating system. For the products saved by Add
                        // Software Products this line ends in "(Windows)".
                        this.ListBox1.Items.Add( "    Publisher: " + SoftwareProduct.Publisher.ToString() +
                            " (" + SoftwareProduct.OperatingSystem.ToString() + ")"
                            );
                    }
                    else if ( Product is HardwareProduct )
                        this.ListBox1.Items.Add( "Hardware: " + Product.ToString() );
                    else
                    {
                        this.ListBox1.Items.Add( "Other: " + Product.ToString() );
                    }
                }

                Transaction.CommitTransaction();
            }
            catch (Exception Ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + Ex.Message);
            }
        }

        /// <summary>
        /// Creates order 12345 with shipping of 12.25 and two lines: ten of product "2235" and one
        /// of "1235". The order is saved first, and each line is built with that order passed to
        /// its constructor.
        /// </summary>
        private void b11_CreateOrders_Click(System.Object sender, System.EventArgs e)
        {
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            Order Order;

            try
            {
                OrderLine NewOrderLine;
                OrderLine NewOrderLine1;

                Order = new Order();
                Order.Code = 12345;
                Order.Shipping = 12.25m;
                Order.Save(Transaction);

                NewOrderLine = new OrderLine(Order);
                // The product is looked up in the same transaction by the code that Add Software
                // Products gives the professional license; the next line uses the code Add
                // Products gives the tablet PC.
                NewOrderLine.Product = Product.ReadProductCode(Transaction, "2235");
                NewOrderLine.Quantity = 10;
                NewOrderLine.Save(Transaction);

                NewOrderLine1 = new OrderLine(Order);
                NewOrderLine1.Product = Product.ReadProductCode(Transaction, "1235");
                NewOrderLine1.Quantity = 1;
                NewOrderLine1.Save(Transaction);

                Transaction.CommitTransaction();
                MessageBox.Show(this, "Create Order - Complete");
            }
            catch (Exception ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the same kind of report as the supplier-products list, but for orders: each
        /// order's ToString line followed by its OrderLines, indented four spaces.
        /// </summary>
        private void b12_ListOrders_Click(System.Object sender, System.EventArgs e)
        {
            this.RichTextBox1.Visible = true;
            // Empties earlier text, because the report is built only with AppendText.
            this.RichTextBox1.Text = "";
            this.ListBox1.Visible = false;
            DataAccessTransaction Transaction = DataAccessController.StartTransaction();
            Order Order;

            try
            {
                Order[] Orders;

                Orders = Order.ReadAll(Transaction);
                for (int i = 0; i < Orders.Length; i++)
                {
                    Order = Orders[i];
                    this.RichTextBox1.AppendText(Order.ToString() + Environment.NewLine);
                    foreach( OrderLine OrderLine in Order.OrderLines )
                        this.RichTextBox1.AppendText("    " + OrderLine.ToString() + Environment.NewLine);
                }

                Transaction.CommitTransaction();
            }
            catch (Exception ex)
            {
                Transaction.RollbackTransaction();
                MessageBox.Show(this, "Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Closing the main form ends Application.Run, and with it the program.
        /// </summary>
        private void bClose_Click(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The help path is relative, so it resolves against the working directory set in the
        /// constructor, one folder above it.
        /// </summary>
        private void doViewHelp_LinkClicked(System.Object sender, 
            System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Help.ShowHelp( this, @"..\SampleApplication.chm");
        }

        /// <summary>
        /// Turns word wrap on for the prose read-me, which the reports and the definition view turn
        /// off. LoadFile with no stream type reads the file as rich text and replaces the box's
        /// contents.
        /// </summary>
        private void doViewReadMe_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.RichTextBox1.Visible = true;
            this.ListBox1.Visible = false;
            this.RichTextBox1.WordWrap = true;
            this.RichTextBox1.LoadFile(@"..\ReadMe.rtf");
        }

        /// <summary>
        /// Loads the definition file as plain text with wrapping off, so its lines stay as they are
        /// written.
        /// </summary>
        private void doViewDefinition_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.RichTextBox1.Visible = true;
            this.ListBox1.Visible = false;
            this.RichTextBox1.WordWrap = false;
            this.RichTextBox1.Clear();
            this.RichTextBox1.LoadFile(@"..\SampleApplication.adx", RichTextBoxStreamType.PlainText);
        }

        /// <summary>
        /// Runs once when the form is first shown and opens it on the read-me, using the same steps
        /// as the read-me link.
        /// </summary>
        private void SampleApplication_Load(object sender, System.EventArgs e)
        {
            this.RichTextBox1.Visible = true;
            this.ListBox1.Visible = false;
            this.RichTextBox1.WordWrap = true;
            this.RichTextBox1.LoadFile(@"..\ReadMe.rtf");
        }

        /// <summary>
        /// Lists the data-access settings in effect. The labels are padded to one width so the
        /// colons line up in the Courier New box. The thread principal line reads True because the
        /// constructor sets it.
        /// </summary>
        private void doViewParams_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.RichTextBox1.Visible = true;
            this.ListBox1.Visible = false;
            this.RichTextBox1.WordWrap = false;
            this.RichTextBox1.Clear();
            this.RichTextBox1.AppendText( string.Format("Database driver   : {0}", 
                DataAccessController.DriverType) + Environment.NewLine );
            this.RichTextBox1.AppendText( string.Format("Connection String : {0}", 
                DataAccessController.ConnectionString) + Environment.NewLine );
            this.RichTextBox1.AppendText( string.Format("Thread principal  : {0}", 
                DataAccessController.UseThreadPrincipal) + Environment.NewLine );
            this.RichTextBox1.AppendText( string.Format("Trace DataAccess  : {0}", 
                DalsatoTrace.DataAccess) + Environment.NewLine );
            this.RichTextBox1.AppendText( string.Format("Trace SQL         : {0}", 
                DalsatoTrace.SQL) + Environment.NewLine );
        }
    }
}
