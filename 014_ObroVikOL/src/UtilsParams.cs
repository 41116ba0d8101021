/*
 * Holds fixed identifier strings for one type library and three of its classes, all assigned in
 * the constructor. Each FULLNAME puts the library name and a dot before a literal that matches
 * that class's NAME.
 */
namespace ObroVik.OL
{
    public class UtilsParams
    {
        public string TypeLibrary_ID;
        public string TypeLibrary_NAME;

        public string UtilsTemplateGenerator_CLSID;
        public string UtilsTemplateGenerator_NAME;
        public string UtilsTemplateGenerator_FULLNAME;
        
        public string UtilsWizardGenerator_CLSID;
        public string UtilsWizardGenerator_NAME;
        public string UtilsWizardGenerator_FULLNAME;
        
        public string UtilsDTTools_CLSID;
        public string UtilsDTTools_NAME;
        public string UtilsDTTools_FULLNAME;

        /// <summary>
        /// The FULLNAME values are computed once here, so changing TypeLibrary_NAME afterwards
        /// leaves them unchanged.
        /// </summary>
        public UtilsParams()
        {
            TypeLibrary_ID = "{72BFD07A-68B1-4CB4-8FEA-3A597CB15727}";
            // This must be set before the FULLNAME lines, which read it.
            TypeLibrary_NAME = "ADXOLUtils";

            UtilsTemplateGenerator_CLSID = "{40761DA5-B1C6-4D6D-834B-405D298B569C}";
            UtilsTemplateGenerator_NAME = "ADXOLTemplateGenerator";
            // This yields "ADXOLUtils.ADXOLTemplateGenerator". The suffix is its own literal, so
            // editing the NAME line above does not change this value.
            UtilsTemplateGenerator_FULLNAME = TypeLibrary_NAME + ".ADXOLTemplateGenerator";

            UtilsWizardGenerator_CLSID = "{2ED3D537-18B3-4329-97EC-4711C007069D}";
            UtilsWizardGenerator_NAME = "VelbeNiaGenerator";
            UtilsWizardGenerator_FULLNAME = TypeLibrary_NAME + ".VelbeNiaGenerator";

            UtilsDTTools_CLSID = "{8E6C7B4D-D8D2-48C4-B8CC-E2EFF0FF5D37}";
            UtilsDTTools_NAME = "DTTools";
            UtilsDTTools_FULLNAME = TypeLibrary_NAME + ".DTTools";
        }
    }
}
