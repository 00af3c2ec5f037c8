using System;
using System.Runtime.InteropServices;
using System.Text;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class G3_OfficeMetadataUtility
    {
        #region Win32

        const int ASSOCF_OPEN_BYEXENAME = 0x00000002;
        const int ASSOCSTR_EXECUTABLE = 2;
        const int S_OK = 0;

        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        static extern int AssocQueryString(int flags, int str, string pszAssoc, string pszExtra, StringBuilder pszOut, ref uint pcchOut);

        #endregion Win32

        /// <summary>
        /// The full path of the office program the adapter works in, as the shell resolves the
        /// program's executable name (the registered application paths); null when it is not
        /// installed.
        /// </summary>
        public static string GetOfficeAdapterExecutablePath(AdapterName adapter)
        {
            var path = new StringBuilder(1024);
            uint length = (uint)path.Capacity;
            var result = AssocQueryString(ASSOCF_OPEN_BYEXENAME, ASSOCSTR_EXECUTABLE, ExecutableName(adapter), null, path, ref length);
            return result == S_OK ? path.ToString() : null;
        }

        static string ExecutableName(AdapterName adapter)
        {
            switch (adapter)
            {
                case AdapterName.Word:
                    return "winword.exe";
                default:
                    throw new ArgumentOutOfRangeException(nameof(adapter));
            }
        }
    }
}
