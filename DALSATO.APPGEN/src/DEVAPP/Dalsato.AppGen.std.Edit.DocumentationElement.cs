using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

using DALSATO.APPGEN.STD;

namespace DALSATO.DEVAPP
{
	/// <summary>
	/// Editor pour les documents de l'application. La méthode unique est EditValue.
	/// </summary>
    public class DocumentationEdtor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Lance la fenêtre d'édition d'un texte (la javaDoc de l'élément sélectionné).
        /// </summary>
        /// <param name="context">Context, fourni par l'appel</param>
        /// <param name="provider">Provider, fourni par l'appel</param>
        /// <param name="v">La valeur initiale du texte</param>
        /// <returns>La nouvelle valeur du texte, mis à jour en sortie</returns>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object v)
        {
            // Without an instance, a provider or the editor service, the value comes back
            // unchanged and no dialog opens.
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    DocoEditorForm f = new DocoEditorForm();
                    // The value is expected to be a DocumentationElement or null; any other type
                    // throws here.
                    DocumentationElement de = (DocumentationElement)v;
                    if (de == null || de.Value == null)
                    {
                        f.EditText = "";
                    }
                    else
                    {
                        f.EditText = de.Value;
                    }

                    // Only OK changes the value; a cancelled dialog leaves v as the element passed
                    // in.
                    if (edSvc.ShowDialog(f) == System.Windows.Forms.DialogResult.OK)
                    {
                        // An empty text clears the property to null rather than storing an element
                        // with an empty value.
                        if (f.EditText == null || f.EditText.Length == 0)
                        {
                            v = null;
                        }
                        else
                        {
                            // A new element is built instead of changing the old one, so the grid
                            // sees a different object.
                            de = new DocumentationElement();
                            de.Value = f.EditText;
                            v = de;
                        }
                    }

                    //Notifie le controleur que la valeur associé a le champ de la propriété a changé (si non null)
                    if (Editor.notify != null)
                    {
                        // The controller is notified even when the dialog was cancelled, with the
                        // value left unchanged.
                        Editor.notify.NotifyChange(v);
                    }
                }
            }
            return v;
        }

        /// <summary>
        /// Retourne Modal pour une application Window puisqu'on a une fenêtre d'édition
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal style makes the grid show the ellipsis button that opens the dialog.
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
