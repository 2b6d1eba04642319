namespace Retailer.Properties
{
    /// <summary>
    /// The images of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Retailer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap check
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("check", resourceCulture); }
        }

        internal static System.Drawing.Bitmap cross
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("cross", resourceCulture); }
        }

        internal static System.Drawing.Bitmap main_black_logo_registered_v2_2_with_Pyramid_2x_1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("main_black_logo_registered_v2_2_with_Pyramid_2x_1", resourceCulture); }
        }
    }
}
