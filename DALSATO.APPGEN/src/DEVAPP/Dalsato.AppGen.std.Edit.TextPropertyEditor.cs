/*
 * Edits a string property of a property grid in a modal TextEditorForm dialog. EditValue copies
 * the current text into the form and shows it through the grid's editor service. On OK it returns
 * the edited text, with an empty result turned into null; any other dialog result returns v
 * unchanged.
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
	/// Editor pour les textes de l'application. La méthode unique est EditValue.
	/// </summary>
    public class TextEdtor : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object v)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    TextEditorForm f = new TextEditorForm();
                    // v must be null or a string for the cast below; null is shown as empty text.
                    if (v == null)
                    {
                        f.EditText = "";
                    }
                    else
                    {
                        f.EditText = (string)v;
                    }

                    // Only OK changes v, so cancelling keeps the original value, including a null
                    // one.
                    if (edSvc.ShowDialog(f) == System.Windows.Forms.DialogResult.OK)
                    {
                        if (f.EditText == null || f.EditText.Length == 0)
                        {
                            v = null;
                        }
                        else
                        {
                            v = f.EditText;
                        }
                    }
                }
            }
            return v;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal makes the grid show a button that calls EditValue, rather than a drop-down
            // arrow.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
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
	}
}
