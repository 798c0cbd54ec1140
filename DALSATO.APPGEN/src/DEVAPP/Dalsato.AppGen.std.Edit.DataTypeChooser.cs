/*
 * Offers a drop-down of every type name a field can take: eleven fixed base type names, then the
 * name of each application class and each enum. All go into one sorted ListBox, so base types and
 * model names are mixed alphabetically. A class or enum that shares a base type's name appears
 * twice. Clicking a name closes the list through the selection handler, and EditValue returns the
 * chosen string, or v unchanged when there is no context, instance, provider or service.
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
	/// Editor pour les types de données de l'application. La méthode unique est EditValue.
	/// </summary>
    public class DataTypeChooser : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object v)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    ListBox l = new ListBox();
                    // Sorting is by text, so insertion order does not matter: "Binary" is listed
                    // before "Boolean" and "Currency".
                    l.Sorted = true;
                    ///// On ajoute les valeurs constantes
                    l.Items.Add("String");
                    l.Items.Add("Integer");
                    l.Items.Add("Decimal");
                    l.Items.Add("Float");
                    l.Items.Add("Currency");
                    l.Items.Add("Percentage");
                    l.Items.Add("Boolean");
                    l.Items.Add("Date");
                    l.Items.Add("Time");
                    l.Items.Add("Duration");
                    l.Items.Add("Binary");
                    ///// On ajoute les valeurs des Classes de l'application
                    if (Editor.app.Class != null)
                    {
                        foreach (AppClass c in Editor.app.Class)
                        {
                            l.Items.Add(c.Name);
                        }
                    }
                    // Enum names are merged into the same sorted list as the class names; a null
                    // Enum array adds nothing.
                    if (Editor.app.Enum != null)
                    {
                        foreach (AppEnum en in Editor.app.Enum)
                        {
                            l.Items.Add(en.Name);
                        }
                    }
                    // The handler is attached only after the preselection, so setting SelectedItem
                    // cannot close the list before it is shown. A v matching no item leaves the
                    // selection empty.
                    l.SelectedItem = v;
                    l.SelectedIndexChanged +=
                       new EventHandler(list_SelectedIndexChanged);
                    edSvc.DropDownControl(l);
                    // After the user dismisses the list without clicking, this is the preselected
                    // item, or null when v matched none.
                    v = l.SelectedItem;
                    // Every item is a string, so the cast holds; an empty name is returned as
                    // null.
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
        /// Set by EditValue before the drop-down opens and read by the selection handler to close
        /// it.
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
