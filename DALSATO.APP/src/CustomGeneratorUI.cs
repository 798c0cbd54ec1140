/*
 * Supplies the hooks the custom controller calls for its config section and panel. Every method
 * here has an empty body, so these calls change neither the config nor the panel.
 */
namespace DALSATO.APP {
    using DALSATO.GEN;
    using System.Windows.Forms;

    #region Custom Generator UI

    internal class CustomGeneratorUI {

        internal void SetConfigFields (CustomGeneratorConfig config) { }

        internal void GetConfigFields (CustomGeneratorConfig config) { }

        internal void RemoveForm(LayoutPanel panel) { }

        internal void InitialiseForm (LayoutPanel panel) { }
    }

    #endregion
}
