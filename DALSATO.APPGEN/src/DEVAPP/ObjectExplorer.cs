using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DALSATO.DEVAPP
{
	/// <summary>
	/// The tree of the application's objects, each node's Tag holding its object, labelled and imaged
	/// by ObjectExplorerClass. The selected node's context menu adds the elements its object can
	/// hold and deletes it; Changed follows. NotifyChange relabels the nodes after a value changed.
	/// </summary>
	public class ObjectExplorer : TreeView
	{
		public event EventHandler Changed;

		public ObjectExplorer()
		{
			HideSelection = false;
			ImageList = new ImageList();
			foreach (Color c in new Color[] { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple, Color.Gray })
			{
				Bitmap b = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(b))
					g.FillRectangle(new SolidBrush(c), 3, 3, 10, 10);
				ImageList.Images.Add(b);
			}
			ContextMenu = new ContextMenu();
		}

		public void NotifyChange(object o)
		{
			Relabel(Nodes);
		}

		private void Relabel(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				if (n.Tag != null)
					n.Text = ObjectExplorerClass.DisplayName(n.Tag);
				Relabel(n.Nodes);
			}
		}

		public void Explore(object root)
		{
			BeginUpdate();
			Nodes.Clear();
			TreeNode n = new TreeNode();
			n.Tag = root;
			Fill(n);
			Nodes.Add(n);
			n.Expand();
			EndUpdate();
			SelectedNode = n;
		}

		/// <summary>
		/// Labels n and adds a node for each element of its object: the items of its arrays and the
		/// single objects that are set (XmlElement properties that the grid doesn't show).
		/// </summary>
		private static void Fill(TreeNode n)
		{
			object o = n.Tag;
			n.Text = ObjectExplorerClass.DisplayName(o);
			n.ImageIndex = n.SelectedImageIndex = ObjectExplorerClass.GetImageIndex(o);
			n.Nodes.Clear();
			foreach (PropertyInfo p in o.GetType().GetProperties())
			{
				BrowsableAttribute[] notes = (BrowsableAttribute[])p.GetCustomAttributes(typeof(BrowsableAttribute), true);
				if (!p.IsDefined(typeof(XmlElementAttribute), true) || notes.Length > 0 && notes[0].Browsable)
					continue;
				object v = p.GetValue(o, null);
				if (v == null || v is string || v.GetType().IsValueType)
					continue;
				foreach (object x in v is Array ? (Array)v : new object[] { v })
				{
					TreeNode c = new TreeNode();
					c.Tag = x;
					Fill(c);
					n.Nodes.Add(c);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && GetNodeAt(e.X, e.Y) != null)
				SelectedNode = GetNodeAt(e.X, e.Y);
			base.OnMouseDown(e);
		}

		/// <summary>The context menu is made for the selected node.</summary>
		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			ContextMenu.MenuItems.Clear();
			TreeNode n = e.Node;
			ArrayList refs = new ArrayList(ObjectExplorerClass.GetElements(n.Tag, true));
			refs.AddRange(ObjectExplorerClass.GetElements(n.Tag, false));
			foreach (ObjectExplorerClassRef r in refs)
			{
				if (r.View.type == typeof(string))
					continue;
				ArrayList types = new ArrayList();
				foreach (XmlIncludeAttribute a in r.View.type.GetCustomAttributes(typeof(XmlIncludeAttribute), false))
					types.Add(a.Type);
				if (!r.View.type.IsAbstract)
					types.Insert(0, r.View.type);
				foreach (Type t in types)
				{
					PropertyInfo p = r.Prop;
					ContextMenu.MenuItems.Add("Add " + ObjectExplorerClass.Get(t).TypeName, delegate { Add(n, p, t); });
				}
			}
			if (n.Parent != null)
				ContextMenu.MenuItems.Add("Delete", delegate { Delete(n); });
		}

		private void Add(TreeNode n, PropertyInfo p, Type t)
		{
			object x = Activator.CreateInstance(t);
			if (p.PropertyType.IsArray)
			{
				ArrayList l = new ArrayList();
				if (p.GetValue(n.Tag, null) != null)
					l.AddRange((Array)p.GetValue(n.Tag, null));
				l.Add(x);
				p.SetValue(n.Tag, l.ToArray(p.PropertyType.GetElementType()), null);
			}
			else
			{
				p.SetValue(n.Tag, x, null);
			}
			Refill(n, x);
		}

		/// <summary>
		/// Takes the node's object out of its parent's array (an emptied array becomes null) or
		/// single property.
		/// </summary>
		private void Delete(TreeNode n)
		{
			object o = n.Parent.Tag;
			foreach (PropertyInfo p in o.GetType().GetProperties())
			{
				if (!p.CanWrite || !p.IsDefined(typeof(XmlElementAttribute), true))
					continue;
				object v = p.GetValue(o, null);
				if (v == n.Tag)
				{
					p.SetValue(o, null, null);
				}
				else if (v is Array && Array.IndexOf((Array)v, n.Tag) >= 0)
				{
					ArrayList l = new ArrayList((Array)v);
					l.Remove(n.Tag);
					p.SetValue(o, l.Count == 0 ? null : l.ToArray(p.PropertyType.GetElementType()), null);
				}
			}
			Refill(n.Parent, null);
		}

		private void Refill(TreeNode n, object select)
		{
			BeginUpdate();
			Fill(n);
			n.Expand();
			EndUpdate();
			SelectedNode = n;
			foreach (TreeNode c in n.Nodes)
				if (c.Tag == select)
					SelectedNode = c;
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Shows an object in the property grid by its explorer label, expandable to its properties.
	/// </summary>
	public class ObjectConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null)
				return ObjectExplorerClass.DisplayName(value);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
