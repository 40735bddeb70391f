namespace LanneTo.Properties
{
    /// <summary>
    /// The plug-in's images, read from Resources.resx. The art files are blank placeholders.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("LanneTo.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon valvivellcon => (System.Drawing.Icon)ResourceManager.GetObject("valvivellcon");

        internal static System.Drawing.Bitmap Valvivel_Software_Logo_18 => (System.Drawing.Bitmap)ResourceManager.GetObject("Valvivel_Software_Logo_18");
    }
}
