using Microsoft.Win32;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InputLanguages;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using Xunit;

namespace Syrira.Tests.ControlCenterData
{
    public class LanguagesAndPresenterTests
    {
        /// <summary>
        /// The system's input languages are read from a registry key of the test's own, named by
        /// the setting, so the user's real keyboard layouts are never touched.
        /// </summary>
        [Fact]
        public void AddingAnInputLanguage_RaisesTheExternalChangeOnce_AndItIsSupportedAndSelected()
        {
            var root = TestDataFolder.Root;
            // A new subkey per run means no earlier run's layouts are seen. The finally block
            // removes it.
            var keyPath = @"Software\SyriraTests\" + Guid.NewGuid().ToString("N");
            // This is set before the first sync so the manager reads the test's key instead of the
            // user's layouts.
            Environment.SetEnvironmentVariable("SyriraInputLanguagesRegistryKey", keyPath);
            // The user switched English off and never chose for French.
            var profile = ConfigManager.Instance.PredictionProfile;
            profile.SelectedLanguages_DictionaryBetweenStringAndBool = "{\"eng\":false}";
            ConfigManager.Instance.UpdatePredictionProfile(profile, false);
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(keyPath))
                {
                    key.SetValue("1", "00000409");
                    key.SetValue("2", "00000411");
                    var changes = 0;
                    LanguagesManager.Instance.DetectedExternalAdditionOrRemovalOfInputLanguages += () => changes++;
                    // The handler is attached before this sync, yet only one change is expected in
                    // all. So taking in the first two layouts must raise nothing.
                    LanguagesManager.Instance.SyncLanguagesState();

                    key.SetValue("3", "0000040c");
                    LanguagesManager.Instance.SyncLanguagesState();
                    // A sync that finds no change must not raise the event again.
                    LanguagesManager.Instance.SyncLanguagesState();
                    Assert.Equal(1, changes);
                }

                var state = LanguagesManager.Instance.GetLanguagesState().ToDictionary(e => e.Language3Iso);
                Assert.Equal(new[] { "eng", "fra", "jpn" }, state.Keys.OrderBy(e => e));
                Assert.True(state["fra"].IsSupported && state["fra"].IsSelected);
                Assert.False(state["eng"].IsSelected);
                Assert.Equal("French", state["fra"].LanguageFriendlyName);
                Assert.False(state["jpn"].IsSupported || state["jpn"].IsSelected);
                // Languages that can be added leave out the installed ones, so German is offered
                // and English is not.
                var canBeAdded = LanguagesManager.Instance.GetSupportedLanguages3IsoList().ToList();
                Assert.Contains("deu", canBeAdded);
                Assert.DoesNotContain("eng", canBeAdded);
            }
            finally
            {
                // Passing false means no error if the subkey was never created.
                Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
                Environment.SetEnvironmentVariable("SyriraInputLanguagesRegistryKey", null);
            }
        }

        [Fact]
        public void ASuggestionSentToThePresenterEndpoint_ReachesTheRegisteredHandler_AndNullMeansHide()
        {
            var received = new BlockingCollection<SuggestionPresentorRequest>();
            // A null request asks the presenter to hide. It is turned into a "hide" marker so the
            // test can tell it apart and check the order of arrival.
            SuggestionPresentorManager.Instance.SuggestionRequestHandler = r => received.Add(r ?? new SuggestionPresentorRequest { Content_TextToPresent = "hide" });
            SuggestionPresentorManager.Instance.Start();
            // The client uses an unsecured TCP binding at the address the manager publishes.
            var factory = new ChannelFactory<ISuggestionPresentorService>(new NetTcpBinding(SecurityMode.None), SuggestionPresentorManager.NetTcpAddress());
            try
            {
                var engine = factory.CreateChannel();
                engine.PresentSuggestion(new SuggestionPresentorRequest { Content_TextToPresent = "tomorrow", Window_Left_Wpf = 120, Font_FontSize_Wpf = 14 });
                engine.PresentSuggestion(null);

                SuggestionPresentorRequest request;
                // Delivery may happen on another thread, so each take waits up to 20 s. Requests
                // come out in the order they were sent.
                Assert.True(received.TryTake(out request, TimeSpan.FromSeconds(20)));
                Assert.Equal("tomorrow", request.Content_TextToPresent);
                Assert.Equal(120, request.Window_Left_Wpf);
                Assert.Equal(14, request.Font_FontSize_Wpf);
                Assert.True(received.TryTake(out request, TimeSpan.FromSeconds(20)));
                Assert.Equal("hide", request.Content_TextToPresent);
                ((IClientChannel)engine).Close();
            }
            finally
            {
                // Abort, unlike Close, does not throw on a faulted factory, so it cannot hide a
                // failed assertion.
                factory.Abort();
                SuggestionPresentorManager.Instance.Shutdown();
                // The singleton keeps its handler, so it is cleared before later tests run.
                SuggestionPresentorManager.Instance.SuggestionRequestHandler = null;
            }
        }
    }
}
