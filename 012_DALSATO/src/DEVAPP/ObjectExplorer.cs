using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DALSATO.DEVAPP
{
	/// <summary>
	/// The tree of the application's objects, each node's Tag holding its object. NotifyChange
	/// relabels the nodes after a property editor changed a value.
	/// </summary>
	public class ObjectExplorer : TreeView
	{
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
