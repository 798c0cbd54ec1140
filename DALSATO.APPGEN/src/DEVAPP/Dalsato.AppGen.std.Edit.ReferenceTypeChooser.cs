/*
 * Offers a fixed drop-down of four strings ("1:1", "1:m", "m:1", "m:m") for a property grid.
 * EditValue preselects the current value, shows the sorted list through the grid's editor service
 * and returns the clicked string. The selection handler closes the list as soon as one item is
 * clicked. Without a context, instance, provider or service, v comes back unchanged.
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
	/// Editor pour les types de référence de l'application. La méthode unique est EditValue.
	/// </summary>
    public class ReferenceTypeChooser : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object v)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    ListBox l = new ListBox();
                    // Digits sort before letters, so the sorted order is the same as the order the
                    // strings are added in.
                    l.Sorted = true;
                    ///// On ajoute les valeurs constantes
                    l.Items.AddRange(new object[] {
                                                          "1:1",
                                                          "1:m",
                                                          "m:1",
                                                          "m:m"
                                                      });

                    // v must equal one of the four strings exactly to be preselected; otherwise
                    // nothing is selected and dismissing returns null.
                    l.SelectedItem = v;
                    l.SelectedIndexChanged +=
                       new EventHandler(list_SelectedIndexChanged);
                    // Blocks until the user clicks an item or dismisses the drop-down.
                    edSvc.DropDownControl(l);
                    v = l.SelectedItem;
                    // None of the four strings is empty, so this maps nothing to null unless the
                    // list itself changes.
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
        /// Set per call to EditValue so the selection handler can close the drop-down that call
        /// opened.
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
