/*
 * Edits an application definition as an object tree beside a property grid, keeping the whole
 * definition's serialized XML as its undo history. Load and Restore both go through Show, which
 * points the shared Editor.app and Editor.notify at the shown definition and rebuilds the tree.
 * Record runs after each tree change or grid edit: it pushes the previous XML on undo, clears redo
 * and serializes the new state as current. Undo and Redo swap current between the stacks and
 * deserialize it into a new object graph, so objects held from before are no longer the ones being
 * edited.
 */
using System;
using System.Collections;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using DALSATO.APP;
using DALSATO.APPGEN.STD;

namespace DALSATO.DEVAPP
{
	/// <summary>
	/// The IDE's editor of an application definition (.adx), created by name by AdxEditor: the
	/// application's objects as a tree, the selected one in a property grid. Every change keeps the
	/// definition's previous XML for Undo.
	/// </summary>
	public class AdxEditorProxy : IEditor
	{
		private static XmlSerializer serializer = new XmlSerializer(typeof(AppGen));

		static AdxEditorProxy()
		{
			// Each entry gives a type's label format and the properties filling its placeholders;
			// a Reference Field named Owner with ClassName Person is labelled "Owner -> Person".
			foreach (ObjectDefinition d in new ObjectDefinition[] {
				new ObjectDefinition(typeof(AppGen), "Application", "Application {0}", new string[] { "Name" }, 0),
				new ObjectDefinition(typeof(AppClass), "Class", "{0}", new string[] { "Name" }, 1),
				new ObjectDefinition(typeof(SimpleAppField), "Field", "{0} : {1}", new string[] { "Name", "Type" }, 2),
				new ObjectDefinition(typeof(TextAppField), "Text Field", "{0} : {1}", new string[] { "Name", "Type" }, 2),
				new ObjectDefinition(typeof(NumericAppField), "Numeric Field", "{0} : {1}", new string[] { "Name", "Type" }, 2),
				new ObjectDefinition(typeof(EnumAppField), "Enum Field", "{0} : {1}", new string[] { "Name", "EnumType" }, 2),
				new ObjectDefinition(typeof(ReferenceAppField), "Reference Field", "{0} -> {1}", new string[] { "Name", "ClassName" }, 2),
				new ObjectDefinition(typeof(AppClassKey), "Key", "Key {0}", new string[] { "Name" }, 3),
				new ObjectDefinition(typeof(AppClassKeyField), "Key Field", "{0}", new string[] { "Name" }, 3),
				new ObjectDefinition(typeof(AppClassDisplay), "Display", "Display", null, 5),
				new ObjectDefinition(typeof(AppClassDisplayField), "Display Field", "{0}", new string[] { "Name" }, 5),
				new ObjectDefinition(typeof(ClassValidationScript), "Validation Script", "Validation Script", null, 5),
				new ObjectDefinition(typeof(AppEnum), "Enum", "Enum {0}", new string[] { "Name" }, 4),
				new ObjectDefinition(typeof(AppEnumValue), "Enum Value", "{0} = {1}", new string[] { "Value", "Description" }, 4),
				new ObjectDefinition(typeof(DocumentationElement), "Documentation", "{0}", new string[] { "Value" }, 5) })
				ObjectExplorerClass.Add(d);
		}

		private ResourceManager resources;
		private Panel panel = new Panel();
		private ObjectExplorer tree = new ObjectExplorer();
		private PropertyGrid grid = new PropertyGrid();
		private AppGen app;
		/// <summary>
		/// XML of the definition as now shown; the top of undo holds the state just before it.
		/// </summary>
		private string current;
		private Stack undo = new Stack(), redo = new Stack();
		private bool modified;

		public event EventHandler ModifiedChanged;

		public AdxEditorProxy()
		{
			tree.Dock = DockStyle.Left;
			tree.Width = 280;
			tree.AfterSelect += delegate { grid.SelectedObject = tree.SelectedNode.Tag; };
			tree.Changed += delegate { Record(); };
			grid.Dock = DockStyle.Fill;
			grid.PropertyValueChanged += delegate { Record(); };
			Splitter splitter = new Splitter();
			// Docking is laid out from the last control added, so the tree takes the left edge,
			// the splitter sits beside it and the grid fills the rest.
			panel.Controls.AddRange(new Control[] { grid, splitter, tree });
			// The choosers read the application being edited from Editor.
			panel.Enter += delegate { Editor.app = app; Editor.notify = tree; };
		}

		public ResourceManager ResourceManager
		{
			set { resources = value; }
		}

		public Control Control
		{
			get { return panel; }
		}

		public bool Modified
		{
			get { return modified; }
			set
			{
				// ModifiedChanged fires only when the value actually flips.
				if (modified != value)
				{
					modified = value;
					if (ModifiedChanged != null)
						ModifiedChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>A file that is no application definition throws the serializer's error.</summary>
		public void OpenFile(string filename)
		{
			// The file is deserialized before Load, so a bad file throws and leaves the shown
			// definition and its history untouched.
			using (FileStream s = File.OpenRead(filename))
				Load((AppGen)serializer.Deserialize(s));
		}

		public void NewFile()
		{
			Load(new AppGen());
		}

		public void SaveFile(string filename)
		{
			using (XmlTextWriter w = new XmlTextWriter(filename, Encoding.UTF8))
			{
				w.Formatting = Formatting.Indented;
				serializer.Serialize(w, app);
			}
			// Runs only after Serialize returns, so a failed save leaves the editor marked
			// modified.
			Modified = false;
		}

		private void Load(AppGen a)
		{
			undo.Clear();
			redo.Clear();
			Show(a);
			// The loaded state becomes the baseline; with both stacks empty there is nothing to
			// undo.
			current = Xml();
			Modified = false;
		}

		private void Show(AppGen a)
		{
			app = a;
			Editor.app = a;
			Editor.notify = tree;
			tree.Explore(a);
		}

		private string Xml()
		{
			StringWriter w = new StringWriter();
			serializer.Serialize(w, app);
			return w.ToString();
		}

		private void Record()
		{
			undo.Push(current);
			redo.Clear();
			current = Xml();
			// A grid edit may change a name shown in a label, so every node is relabelled.
			tree.NotifyChange(null);
			Modified = true;
		}

		public bool CanUndo()
		{
			return undo.Count > 0;
		}

		public bool CanRedo()
		{
			return redo.Count > 0;
		}

		public void Undo()
		{
			if (CanUndo())
				Restore(redo, undo);
		}

		public void Redo()
		{
			if (CanRedo())
				Restore(undo, redo);
		}

		private void Restore(Stack keep, Stack from)
		{
			keep.Push(current);
			current = (string)from.Pop();
			// Explore rebuilds the tree and selects its root, so the grid leaves the object it
			// showed.
			Show((AppGen)serializer.Deserialize(new StringReader(current)));
			Modified = true;
		}

		public void Focus()
		{
			tree.Focus();
		}

		public void Dispose()
		{
			panel.Dispose();
		}
	}
}
