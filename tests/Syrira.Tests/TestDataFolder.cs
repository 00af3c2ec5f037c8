using Syrira.Infra.CommonUtilities;
using System;
using System.IO;

namespace Syrira.Tests
{
    /// <summary>
    /// Points the data root at one folder of this test run, before any singleton reads it.
    /// </summary>
    internal static class TestDataFolder
    {
        internal static readonly string Root = CreateRoot();

        private static string CreateRoot()
        {
            var root = Path.Combine(Path.GetTempPath(), "SyriraTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            SyriraPathExtensions.DataRootFolder = root;
            return root;
        }
    }
}
