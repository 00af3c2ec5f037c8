namespace Syrira.Infra.CommonUtilities
{
    public enum SyriraDatabase
    {
        /// <summary>
        /// The member name becomes the file name: LinkDatabase gives LinkDatabase.db under
        /// Databases.
        /// </summary>
        LinkDatabase
    }
}
