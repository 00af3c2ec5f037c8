namespace Syrira.Applications.ControlCenter3.UI.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx, written out because the SDK build does not
    /// generate it.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceManager;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new global::System.Resources.ResourceManager("Syrira.Applications.ControlCenter3.UI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// The notification sound (a short silent placeholder until the real sound is added).
        /// </summary>
        internal static global::System.IO.UnmanagedMemoryStream RentarexSoundEffect
        {
            get { return ResourceManager.GetStream("RentarexSoundEffect"); }
        }
    }
}
