/*
 * For a reference field being edited, offers the names of the reference fields of the class it
 * points to. EditValue finds the class that holds the edited object through
 * Editor.FindClassContainingObject, then finds that object among the class's fields and reads its
 * ClassName. It looks up the class with that name in Editor.app.Class and lists that class's
 * ReferenceAppField names in a sorted drop-down. If any step finds nothing, the list opens empty
 * and the result is null.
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
	/// Editor pour les champs de référence de l'application. La méthode unique est EditValue.
	/// </summary>
    public class ReferenceFieldChooser : System.Drawing.Design.UITypeEditor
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
                    ///// On essai avec la class en cours (pour les champs en cours de création)
                    AppClass clIn = Editor.FindClassContainingObject(context.Instance);

                    // i is shared by both search loops, and each loop resets it to 0.
                    int i;
                    ReferenceAppField fr = null;
                    if (clIn != null && clIn.Field != null)
                    {
                        // Stops at the first field that is the very same object as
                        // context.Instance. The comparison is by reference because
                        // context.Instance is typed as object.
                        for (i = 0; i < clIn.Field.Length && fr == null; i++)
                        {
                            if (clIn.Field[i] == context.Instance)
                            {
                                fr = (ReferenceAppField)clIn.Field[i];
                            }
                        }
                    }
                    AppClass clOut = null;

                    // A null or empty ClassName skips the lookup. Example: with ClassName "Order",
                    // the loop stops at the first class named "Order", and that class's reference
                    // field names fill the list.
                    if (fr != null && fr.ClassName != null && fr.ClassName.Length > 0)
                    {
                        for (i = 0; i < Editor.app.Class.Length && clOut == null; i++)
                        {
                            if (Editor.app.Class[i].Name == fr.ClassName)
                            {
                                clOut = Editor.app.Class[i];
                            }
                        }
                    }
                    if (clOut != null && clOut.Field != null)
                    {
                        foreach (AppField f in clOut.Field)
                        {
                            // Only fields of type ReferenceAppField are offered; the other fields
                            // of the target class are left out.
                            if (f is ReferenceAppField)
                            {
                                l.Items.Add(f.Name);
                            }
                        }
                    }

                    // The handler is attached after preselecting, so this assignment cannot close
                    // the list before it is shown.
                    l.SelectedItem = v;
                    l.SelectedIndexChanged +=
                       new EventHandler(list_SelectedIndexChanged);
                    edSvc.DropDownControl(l);
                    v = l.SelectedItem;
                    // Items are field names, all strings, so the cast holds; an empty name becomes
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
        /// Kept between EditValue and the handler, which closes the drop-down on the first click.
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
