// XmlExplorer.cs: Tool for navigating an XML document

using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

using System.Windows.Forms;
using System.Resources;


namespace DALSATO.APP
{
//-----------------------------------------------------------
// XmlExplorer: Class for exploring XML
//-----------------------------------------------------------
public class XmlExplorer : System.Windows.Forms.UserControl
{
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button bRefresh;
    private System.Windows.Forms.TreeView treeView1;
    private System.Windows.Forms.ImageList imageList1;
    private System.ComponentModel.IContainer components;

	private ResourceManager resources;
	/// <summary>
	/// Set only after InitializeComponent finishes, so ExploreDocument does nothing until the tree
	/// and image list exist.
	/// </summary>
	private bool init = false;

	private SyntaxEditor editor;
	/// <summary>
	/// The node under the last mouse-down. DoubleClick supplies no position, so
	/// treeView1_DoubleClick reads this instead.
	/// </summary>
	private TreeNode _node;
	/// <summary>
	/// The node whose line was last jumped to. It is painted yellow when the tree loses focus and
	/// restored to the tree's colour on the next jump.
	/// </summary>
	private TreeNode SelectedNode;

	#region default
    public XmlExplorer() { InitializeComponent(); init = true; }
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if(components != null)
                components.Dispose();
        }
        base.Dispose( disposing );
    }

	#region UI code

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.panel1 = new System.Windows.Forms.Panel();
        this.bRefresh = new System.Windows.Forms.Button();
        this.treeView1 = new System.Windows.Forms.TreeView();
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.bRefresh);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panel1.Location = new System.Drawing.Point(0, 272);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(384, 32);
        this.panel1.TabIndex = 0;
        // 
        // bRefresh
        // 
        this.bRefresh.Location = new System.Drawing.Point(8, 6);
        this.bRefresh.Name = "bRefresh";
        this.bRefresh.Size = new System.Drawing.Size(60, 23);
        this.bRefresh.TabIndex = 1;
        this.bRefresh.Text = "Refresh";
        this.bRefresh.Click += new System.EventHandler(this.bRefresh_Click);
        // 
        // treeView1
        // 
        this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.treeView1.ImageIndex = -1;
        this.treeView1.Location = new System.Drawing.Point(0, 0);
        this.treeView1.Name = "treeView1";
        this.treeView1.SelectedImageIndex = -1;
        this.treeView1.Size = new System.Drawing.Size(384, 272);
        this.treeView1.TabIndex = 2;
        this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
        this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
        this.treeView1.Leave += new System.EventHandler(this.treeView1_Leave);
        // 
        // imageList1 (blank images for the icon indexes of ExploreDocument)
        // 
        for (int i = 0; i <= 10; i++) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
        // 
        // XmlExplorer
        // 
        this.Controls.Add(this.treeView1);
        this.Controls.Add(this.panel1);
        this.Name = "XmlExplorer";
        this.Size = new System.Drawing.Size(384, 304);
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);
    }

	#endregion
	#endregion

	#region interface methods
	/// <summary>
	/// Forces a rebuild even when hidden. Returns true only when the root element is
	/// DalsatoApplication.
	/// </summary>
	public bool SetEditor(SyntaxEditor e)
	{
		editor = e; 
		
		// Forcing skips the visibility checks, so the tree is built even while the editor or this
		// control is hidden.
		return ExploreDocument(true);
	}
	
	public void ResetEditor() { editor = null; }
	
	public void RefreshExplorer() { ExploreDocument(false); }
	
	#endregion
	
	#region private methods	
	/// <summary>
	/// Rebuilds the tree from the editor text, storing each element's source line in its node's
	/// Tag. The root element itself gets no node, so its children become the top-level nodes. The
	/// return value reports whether the root was DalsatoApplication, which switches to labelled,
	/// icon-indexed nodes.
	/// </summary>
	private bool ExploreDocument(bool force)
	{
		const int Dalsato_Class = 1;
		const int Dalsato_Field = 2;
		const int Dalsato_Enum = 3;
		const int Dalsato_Method = 4;
		const int Dalsato_Menu = 5;
		const int Dalsato_EnumValue = 6;
		const int Dalsato_Controller = 7;
		const int Dalsato_Process = 8;
		const int Dalsato_Node = 9;
		const int Dalsato_Document = 10;	
	
		if (!init) return false;
		if (editor == null) return false;
		// Without force, a rebuild is skipped while either the editor or this control is hidden.
		if ((!force) && (!editor.Visible)) return false;
		if ((!force) && (!this.Visible)) return false;
		
		// Suspends redrawing while the nodes are cleared and re-added, until EndUpdate below.
		this.treeView1.BeginUpdate();
		
		XmlTextReader reader = null; 
		bool reduced = false;
		
		try 
		{                
			string docstring = editor.Text;
			if (docstring == null) return false;
				
			// Declaring the parsercontext for the Reader
			NameTable nt = new NameTable();
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(nt);
			XmlParserContext context = new XmlParserContext(null, nsmgr, null, XmlSpace.None);
                
			// Parses the text as an element fragment with the context above. LineNumber from this
			// reader is 1-based.
			reader = new XmlTextReader(editor.Text, XmlNodeType.Element, context); 
			
			// Holds the most recent node added at each depth, so a child at depth d attaches to
			// nodes[d-1]. Up to 32 levels are held.
			TreeNode[] nodes = new TreeNode[32];
			
			treeView1.Nodes.Clear();
			
			// The old highlight refers to the previous tree, so it is cleared.
			editor.HighlightedLine = -1;
			
			bool pending = false;
			// ReadElementString leaves the reader already on the next node, so pending makes the
			// loop examine that node without calling Read again; otherwise it would be skipped.
			while (pending || reader.Read())
			{
				pending = false;
				if (reader.NodeType == XmlNodeType.Element)
				{
					string ename = reader.Name;

					int depth = reader.Depth;
					int line = reader.LineNumber;
					// this is a simpler tree, only containing the elements already added..
					string text = ename;
					
					// The root element picks the view: DalsatoApplication gives labelled icon
					// nodes, anything else shows raw start tags with attributes.
					if (depth == 0) 
					{
        				if (ename == "DalsatoApplication")
        				{ 
							// Set only by a root element, so it decides the labelling for every
							// element that follows.
							reduced = true;
							treeView1.ImageList = imageList1;
						}
						else 	
							treeView1.ImageList = null;
					}
					
					int imageindex = -1;
					
					if (reduced)
					{
						string name = reader.GetAttribute("Name");
        				// A Name element supplies its own inner text as the label, for example
        				// <Name>Orders</Name> shows as Orders.
        				if (ename == "Name") 
        				{
							// read...
        					text = reader.ReadElementString();
        					pending = true;
						}	
        				else if (ename == "Class") 
        				{ 
        					imageindex = Dalsato_Class;
        					text = name;
						}
        				else if (ename == "Field") 
        				{ 
        					imageindex = Dalsato_Field;
        					text = name;
        				}
        				else if (ename == "Enum") 
        				{ 
        					imageindex = Dalsato_Enum;
        					text = name;
						}
        				else if (ename == "Method") 
        				{ 
        					imageindex = Dalsato_Method;
        					text = name;
						}
        				else if ((ename == "Menu") || (ename == "MenuItem"))
        				{
        					imageindex = Dalsato_Menu;
        					text = name;
						}
        				else if (ename == "EnumValue") 
        				{ 
        					imageindex = Dalsato_EnumValue;
        					// Enum values are labelled by their Value attribute rather than their
        					// Name.
        					text = reader.GetAttribute("Value");
						}
        				else if (ename == "Controller") 
        				{ 
        					imageindex = Dalsato_Controller;
        					text = name;
						}
        				else if (ename == "Process")	
        				{
        					imageindex = Dalsato_Process;
        					text = name;
						}
        				else if (ename == "Node")	
        				{
        					imageindex = Dalsato_Node;
        					text = name;
						}
        				else if (ename == "Document") 
        				{ 
        					imageindex = Dalsato_Document;
        					text = "Document";
						}
						else if (name != null && name.Length > 0) 
							text = ename + " " + name;
					}
					else
					{
        				// Shows the raw start tag, for example <Item a="1" b="x"> is shown exactly
        				// like that, with attributes in document order.
        				text = "<" + ename;

						if (reader.HasAttributes)
						{
							for (int i = 0; i < reader.AttributeCount; i++)
							{
								reader.MoveToAttribute(i);
								text = text + " " + reader.Name + "=\"" + reader.Value + "\""; 
							}
						}	
						text = text + ">";
        			}
        			
					// Add this node..
					TreeNode newNode = new TreeNode(text);
					
					// Boxed int line number, read back by treeView1_DoubleClick to move the editor
					// caret.
					newNode.Tag = line;
					if (reduced)
					{
						newNode.ImageIndex = imageindex;
						newNode.SelectedImageIndex = imageindex;
					}

					if (depth == 0)
					{
					}
					else if (depth == 1)
					{
						treeView1.Nodes.Add(newNode);
						nodes[depth] = newNode; 
					}
					else
					{
						nodes[depth-1].Nodes.Add(newNode);
						nodes[depth] = newNode;
					}
				}
			}
		}
		catch
		{}
		finally
		{
			if (reader != null) reader.Close();
		}
		
		treeView1.EndUpdate();			
		
		return reduced;
	}

	private void bRefresh_Click(object sender, System.EventArgs e)
	{
		ExploreDocument(false);
	}

	private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		_node = treeView1.GetNodeAt(e.X, e.Y);
	}

	private void treeView1_Leave(object sender, System.EventArgs e)
	{
		// Keeps the jumped-to node visible after focus moves to the editor.
		if (SelectedNode != null)
			SelectedNode.BackColor = Color.Yellow;
	}

	/// <summary>
	/// Jumps the editor to the line stored in the node. The 1-based tag becomes a 0-based line, and
	/// the view scrolls to keep up to 10 lines above it visible: for tag 25 the line is 24 and
	/// TopIndex is 14, and for tag 5 the line is 4 and TopIndex is 0.
	/// </summary>
	private void treeView1_DoubleClick(object sender, System.EventArgs e)
	{
		if ((_node != null) && (_node.Tag != null) && (editor != null) && (editor.Visible))
		{
			if (SelectedNode != null)
				SelectedNode.BackColor = treeView1.BackColor;
			SelectedNode = _node;
			
			int line = Convert.ToInt32(_node.Tag) - 1;
			editor.SetCaretPos(line, 0);
			editor.HighlightedLine = line;
			
			int delta = 10;   // sometimes we want to see text above

			if (line > delta)
				editor.TopIndex = line - delta;
			else
				editor.TopIndex = 0;
			
			editor.Focus();
		}
	}

	#endregion


} // End of Class: XmlExplorer

}
