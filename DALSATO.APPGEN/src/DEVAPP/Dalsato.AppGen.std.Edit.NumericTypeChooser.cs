/*
 * Offers a drop-down of five numeric FieldType values for a property grid. Unlike the name
 * choosers, the list holds the FieldType values themselves, so EditValue returns the selected
 * value object rather than a string, and no empty-string check is applied. The list is sorted by
 * each item's displayed text, not by the order of the array. One click closes the drop-down
 * through the stored editor service.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

using static DALSATO.APPGEN.STD.AppGen;

namespace DALSATO.DEVAPP
{
	/// <summary>
	/// Editor pour les types numériques de l'application. La méthode unique est EditValue.
	/// </summary>
    public class NumericTypeChooser : System.Drawing.Design.UITypeEditor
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
                    ///// On ajoute les valeurs constantes
                    l.Items.AddRange(new object[] {
                                                          FieldType.Currency,
                                                          FieldType.Decimal,
                                                          FieldType.Integer,
                                                          FieldType.Float,
                                                          FieldType.Percentage});

                    // v is matched by equality against the five items; anything else, including a
                    // string with the same text, leaves nothing selected.
                    l.SelectedItem = v;
                    l.SelectedIndexChanged +=
                       new EventHandler(list_SelectedIndexChanged);
                    // Blocks until the selection handler or the user closes the drop-down.
                    edSvc.DropDownControl(l);
                    // Dismissing without a click returns the preselected item, or null when v
                    // matched none of the five.
                    v = l.SelectedItem;
                }
            }
            return v;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // DropDown needs a context with an instance; otherwise the base style is used.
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
        /// Stored so the selection handler can close the drop-down that EditValue opened.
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
