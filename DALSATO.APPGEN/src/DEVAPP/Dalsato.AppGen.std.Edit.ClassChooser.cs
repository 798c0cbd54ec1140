/*
 * Lets a property grid pick one of the application's class names from a drop-down list. EditValue
 * fills a sorted ListBox from Editor.app.Class and passes it to the grid's
 * IWindowsFormsEditorService. The selection handler closes the drop-down on the first click, so
 * one click commits the choice. The service is kept in a field because the handler needs it after
 * EditValue has opened the list.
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
	/// Editor pour les noms de classe de l'application. La méthode unique est EditValue.
	/// </summary>
    public class ClassChooser : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Returns v unchanged when the context, its instance, the provider or the editor service
        /// is missing. Otherwise it returns the selected class name, or null for an empty name.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object v)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    ListBox l = new ListBox();
                    l.Sorted = true;
                    ///// On ajoute les valeurs des Classes de l'application
                    if (Editor.app.Class != null)
                    {
                        foreach (AppClass c in Editor.app.Class)
                        {
                            l.Items.Add(c.Name);
                        }
                    }
                    // Selection is set before the handler is attached, so this assignment cannot
                    // fire it and close the drop-down before it opens. A v that is not among the
                    // names leaves nothing selected.
                    l.SelectedItem = v;
                    l.SelectedIndexChanged +=
                       new EventHandler(list_SelectedIndexChanged);
                    // Blocks until the drop-down closes, either through the handler or by the user
                    // dismissing it. Dismissing keeps the preselected name, or null if v was not
                    // found.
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

        /// <summary>
        /// Gives DropDown only when there is a context with an instance; otherwise it gives the
        /// base style.
        /// </summary>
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
