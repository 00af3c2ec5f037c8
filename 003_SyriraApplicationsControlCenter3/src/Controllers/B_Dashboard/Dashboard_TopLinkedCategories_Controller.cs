/*
 * Fills the dashboard's three typing-topic bars from linked-category data, falling back step by
 * step when the live data has too few entries. The data arrives as a JSON string: once from
 * PersonalStatisticsManager at initialization, then from its NewTopLinkedCategories event and from
 * OnDemandRefresh, each handed to SyncLinkedCategories through CrossThreadExecute. Live results
 * with at least three entries are shown and saved into the master configuration as the last known
 * linkage, which becomes the first fallback. Clicking the panel opens the prediction-categories
 * tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;


namespace Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard
{
    class Dashboard_TopLinkedCategories_Controller : AbsMainWindowController
    {
        #region [R1] Constants & Members



        #endregion




        #region [R1] External API's

        /// <summary>
        /// The minimum number of entries a source must have to be used; it is also the number of
        /// topic slots and the cap on fill passes.
        /// </summary>
        const int TOP_CATEGORIES_TO_SHOW = 3;

        internal override void WireOnInitialization()
        {
            SyncLinkedCategories(PersonalStatisticsManager.Instance.GetLinkedCategories());

            PersonalStatisticsManager.Instance.NewTopLinkedCategories += s =>
            {
                W.CrossThreadExecute(() => { SyncLinkedCategories(s); });
            };
        }

        #endregion




        #region [R1] UI Controls Synchronization

        void SyncLinkedCategories(string s)
        {
            // The panel is reset to full opacity with the prompt hidden, so each successful path
            // below starts from the undimmed state.
            W.Dashboard_TypingTopics_EntirePanel.Opacity = 1;
            W.Dashboard_TypingTopics_ClickHereToSelectCategories_TextBlock.Visibility = Visibility.Collapsed;


            // live linkage - show it and keep it as the last known one
            var regularData = s.JsonDeserialize<Dictionary<string, double>>();
            // For example, three entries such as {A:0.4, B:0.2, C:0.1} are shown and saved, while
            // two entries fall through to the saved copy.
            if (regularData != null && regularData.SafeCount() >= TOP_CATEGORIES_TO_SHOW)
            {
                ApplyLinkageResultsToUI(regularData);
                SaveLiveLinkage(regularData);
                return;
            }


            // go for temp
            var tempData = ConfigManager.Instance.Master.Dashboard_PersonalTypingTopics_DictionaryBetweenStringAndDouble;
            // The saved copy is only read here and never rewritten, so it keeps the last live
            // result that passed the three-entry check.
            if (tempData != null)
            {
                var tempLinkage = tempData.JsonDeserialize<Dictionary<string, double>>();
                if (tempLinkage.SafeAny() && tempLinkage.SafeCount() >= TOP_CATEGORIES_TO_SHOW)
                {
                    ApplyLinkageResultsToUI(tempLinkage);
                    return;
                }
            }


            // go for selected categories (building up)
            var rawCategories = ConfigManager.Instance.PredictionProfile.BuiltInCategories_SelectedCategories_ListOfStrings;
            // The third fallback uses the user's selected built-in categories, which carry no
            // linkage values and are shown with a value of 0 each.
            if (rawCategories.WithStringContent())
            {
                var parsedCategories = rawCategories.JsonDeserialize<List<string>>();
                if (parsedCategories.SafeCount() >= TOP_CATEGORIES_TO_SHOW)
                {
                    ShowCategoriesWithPartialLinkage(null, parsedCategories);
                    return;
                }
            }


            // no categories and no current linkage have been setup
            W.Dashboard_TypingTopics_EntirePanel.Opacity = 0.1;
            W.Dashboard_TypingTopics_ClickHereToSelectCategories_TextBlock.Visibility = Visibility.Visible;
        }

        void SaveLiveLinkage(Dictionary<string, double> repo)
        {
            var master = ConfigManager.Instance.Master;
            master.Dashboard_PersonalTypingTopics_DictionaryBetweenStringAndDouble = repo.JsonSerialize();
            ConfigManager.Instance.UpdateMaster(master, false);
        }

        /// <summary>
        /// Adds categories that are not yet keys, each with a value of 0, until three keys exist.
        /// The outer loop is capped at three passes, so a list with fewer than three distinct
        /// names, such as [a, a, b], ends with two keys instead of looping forever.
        /// </summary>
        void ShowCategoriesWithPartialLinkage(Dictionary<string, double> liveLinkage, List<string> categories)
        {
            if (liveLinkage == null)
                liveLinkage = new Dictionary<string, double>();


            var allowTries = 0;

            while (liveLinkage.Count < TOP_CATEGORIES_TO_SHOW)
            {
                var shuffledCategories = categories;

                foreach (var c in shuffledCategories)
                {
                    if (!liveLinkage.ContainsKey(c))
                        liveLinkage.Add(c, 0);

                    if (liveLinkage.Count >= TOP_CATEGORIES_TO_SHOW)
                        break;
                }

                allowTries++;
                if (allowTries >= TOP_CATEGORIES_TO_SHOW)
                    break;
            }

            ApplyLinkageResultsToUI(liveLinkage);
        }

        void ApplyLinkageResultsToUI(Dictionary<string, double> repo)
        {
            // Entries are sorted by value, highest first, and only the first three fill the topic
            // slots. Further entries are skipped, and unfilled slots keep their previous name and
            // value.
            var orderedList = repo.OrderByDescending(e => e.Value).ToList();
            var counter = 0;

            for (var i = 0; i < orderedList.Count; i++)
            {
                var linkedCategory = orderedList[i];
                var linkCategoryName = linkedCategory.Key;
                // Maps a value to a bar level of 50 plus half the value as a percentage: 0 gives
                // 50, 0.6 gives 80 and 1 gives 100.
                var linkPercent = 50 + (linkedCategory.Value / 2) * 100;

                if (counter == 0)
                {
                    W.Dashboard_TypingTopics_Topic1_Name.Text = linkCategoryName;
                    W.Dashboard_TypingTopics_Topic1_Value.Value = linkPercent;
                }

                if (counter == 1)
                {
                    W.Dashboard_TypingTopics_Topic2_Name.Text = linkCategoryName;
                    W.Dashboard_TypingTopics_Topic2_Value.Value = linkPercent;
                }

                if (counter == 2)
                {
                    W.Dashboard_TypingTopics_Topic3_Name.Text = linkCategoryName;
                    W.Dashboard_TypingTopics_Topic3_Value.Value = linkPercent;
                }

                counter++;
            }
        }

        #endregion




        #region [R1] Controls setup

        internal override void WireOnLoaded()
        {
            W.Dashboard_TypingTopics_EntireSquareButton.Click += (sender, args) => { OpenCategoriesScreen(); };
        }

        void OpenCategoriesScreen()
        {
            W.MainTab_PredictionProfile_TabItem.IsSelected = true;
            W.PredictionProfile_PredictionCategories_TabItem.IsSelected = true;
        }

        public void OnDemandRefresh()
        {
            // The WCF call runs on a worker thread, so the UI thread never waits for it; only the
            // answer is handed to the dispatcher.
            Task.Run(() =>
            {
                var data = AdapterPeripheralsWcfClient.Instance.Data_TopLinkedCategories();
                W.CrossThreadExecute(() => { SyncLinkedCategories(data); });
            });
        }

        #endregion


        internal override void WireOnClosed() { }
    }
}
