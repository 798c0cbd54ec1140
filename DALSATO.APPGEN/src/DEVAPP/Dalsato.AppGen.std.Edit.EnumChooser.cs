/*
 * Lets a property grid pick one of the application's enum names from a drop-down list. EditValue
 * fills a sorted ListBox from Editor.app.Enum, preselects the current value and shows it through
 * the grid's editor service. The selection handler closes the list on the first click. The chosen
 * name is returned, with an empty name turned into null.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

using DALSATO.APPGEN.STD;

namespace DALSATO.DEVAPP
{
	/// <summary>
	/// Editor pour les énumérations de l'application. La méthode unique est EditValue.
	/// </summary>
    public class EnumChooser : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object v)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    ListBox l = new ListBox();
                    l.Sorted = true;
                    ///// On ajoute les valeurs des Enum de l'application
                    if (Editor.app.Enum != null)
                    {
                        foreach (AppEnum e in Editor.app.Enum)
                        {
                            l.Items.Add(e.Name);
                        }
                    }
                    // The handler is attached only after preselecting, so this assignment cannot
                    // close the drop-down before it opens.
                    l.SelectedItem = v;
                    l.SelectedIndexChanged +=
                       new EventHandler(list_SelectedIndexChanged);
                    // Blocks until the handler or the user closes the list.
                    edSvc.DropDownControl(l);
                    v = l.SelectedItem;
                    if (v != null && ((string)v).Length == 0)
                    {
                        v = null;
                    }
                }
            }
            return v;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle(context);
        }
        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return base.GetPaintValueSupported(context);
        }
        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            base.PaintValue(e);
        }

        /// <summary>
        /// Filled in EditValue and used by the handler, which receives no provider of its own.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        private void list_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (edSvc != null)
            {
                edSvc.CloseDropDown();
            }
        }
	}
}
