/*
 * Adapts the shared generator controller to custom templates. Each override runs the base
 * behaviour and hands the config's custom section to a separate UI helper. The constructor gives
 * the config a custom section when it has none, so the later calls never pass a null section.
 */
namespace DALSATO.APP {
    #region Using directives

    using System.Windows.Forms;

    using DALSATO.GEN;

    #endregion
	
    public class CustomGeneratorController : GeneratorController {

        private CustomGeneratorUI myForm = new CustomGeneratorUI();

        #region Constructors

        /// <summary>
        /// The base constructor stores cfg first, so the config this method fills in is the same
        /// object the controller keeps.
        /// </summary>
        public CustomGeneratorController (GeneratorConfig cfg) : base(cfg) {
            if (cfg.CustomGeneratorConfig == null) {
                cfg.CustomGeneratorConfig = new  CustomGeneratorConfig();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds no custom switches. Parsing is left to the base version.
        /// </summary>
        public override void ParseCommandLine(string[] args) { 
            base.ParseCommandLine(args); 
        }

        public override void SetConfigFields () {
            base.SetConfigFields();
            myForm.SetConfigFields(config.CustomGeneratorConfig);
        }
		
        public override void GetConfigFields() {
            base.GetConfigFields();
            myForm.GetConfigFields(config.CustomGeneratorConfig);
        }
		
        /// <summary>
        /// Removes the custom controls before the base ones, which is the reverse of the order in
        /// InitialiseForm.
        /// </summary>
        public override void RemoveForm (LayoutPanel leftpanel) {
            myForm. RemoveForm(leftpanel);
            base.RemoveForm(leftpanel);
        }
	
        public override void InitialiseForm(LayoutPanel leftpanel) {
            base.InitialiseForm(leftpanel);
            myForm.InitialiseForm(leftpanel);
        }

        #endregion
    }
}
