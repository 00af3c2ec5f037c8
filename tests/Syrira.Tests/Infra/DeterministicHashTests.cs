using Syrira.Infra.CommonExtensions;
using Xunit;

namespace Syrira.Tests.Infra
{
    public class DeterministicHashTests
    {
        /// <summary>
        /// The Control Center started with /offline_code compares the code with the running copy's,
        /// so the hash must be a fixed function of the text: version 3.0 gives "00009" in every process.
        /// </summary>
        [Fact]
        public void OfflineActivationCodeHashIsFixedForTheSameTextAndDiffersForAnother()
        {
            Assert.Equal(1291790741, "00009".ToDeterministicHash());
            Assert.NotEqual("00009".ToDeterministicHash(), "90000".ToDeterministicHash());
        }
    }
}
