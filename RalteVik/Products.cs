/*
 * Product identifiers kept as lowercase compile-time string constants, so they can be used without
 * creating an instance.
 */
namespace RalteVik
{

    internal class Products
    {
        internal const string DBX_to_PST_Wizard = "dbxtopstwizard";
        internal const string DXL_to_PST_Wizard = "dxltopstwizard";
        internal const string EML_to_PST_Wizard = "emltopstwizard";
        internal const string MBOX_to_PST_Wizard = "mboxtopstwizard";
        internal const string MSG_to_PST_Wizard = "msgtopstwizard";

        public Products()
        {
        }
    }
}
