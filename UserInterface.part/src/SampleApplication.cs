/*
 * Runs a Windows Forms window whose left-hand buttons each start a data-access transaction,
 * create, read or link supplier, product and order records through the Supplier, Product, Order
 * and related classes, and then either commit or, on any exception, roll back and show the error
 * message. The buttons depend on one another's data. The supplier lookups by name expect the
 * records the add-suppliers button saves, and the assign and order buttons look up products by the
 * codes the two add-products buttons derive from array indexes. Output goes to a list box or a
 * read-only rich text box that share one docked area, and each handler shows one and hides the
 * other. The constructor moves the working directory so that the relative file paths used by the
 * load handler and the link labels resolve.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Dalsato.Sample;

/// <summary>
/// Summary description for SampleApplication.
/// </summary>
public class SampleApplication : Form
{
    /// <summary>
    /// Each control field is set only through its matching internal property below, whose setter
    /// moves the event handler from the old control to the new one; InitializeComponent assigns
    /// through those properties, which is how the buttons and links get their handlers.
    /// </summary>
    private System.Windows.Forms.LinkLabel _doViewReadMe;
    private System.Windows.Forms.LinkLabel _doViewHelp;
    private System.Windows.Forms.Button _b10_ListProducts;
    private System.Windows.Forms.Button _b12_ListOrders;
    private System.Windows.Forms.LinkLabel _doViewParams;
    private System.Windows.Forms.Button _b11_CreateOrders;
    private System.Windows.Forms.Button _bClose;
    private System.Windows.Forms.Button _b09_AddProductSubtypes;
    private System.Windows.Forms.ListBox _ListBox1;
    private System.Windows.Forms.Button _b08_ListSupplierProducts;
    private System.Windows.Forms.RichTextBox _RichTextBox1;
    private System.Windows.Forms.Button _b07_AssignProducts;
    private System.Windows.Forms.Button _b06_ListProducts;
    private System.Windows.Forms.LinkLabel _doViewDefinition;
    private System.Windows.Forms.Panel _Panel1;
    private System.Windows.Forms.Button _b05_AddProducts;
    private System.Windows.Forms.Button _b04_UpdateSupplier;
    private System.Windows.Forms.Panel _Panel2;
    private System.Windows.Forms.Button _b03_ReadSupplier;
    private System.Windows.Forms.Button _b02_ListSuppliers;
    private System.Windows.Forms.Panel _Panel3;
    private System.Windows.Forms.Button _b01_AddSuppliers;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Parallel arrays: entry i of SupplierNames, SupplierAddress and SupplierPhone together make
    /// one supplier, so all three must keep the same length (five each now). b01 loops over
    /// SupplierNames.Length and indexes the other two, so a shorter array would throw inside the
    /// try and send the handler to its rollback path.
    /// </summary>
    string[] SupplierNames = {"ABC Supply Company", "DEF Supply Corporation", "XYZ Inc", "The Widget Company", "Suppliers Incorporated"};
    string[] SupplierAddress = {"123 High Street", "Unit 7, 25 Smith Street", "1A Main Road", "The Avenue, Suite 15", "17 The Grove"};
    string[] SupplierPhone = {"02 5550 0100", "417 223 7865", "0620 2245 2276", "6281 3764", "+61 2 5550 0100"};
    /// <summary>
    /// ProductNames and ProductPrice pair by index (seven each). b05 also derives each product's
    /// code from the index, so reordering or inserting names changes which product the fixed codes
    /// 1235, 1236 and 1237 used by b07 and b11 refer to.
    /// </summary>
    string[] ProductNames = {"Model 3500XP Notebook", "Model 3600XL Tablet PC", "Model 3450XP Notebook", "CD/RW drive IDE", "DVD-ROM drive IDE", "Monitor 17inch CRT", "Monitor 15inch TFT"};
    decimal[] ProductPrice = {2195, 3750.5M, 1595.45M, 65, 55, 150.00M, 95};
    /// <summary>
    /// The software and hardware name and price arrays pair by index in the same way. b09 numbers
    /// their codes from 2234 and 2334, so the second software product gets 2235, the code that b11
    /// orders.
    /// </summary>
    string[] SoftwareProductName = {"Dalsato Standard", "Professional License", "Enterprise License"};
    decimal[] SoftwareProductPrice = {(decimal)0, (decimal)99, (decimal)1750};
    string[] HardwareProductName = {"60GB HDD ATA", "80GB HDD SCSI"};
    decimal[] HardwareProductPrice = {129.95M, 149.95M};

	#region " Component Designer generated code "
	/// <summary>
	/// Main entry point of application
	/// </summary>
	[STAThread]
	static public void Main()
	{
		// Application.Run shows the form and pumps messages until it closes; STAThread gives the
		// UI thread the single-threaded apartment that Windows Forms requires.
		Application.Run(new SampleApplication());
	}

	/// <summary>
	/// Subscribes the Load handler, builds the controls, then changes the working directory. Load
	/// fires only when the form is first shown, which is after the constructor returns, so the
	/// directory has already moved when the read-me file is loaded.
	/// </summary>
	public SampleApplication()
	{
		//This call is required by the Component Designer.
		this.Load += new EventHandler(SampleApplication_Load);
		InitializeComponent();

		// Starts from the executable's directory and then climbs two levels. The file paths used
		// later begin with ..\ so they resolve three levels above the executable; for an
		// executable in X\bin\Debug the working directory becomes X, and ..\ReadMe.rtf names the
		// ReadMe.rtf beside X.
		Environment.CurrentDirectory = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
		Directory.SetCurrentDirectory(@"..\..");

	}

		//Form overrides dispose to clean up the component list.
	protected override void Dispose(bool disposing)
	{
		// Child components are released only on an explicit Dispose call, not on the finalizer
		// path where disposing is false.
		if (disposing)
		{
			// components is null unless a designer container was created, so it is checked before
			// use.
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// The setter detaches bClose_Click from the old button before storing the new one and then
	/// attaches it to the new one, so replacing the button never leaves a handler on a discarded
	/// control or two on the same one; a null value leaves no button wired. The other button and
	/// link properties below repeat this pattern with their own handlers.
	/// </summary>
	internal virtual System.Windows.Forms.Button bClose
	{
		get
		{
			return _bClose;
		}
		// Synchronized locks the instance for the duration of the set, so two threads swapping the
		// control cannot interleave the unsubscribe and subscribe steps.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_bClose != null)
			{
				_bClose.Click -= new System.EventHandler(this.bClose_Click);
			}
			_bClose = value;
			if (_bClose != null)
			{
				_bClose.Click += new System.EventHandler(this.bClose_Click);
			}
		}
	}
	/// <summary>
	/// ListBox1, RichTextBox1 and the three panels have no handled events, so their setters only
	/// store the control.
	/// </summary>
	internal virtual System.Windows.Forms.ListBox ListBox1
	{
		get
		{
			return _ListBox1;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_ListBox1 = value;
		}
	}
	internal virtual System.Windows.Forms.RichTextBox RichTextBox1
	{
		get
		{
			return _RichTextBox1;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_RichTextBox1 = value;
		}
	}
	internal virtual System.Windows.Forms.Panel Panel1
	{
		get
		{
			return _Panel1;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_Panel1 = value;
		}
	}
	internal virtual System.Windows.Forms.Panel Panel2
	{
		get
		{
			return _Panel2;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_Panel2 = value;
		}
	}
	internal virtual System.Windows.Forms.Panel Panel3
	{
		get
		{
			return _Panel3;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_Panel3 = value;
		}
	}
	internal virtual System.Windows.Forms.Button b01_AddSuppliers
	{
		get
		{
			return _b01_AddSuppliers;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b01_AddSuppliers != null)
			{
				_b01_AddSuppliers.Click -= new System.EventHandler(this.b01_AddSuppliers_Click);
			}
			_b01_AddSuppliers = value;
			if (_b01_AddSuppliers != null)
			{
				_b01_AddSuppliers.Click += new System.EventHandler(this.b01_AddSuppliers_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b02_ListSuppliers
	{
		get
		{
			return _b02_ListSuppliers;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b02_ListSuppliers != null)
			{
				_b02_ListSuppliers.Click -= new System.EventHandler(this.b02_ListSuppliers_Click);
			}
			_b02_ListSuppliers = value;
			if (_b02_ListSuppliers != null)
			{
				_b02_ListSuppliers.Click += new System.EventHandler(this.b02_ListSuppliers_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b03_ReadSupplier
	{
		get
		{
			return _b03_ReadSupplier;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b03_ReadSupplier != null)
			{
				_b03_ReadSupplier.Click -= new System.EventHandler(this.b03_ReadSupplier_Click);
			}
			_b03_ReadSupplier = value;
			if (_b03_ReadSupplier != null)
			{
				_b03_ReadSupplier.Click += new System.EventHandler(this.b03_ReadSupplier_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b04_UpdateSupplier
	{
		get
		{
			return _b04_UpdateSupplier;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b04_UpdateSupplier != null)
			{
				_b04_UpdateSupplier.Click -= new System.EventHandler(this.b04_UpdateSupplier_Click);
			}
			_b04_UpdateSupplier = value;
			if (_b04_UpdateSupplier != null)
			{
				_b04_UpdateSupplier.Click += new System.EventHandler(this.b04_UpdateSupplier_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b05_AddProducts
	{
		get
		{
			return _b05_AddProducts;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b05_AddProducts != null)
			{
				_b05_AddProducts.Click -= new System.EventHandler(this.b05_AddProducts_Click);
			}
			_b05_AddProducts = value;
			if (_b05_AddProducts != null)
			{
				_b05_AddProducts.Click += new System.EventHandler(this.b05_AddProducts_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b06_ListProducts
	{
		get
		{
			return _b06_ListProducts;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b06_ListProducts != null)
			{
				_b06_ListProducts.Click -= new System.EventHandler(this.b06_ListProducts_Click);
			}
			_b06_ListProducts = value;
			if (_b06_ListProducts != null)
			{
				_b06_ListProducts.Click += new System.EventHandler(this.b06_ListProducts_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b07_AssignProducts
	{
		get
		{
			return _b07_AssignProducts;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b07_AssignProducts != null)
			{
				_b07_AssignProducts.Click -= new System.EventHandler(this.b07_AssignProducts_Click);
			}
			_b07_AssignProducts = value;
			if (_b07_AssignProducts != null)
			{
				_b07_AssignProducts.Click += new System.EventHandler(this.b07_AssignProducts_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b08_ListSupplierProducts
	{
		get
		{
			return _b08_ListSupplierProducts;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b08_ListSupplierProducts != null)
			{
				_b08_ListSupplierProducts.Click -= new System.EventHandler(this.b08_ListSupplierProducts_Click);
			}
			_b08_ListSupplierProducts = value;
			if (_b08_ListSupplierProducts != null)
			{
				_b08_ListSupplierProducts.Click += new System.EventHandler(this.b08_ListSupplierProducts_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b09_AddProductSubtypes
	{
		get
		{
			return _b09_AddProductSubtypes;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b09_AddProductSubtypes != null)
			{
				_b09_AddProductSubtypes.Click -= new System.EventHandler(this.b09_AddProductSubtypes_Click);
			}
			_b09_AddProductSubtypes = value;
			if (_b09_AddProductSubtypes != null)
			{
				_b09_AddProductSubtypes.Click += new System.EventHandler(this.b09_AddProductSubtypes_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b11_CreateOrders
	{
		get
		{
			return _b11_CreateOrders;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b11_CreateOrders != null)
			{
				_b11_CreateOrders.Click -= new System.EventHandler(this.b11_CreateOrders_Click);
			}
			_b11_CreateOrders = value;
			if (_b11_CreateOrders != null)
			{
				_b11_CreateOrders.Click += new System.EventHandler(this.b11_CreateOrders_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b12_ListOrders
	{
		get
		{
			return _b12_ListOrders;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b12_ListOrders != null)
			{
				_b12_ListOrders.Click -= new System.EventHandler(this.b12_ListOrders_Click);
			}
			_b12_ListOrders = value;
			if (_b12_ListOrders != null)
			{
				_b12_ListOrders.Click += new System.EventHandler(this.b12_ListOrders_Click);
			}
		}
	}
	internal virtual System.Windows.Forms.Button b10_ListProducts
	{
		get
		{
			return _b10_ListProducts;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_b10_ListProducts != null)
			{
				_b10_ListProducts.Click -= new System.EventHandler(this.b10_ListProducts_Click);
			}
			_b10_ListProducts = value;
			if (_b10_ListProducts != null)
			{
				_b10_ListProducts.Click += new System.EventHandler(this.b10_ListProducts_Click);
			}
		}
	}
	/// <summary>
	/// The link label properties wire LinkClicked rather than Click, using the link-specific
	/// handler delegate type.
	/// </summary>
	internal virtual System.Windows.Forms.LinkLabel doViewHelp
	{
		get
		{
			return _doViewHelp;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_doViewHelp != null)
			{
				_doViewHelp.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.doViewHelp_LinkClicked);
			}
			_doViewHelp = value;
			if (_doViewHelp != null)
			{
				_doViewHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.doViewHelp_LinkClicked);
			}
		}
	}
	internal virtual System.Windows.Forms.LinkLabel doViewReadMe
	{
		get
		{
			return _doViewReadMe;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_doViewReadMe != null)
			{
				_doViewReadMe.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.doViewReadMe_LinkClicked);
			}
			_doViewReadMe = value;
			if (_doViewReadMe != null)
			{
				_doViewReadMe.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.doViewReadMe_LinkClicked);
			}
		}
	}
	internal virtual System.Windows.Forms.LinkLabel doViewDefinition
	{
		get
		{
			return _doViewDefinition;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_doViewDefinition != null)
			{
				_doViewDefinition.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.doViewDefinition_LinkClicked);
			}
			_doViewDefinition = value;
			if (_doViewDefinition != null)
			{
				_doViewDefinition.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.doViewDefinition_LinkClicked);
			}
		}
	}
	internal virtual System.Windows.Forms.LinkLabel doViewParams
	{
		get
		{
			return _doViewParams;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			if (_doViewParams != null)
			{
				_doViewParams.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.doViewParams_LinkClicked);
			}
			_doViewParams = value;
			if (_doViewParams != null)
			{
				_doViewParams.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.doViewParams_LinkClicked);
			}
		}
	}
	/// <summary>
	/// Creates every control through its property so that the handlers attach, then lays the
	/// controls out with layout suspended so docking is calculated once at the end. The order of
	/// the form's Controls.Add calls matters for docking: Panel1, added last, docks first to the
	/// left edge at full height, Panel2 then takes the bottom of the remaining width, and Panel3
	/// fills the rest. With a 712 by 533 client area, Panel3 gets 520 by 485, and its 20-pixel
	/// padding leaves 480 by 445 for the overlapping list box and text box.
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
		//b01_AddSuppliers
		//
		this.b01_AddSuppliers.Location = new System.Drawing.Point(16, 24);
		this.b01_AddSuppliers.Name = "b01_AddSuppliers";
		this.b01_AddSuppliers.Size = new System.Drawing.Size(160, 24);
		this.b01_AddSuppliers.TabIndex = 0;
		this.b01_AddSuppliers.Text = "Add Suppliers";
		//
		//b02_ListSuppliers
		//
		this.b02_ListSuppliers.Location = new System.Drawing.Point(16, 56);
		this.b02_ListSuppliers.Name = "b02_ListSuppliers";
		this.b02_ListSuppliers.Size = new System.Drawing.Size(160, 24);
		this.b02_ListSuppliers.TabIndex = 0;
		this.b02_ListSuppliers.Text = "List Suppliers";
		//
		//b03_ReadSupplier
		//
		this.b03_ReadSupplier.Location = new System.Drawing.Point(16, 88);
		this.b03_ReadSupplier.Name = "b03_ReadSupplier";
		this.b03_ReadSupplier.Size = new System.Drawing.Size(160, 24);
		this.b03_ReadSupplier.TabIndex = 0;
		this.b03_ReadSupplier.Text = "Get Supplier";
		//
		//b04_UpdateSupplier
		//
		this.b04_UpdateSupplier.Location = new System.Drawing.Point(16, 120);
		this.b04_UpdateSupplier.Name = "b04_UpdateSupplier";
		this.b04_UpdateSupplier.Size = new System.Drawing.Size(160, 24);
		this.b04_UpdateSupplier.TabIndex = 0;
		this.b04_UpdateSupplier.Text = "Update Supplier";
		//
		//b05_AddProducts
		//
		this.b05_AddProducts.Location = new System.Drawing.Point(16, 152);
		this.b05_AddProducts.Name = "b05_AddProducts";
		this.b05_AddProducts.Size = new System.Drawing.Size(160, 24);
		this.b05_AddProducts.TabIndex = 0;
		this.b05_AddProducts.Text = "Add Products";
		//
		//b06_ListProducts
		//
		this.b06_ListProducts.Location = new System.Drawing.Point(16, 184);
		this.b06_ListProducts.Name = "b06_ListProducts";
		this.b06_ListProducts.Size = new System.Drawing.Size(160, 24);
		this.b06_ListProducts.TabIndex = 0;
		this.b06_ListProducts.Text = "List Products";
		//
		//b07_AssignProducts
		//
		this.b07_AssignProducts.Location = new System.Drawing.Point(16, 216);
		this.b07_AssignProducts.Name = "b07_AssignProducts";
		this.b07_AssignProducts.Size = new System.Drawing.Size(160, 24);
		this.b07_AssignProducts.TabIndex = 0;
		this.b07_AssignProducts.Text = "Assign Products";
		//
		//b08_ListSupplierProducts
		//
		this.b08_ListSupplierProducts.Location = new System.Drawing.Point(16, 248);
		this.b08_ListSupplierProducts.Name = "b08_ListSupplierProducts";
		this.b08_ListSupplierProducts.Size = new System.Drawing.Size(160, 24);
		this.b08_ListSupplierProducts.TabIndex = 0;
		this.b08_ListSupplierProducts.Text = "List Supplier Products";
		//
		//b09_AddProductSubtypes
		//
		this.b09_AddProductSubtypes.Location = new System.Drawing.Point(16, 280);
		this.b09_AddProductSubtypes.Name = "b09_AddProductSubtypes";
		this.b09_AddProductSubtypes.Size = new System.Drawing.Size(160, 24);
		this.b09_AddProductSubtypes.TabIndex = 0;
		this.b09_AddProductSubtypes.Text = "Add Software Products";
		//
		//b11_CreateOrders
		//
		this.b11_CreateOrders.Location = new System.Drawing.Point(16, 344);
		this.b11_CreateOrders.Name = "b11_CreateOrders";
		this.b11_CreateOrders.Size = new System.Drawing.Size(160, 24);
		this.b11_CreateOrders.TabIndex = 0;
		this.b11_CreateOrders.Text = "Create Orders";
		//
		//b12_ListOrders
		//
		this.b12_ListOrders.Location = new System.Drawing.Point(16, 376);
		this.b12_ListOrders.Name = "b12_ListOrders";
		this.b12_ListOrders.Size = new System.Drawing.Size(160, 24);
		this.b12_ListOrders.TabIndex = 0;
		this.b12_ListOrders.Text = "List Orders";
		//
		//bClose
		//
		this.bClose.Anchor = System.Windows.Forms.AnchorStyles.Right;
		this.bClose.Location = new System.Drawing.Point(432, 16);
		this.bClose.Name = "bClose";
		this.bClose.TabIndex = 2;
		this.bClose.Text = "Close";
		//
		//doViewHelp
		//
		this.doViewHelp.Location = new System.Drawing.Point(16, 478);
		this.doViewHelp.Name = "doViewHelp";
		this.doViewHelp.Size = new System.Drawing.Size(144, 16);
		this.doViewHelp.TabIndex = 3;
		this.doViewHelp.TabStop = true;
		this.doViewHelp.Text = "View Help file";
		//
		//doViewReadMe
		//
		this.doViewReadMe.Location = new System.Drawing.Point(16, 455);
		this.doViewReadMe.Name = "doViewReadMe";
		this.doViewReadMe.Size = new System.Drawing.Size(144, 16);
		this.doViewReadMe.TabIndex = 4;
		this.doViewReadMe.TabStop = true;
		this.doViewReadMe.Text = "View Read Me file";
		//
		//ListBox1
		//
		this.ListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ListBox1.Location = new System.Drawing.Point(20, 20);
		this.ListBox1.Name = "ListBox1";
		this.ListBox1.Size = new System.Drawing.Size(480, 433);
		this.ListBox1.TabIndex = 5;
		//
		//RichTextBox1
		//
		this.RichTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.RichTextBox1.Font = new System.Drawing.Font("Courier New", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.RichTextBox1.Location = new System.Drawing.Point(20, 20);
		this.RichTextBox1.Name = "RichTextBox1";
		this.RichTextBox1.ReadOnly = true;
		this.RichTextBox1.Size = new System.Drawing.Size(480, 445);
		this.RichTextBox1.TabIndex = 6;
		this.RichTextBox1.Text = "";
		this.RichTextBox1.Visible = false;
		this.RichTextBox1.WordWrap = false;
		//
		//Panel1
		//
		this.Panel1.Controls.Add(this.doViewParams);
		this.Panel1.Controls.Add(this.b01_AddSuppliers);
		this.Panel1.Controls.Add(this.b02_ListSuppliers);
		this.Panel1.Controls.Add(this.b03_ReadSupplier);
		this.Panel1.Controls.Add(this.b04_UpdateSupplier);
		this.Panel1.Controls.Add(this.b05_AddProducts);
		this.Panel1.Controls.Add(this.b06_ListProducts);
		this.Panel1.Controls.Add(this.b07_AssignProducts);
		this.Panel1.Controls.Add(this.b08_ListSupplierProducts);
		this.Panel1.Controls.Add(this.b09_AddProductSubtypes);
		this.Panel1.Controls.Add(this.b11_CreateOrders);
		this.Panel1.Controls.Add(this.b12_ListOrders);
		this.Panel1.Controls.Add(this.b10_ListProducts);
		this.Panel1.Controls.Add(this.doViewReadMe);
		this.Panel1.Controls.Add(this.doViewHelp);
		this.Panel1.Controls.Add(this.doViewDefinition);
		this.Panel1.Dock = System.Windows.Forms.DockStyle.Left;
		this.Panel1.Location = new System.Drawing.Point(0, 0);
		this.Panel1.Name = "Panel1";
		this.Panel1.Size = new System.Drawing.Size(192, 533);
		this.Panel1.TabIndex = 7;
		//
		//b10_ListProducts
		//
		this.b10_ListProducts.Location = new System.Drawing.Point(16, 312);
		this.b10_ListProducts.Name = "b10_ListProducts";
		this.b10_ListProducts.Size = new System.Drawing.Size(160, 24);
		this.b10_ListProducts.TabIndex = 0;
		this.b10_ListProducts.Text = "List Products (SubType)";
		//
		//doViewDefinition
		//
		this.doViewDefinition.Location = new System.Drawing.Point(16, 501);
		this.doViewDefinition.Name = "doViewDefinition";
		this.doViewDefinition.Size = new System.Drawing.Size(144, 16);
		this.doViewDefinition.TabIndex = 3;
		this.doViewDefinition.TabStop = true;
		this.doViewDefinition.Text = "View Application Definition";
		//
		//Panel2
		//
		this.Panel2.Controls.Add(this.bClose);
		this.Panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.Panel2.Location = new System.Drawing.Point(192, 485);
		this.Panel2.Name = "Panel2";
		this.Panel2.Size = new System.Drawing.Size(520, 48);
		this.Panel2.TabIndex = 8;
		//
		//Panel3
		//
		this.Panel3.Controls.Add(this.ListBox1);
		this.Panel3.Controls.Add(this.RichTextBox1);
		this.Panel3.Dock = System.Windows.Forms.DockStyle.Fill;
		this.Panel3.DockPadding.All = 20;
		this.Panel3.Location = new System.Drawing.Point(192, 0);
		this.Panel3.Name = "Panel3";
		this.Panel3.Size = new System.Drawing.Size(520, 485);
		this.Panel3.TabIndex = 9;
		//
		//doViewParams
		//
		this.doViewParams.Location = new System.Drawing.Point(16, 432);
		this.doViewParams.Name = "doViewParams";
		this.doViewParams.Size = new System.Drawing.Size(144, 16);
		this.doViewParams.TabIndex = 5;
		this.doViewParams.TabStop = true;
		this.doViewParams.Text = "View Runtime Parameters";
		//
		//SampleApplication
		//
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(712, 533);
		this.Controls.Add(this.Panel3);
		this.Controls.Add(this.Panel2);
		this.Controls.Add(this.Panel1);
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
	/// Saves one Supplier per SupplierNames entry, all inside one transaction. This method does not
	/// look for existing suppliers, so a second click saves the same names again.
	/// </summary>
	private void b01_AddSuppliers_Click(System.Object sender, System.EventArgs e)
	{
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			for (int aIndex = 0; aIndex <= SupplierNames.Length - 1; aIndex++)
			{
				Supplier aSupplier = new Supplier();
				aSupplier.CompanyName = SupplierNames[aIndex];
				aSupplier.PhoneNumber = SupplierPhone[aIndex];
				aSupplier.Address = SupplierAddress[aIndex];
				aSupplier.Save(aTransaction);
			}
			// Commit is reached only after every record in the loop has been saved without
			// throwing.
			aTransaction.CommitTransaction();
			MessageBox.Show(this, "Add Suppliers - Complete");
		}
		catch (Exception aException)
		{
			// The rollback runs before the message box, so the transaction is not left open while
			// the dialog waits for the user.
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}
	/// <summary>
	/// Binds the array returned by Supplier.ReadAll to the list box and shows each item's
	/// CompanyName property.
	/// </summary>
	private void b02_ListSuppliers_Click(System.Object sender, System.EventArgs e)
	{
		RichTextBox1.Visible = false;
		ListBox1.Visible = true;
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		// Resetting DataSource to null drops the old binding before the freshly read array is
		// bound.
		ListBox1.DataSource = null;
		ListBox1.DataSource = Supplier.ReadAll(aTransaction);
		ListBox1.DisplayMember = "CompanyName";
		aTransaction.CommitTransaction();
	}
	/// <summary>
	/// Looks up a supplier by a fixed company name, the second entry of SupplierNames, so it finds
	/// a record only after b01 has saved the suppliers. A null result is reported as not found
	/// rather than treated as an error.
	/// </summary>
	private void b03_ReadSupplier_Click(System.Object sender, System.EventArgs e)
	{
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			Supplier aSupplier = Supplier.ReadName(aTransaction, "DEF Supply Corporation");
			if (aSupplier == null)
			{
				MessageBox.Show(this, "Supplier DEF not found");
			}
			else
			{
				MessageBox.Show(this, "Supplier found: " + string.Format("Name = {0}, Address = {1}, Phone = {2}", aSupplier.CompanyName, aSupplier.Address, aSupplier.PhoneNumber));
			}
			aTransaction.CommitTransaction();
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}
	/// <summary>
	/// Reads the same supplier as b03, changes CompanyName on the object that ReadName returned,
	/// and shows the new name with the unchanged address and phone.
	/// </summary>
	private void b04_UpdateSupplier_Click(System.Object sender, System.EventArgs e)
	{
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			Supplier aSupplier = Supplier.ReadName(aTransaction, "DEF Supply Corporation");
			if (aSupplier == null)
			{
				MessageBox.Show(this, "Supplier DEF not found");
			}
			else
			{
				aSupplier.CompanyName = "DEF Supply and Manufacturing";
				MessageBox.Show(this, "Supplier found and name changed" + System.Environment.NewLine + string.Format("Name = {0}, Address = {1}, Phone = {2}", aSupplier.CompanyName, aSupplier.Address, aSupplier.PhoneNumber));
			}
			aTransaction.CommitTransaction();
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}
	/// <summary>
	/// Saves one Product per ProductNames entry. BuyPrice is the price times 0.8, so 2195 gives
	/// 1756.0 and 3750.5 gives 3000.40.
	/// </summary>
	private void b05_AddProducts_Click(System.Object sender, System.EventArgs e)
	{
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			for (int i = 0; i <= ProductNames.Length - 1; i++)
			{
				Product aProduct = new Product();
				aProduct.Name = ProductNames[i];
				aProduct.SellPrice = ProductPrice[i];
				aProduct.BuyPrice = ProductPrice[i] * 0.8M;
				// Convert.ToString gives the decimal digits of 1234 + i, so i = 1 gives "1235",
				// and the seven products get codes 1234 through 1240.
				aProduct.Code = System.Convert.ToString(1234 + i);
				aProduct.Save(aTransaction);
			}
			aTransaction.CommitTransaction();
			MessageBox.Show(this, "Add Products - Complete");
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}
	/// <summary>
	/// Shows every product returned by Product.ReadAll in the list box; the list box's own display
	/// rules choose the text for each item.
	/// </summary>
	private void b06_ListProducts_Click(System.Object sender, System.EventArgs e)
	{
		RichTextBox1.Visible = false;
		ListBox1.Visible = true;
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			ListBox1.DataSource = null;
			ListBox1.DataSource = Product.ReadAll(aTransaction);
			aTransaction.CommitTransaction();
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}

	/// <summary>
	/// Links records in both directions inside one transaction. The first block adds products 1235
	/// and 1237 (ProductNames[1] and [3] as numbered by b05) to one supplier's Products collection.
	/// The second block adds three suppliers to the Suppliers collection of product 1236 and one
	/// supplier to product 1235.
	/// </summary>
	private void b07_AssignProducts_Click(System.Object sender, System.EventArgs e)
	{
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			Supplier aSupplier = Supplier.ReadName(aTransaction, "ABC Supply Company");
			Product product1 = Product.ReadProductCode(aTransaction, "1235");
			Product product3 = Product.ReadProductCode(aTransaction, "1237");
			// The single | evaluates all three null tests without short-circuiting, which gives
			// the same result as ||. Any missing record throws before a collection is touched, and
			// the catch rolls back.
			if (product1 == null | product3 == null | aSupplier == null)
			{
				throw new System.ApplicationException("Failed to read product or supplier");
			}
			aSupplier.Products.Add(product1);
			aSupplier.Products.Add(product3);

			Product product2 = Product.ReadProductCode(aTransaction, "1236");
			Supplier abcSupplier = Supplier.ReadName(aTransaction, "ABC Supply Company");
			Supplier xyzSupplier = Supplier.ReadName(aTransaction, "XYZ Inc");
			Supplier widgetSupplier = Supplier.ReadName(aTransaction, "The Widget Company");
			// This check runs after the first block has already changed aSupplier.Products; the
			// throw still lands in the catch, which rolls the transaction back.
			if (product2 == null | abcSupplier == null | xyzSupplier == null | widgetSupplier == null)
			{
				throw new System.ApplicationException("Failed to read product or supplier");
			}
			product2.Suppliers.Add(abcSupplier);
			product2.Suppliers.Add(xyzSupplier);
			product2.Suppliers.Add(widgetSupplier);
			product1.Suppliers.Add(abcSupplier);

			aTransaction.CommitTransaction();
			MessageBox.Show(this, "Assign Products - Complete");
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}
	/// <summary>
	/// Writes each supplier's CompanyName, followed by its products one per line indented four
	/// spaces. The text box is emptied first so repeated clicks do not pile up output.
	/// </summary>
	private void b08_ListSupplierProducts_Click(System.Object sender, System.EventArgs e)
	{
		RichTextBox1.Visible = true;
		RichTextBox1.Text = "";
		ListBox1.Visible = false;
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			Supplier[] allSuppliers = Supplier.ReadAll(aTransaction);
			foreach (Supplier aSupplier in allSuppliers)
			{
				RichTextBox1.AppendText(aSupplier.CompanyName + System.Environment.NewLine);
				// The collection's typed enumerator is walked by hand: MoveNext advances and
				// returns false after the last product, and Current is read straight into a
				// Product variable without a cast.
				Dalsato.Sample.ProductCollection.ProductEnumerator productEnumerator = aSupplier.Products.GetEnumerator();
				while (productEnumerator.MoveNext())
				{
					Product product = productEnumerator.Current;
					RichTextBox1.AppendText("    " + product.ToString() + System.Environment.NewLine);
				}
			}
			aTransaction.CommitTransaction();
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}

	/// <summary>
	/// Saves one publisher before the products that reference it, then three SoftwareProduct and
	/// two HardwareProduct records, all in one transaction. BuyPrice uses the same 0.8 ratio: 99
	/// gives 79.2, 0 gives 0.0 and 129.95 gives 103.960. Software codes are 2234 to 2236 and
	/// hardware codes are 2334 and 2335, which keeps them apart from the 1234-based codes that b05
	/// assigns.
	/// </summary>
	private void b09_AddProductSubtypes_Click(System.Object sender, System.EventArgs e)
	{
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			Publisher publisher = new Publisher();
			publisher.Name = "Dalsato Pty Ltd";
			publisher.Save(aTransaction);
			for (int i = 0; i <= SoftwareProductName.Length - 1; i++)
			{
				SoftwareProduct product = new SoftwareProduct();
				product.Name = SoftwareProductName[i];
				product.SellPrice = SoftwareProductPrice[i];
				product.BuyPrice = SoftwareProductPrice[i] * 0.8M;
				product.Code = System.Convert.ToString(2234 + i);
				product.Publisher = publisher;
				product.OperatingSystem = Dalsato.Sample.OperatingSystemType.Windows;
				product.Save(aTransaction);
			}
			for (int i = 0; i <= HardwareProductName.Length - 1; i++)
			{
				HardwareProduct product = new HardwareProduct();
				product.Name = HardwareProductName[i];
				product.SellPrice = HardwareProductPrice[i];
				product.BuyPrice = HardwareProductPrice[i] * 0.8M;
				product.Code = System.Convert.ToString(2334 + i);
				product.Weight = 0.35M;
				product.Save(aTransaction);
			}
			aTransaction.CommitTransaction();
			MessageBox.Show(this, "Add Products (Subtypes) - Complete");
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}

	/// <summary>
	/// Lists every product with a label chosen by its runtime type. Software products get a second
	/// indented line with the publisher's ToString and the operating system enum name; a product
	/// with no Publisher would make that call throw, which the catch reports after rolling back. A
	/// product that is neither subtype is labelled Other.
	/// </summary>
	private void b10_ListProducts_Click(System.Object sender, System.EventArgs e)
	{
		RichTextBox1.Visible = false;
		ListBox1.Visible = true;
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			// DataSource must be null before Items.Clear and Items.Add, because a list box with a
			// data source refuses direct changes to its items.
			ListBox1.DataSource = null;
			ListBox1.Items.Clear();
			Product[] allProducts = Product.ReadAll(aTransaction);
			foreach (Product aProduct in allProducts)
			{
				if (aProduct is SoftwareProduct)
				{
					ListBox1.Items.Add("Software: " + aProduct.ToString());
					SoftwareProduct aSoftwareProduct = (SoftwareProduct) aProduct;
					ListBox1.Items.Add("    Publisher: " + aSoftwareProduct.Publisher.ToString() + " (" + aSoftwareProduct.OperatingSystem.ToString() + ")");
				}
				else if (aProduct is HardwareProduct)
				{
					ListBox1.Items.Add("Hardware: " + aProduct.ToString());
				}
				else
				{
					ListBox1.Items.Add("Other: " + aProduct.ToString());
				}
			}
			aTransaction.CommitTransaction();
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}

	/// <summary>
	/// Saves an order with code 12345 and shipping 12.25, then two lines tied to it through the
	/// OrderLine constructor: 10 of product 2235 (the second software product from b09) and 1 of
	/// product 1235 (the second product from b05). The order is saved before its lines, and all
	/// three saves commit together.
	/// </summary>
	private void b11_CreateOrders_Click(System.Object sender, System.EventArgs e)
	{
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			Order anOrder = new Order();
			anOrder.Code = 12345;
			anOrder.Shipping = 12.25M;
			anOrder.Save(aTransaction);
			OrderLine orderLine1 = new OrderLine (anOrder);
			orderLine1.Product = Product.ReadProductCode(aTransaction, "2235");
			orderLine1.Quantity = 10;
			orderLine1.Save(aTransaction);
			OrderLine orderLine2 = new OrderLine(anOrder);
			orderLine2.Product = Product.ReadProductCode(aTransaction, "1235");
			orderLine2.Quantity = 1;
			orderLine2.Save(aTransaction);
			aTransaction.CommitTransaction();
			MessageBox.Show(this, "Create Order - Complete");
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}
	/// <summary>
	/// Prints each order's ToString, then its lines indented four spaces, after clearing the text
	/// box. The lines come from each order's OrderLines collection through its typed enumerator, in
	/// the same way as b08.
	/// </summary>
	private void b12_ListOrders_Click(System.Object sender, System.EventArgs e)
	{
		RichTextBox1.Visible = true;
		RichTextBox1.Text = "";
		ListBox1.Visible = false;
		DataAccessTransaction aTransaction = DataAccessController.StartTransaction();
		try
		{
			Order[] allOrders = Order.ReadAll(aTransaction);
			foreach (Order anOrder in allOrders)
			{
				RichTextBox1.AppendText(anOrder.ToString() + System.Environment.NewLine);
				Dalsato.Sample.OrderLineCollection.OrderLineEnumerator orderLineEnumerator = anOrder.OrderLines.GetEnumerator();
				while (orderLineEnumerator.MoveNext())
				{
					OrderLine orderLine = orderLineEnumerator.Current;
					RichTextBox1.AppendText("    " + orderLine.ToString() + System.Environment.NewLine);
				}
			}
			aTransaction.CommitTransaction();
		}
		catch (Exception aException)
		{
			aTransaction.RollbackTransaction();
			MessageBox.Show(this, "Error - " + aException.Message);
		}
	}


	/// <summary>
	/// Closing the main form ends Application.Run in Main, and with it the program.
	/// </summary>
	private void bClose_Click(System.Object sender, System.EventArgs e)
	{
		Close();
	}
	/// <summary>
	/// The help file path is relative to the working directory that the constructor set.
	/// </summary>
	private void doViewHelp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		Help.ShowHelp(this, "..\\SampleApplication.chm");
	}
	/// <summary>
	/// Works like the load handler: it shows the rich text box with word wrap on and loads the
	/// read-me in RTF, the default LoadFile format, replacing the current text.
	/// </summary>
	private void doViewReadMe_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		RichTextBox1.Visible = true;
		ListBox1.Visible = false;
		RichTextBox1.WordWrap = true;
		RichTextBox1.LoadFile("..\\ReadMe.rtf");
	}
	/// <summary>
	/// Loads the definition file as plain text with wrapping off, so long lines scroll sideways
	/// instead of wrapping.
	/// </summary>
	private void doViewDefinition_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		RichTextBox1.Visible = true;
		ListBox1.Visible = false;
		RichTextBox1.WordWrap = false;
		RichTextBox1.Clear();
		RichTextBox1.LoadFile(@"..\SampleApplication.adx", System.Windows.Forms.RichTextBoxStreamType.PlainText);
	}
	/// <summary>
	/// Runs on first display, after the constructor has moved the working directory, so the
	/// relative read-me path resolves. The list box stays hidden until a list button is pressed.
	/// </summary>
	private void SampleApplication_Load(System.Object sender, System.EventArgs e)
	{
		RichTextBox1.Visible = true;
		ListBox1.Visible = false;
		RichTextBox1.WordWrap = true;
		RichTextBox1.LoadFile(@"..\ReadMe.rtf");
	}

	/// <summary>
	/// Shows the current data-access settings and trace switches. The labels are padded to one
	/// width so the colons line up in the text box's fixed-width font.
	/// </summary>
	private void doViewParams_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		RichTextBox1.Visible = true;
		ListBox1.Visible = false;
		RichTextBox1.WordWrap = false;
		RichTextBox1.Clear();
		RichTextBox1.AppendText(string.Format("Database driver   : {0}", DataAccessController.DriverType) + System.Environment.NewLine);
		RichTextBox1.AppendText(string.Format("Connection String : {0}", DataAccessController.ConnectionString) + System.Environment.NewLine);
		RichTextBox1.AppendText(string.Format("Thread principal  : {0}", DataAccessController.UseThreadPrincipal) + System.Environment.NewLine);
		RichTextBox1.AppendText(string.Format("Trace DataAccess  : {0}", DalsatoTrace.DataAccess) + System.Environment.NewLine);
		RichTextBox1.AppendText(string.Format("Trace SQL         : {0}", DalsatoTrace.SQL) + System.Environment.NewLine);
	}
}
