/*
 * Wires three category context-menu items when the window loads. Two of them act on the currently
 * selected category tab: one checks every toggle in it, and one clears every toggle in it. The
 * third clears toggles across every tab in the tab control. Each one finds the toggles through
 * SelectedCategoriesPanel, which expects a tab's content to be a ScrollViewer that holds a
 * WrapPanel. Any tab laid out differently is silently skipped.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.A_PredictionProfile
{
    class Welcome_PredictionProfile_PredictionCategories_GeneralContextMenu_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {

            // This acts only on the tab selected at click time. If no TabItem is selected, or its
            // layout doesn't match, the click does nothing.
            W.Welcome_PredictionProfile_PredictionCategories_ContextMenu_SelectAllInGroup_MenuItem.Click += (sender, args) =>
            {
                TabItem selectedTabItem = W.Welcome_PredictionProfile_PredictionCategories_EntireTabControl.SelectedItem as TabItem;
                WrapPanel selectedCategoriesWrapPanel = SelectedCategoriesPanel(selectedTabItem);
                if (selectedCategoriesWrapPanel != null)
                {
                    foreach (object visualChild in selectedCategoriesWrapPanel.Children)
                    {
                        // Children that are not ToggleButtons, such as headers placed in the same
                        // panel, are skipped.
                        ToggleButton toggleButton = visualChild as ToggleButton;
                        if (toggleButton != null)
                        {
                            // The nullable comparison matches only false, so a toggle in the
                            // indeterminate (null) state is left as it is.
                            if (toggleButton.IsChecked == false)
                            {
                                toggleButton.IsChecked = true;
                            }
                        }
                    }
                }
            };

            W.Welcome_PredictionProfile_PredictionCategories_ContextMenu_ClearSelectedInGroup_MenuItem.Click += (sender, args) =>
            {
                TabItem selectedTabItem = W.Welcome_PredictionProfile_PredictionCategories_EntireTabControl.SelectedItem as TabItem;
                WrapPanel selectedCategoriesWrapPanel = SelectedCategoriesPanel(selectedTabItem);
                if (selectedCategoriesWrapPanel != null)
                {
                    foreach (object visualChild in selectedCategoriesWrapPanel.Children)
                    {
                        ToggleButton toggleButton = visualChild as ToggleButton;
                        if (toggleButton != null)
                        {
                            // Only toggles that are exactly true are cleared, so indeterminate
                            // toggles stay null here too.
                            if (toggleButton.IsChecked == true)
                            {
                                toggleButton.IsChecked = false;
                            }
                        }
                    }
                }
            };


            // Unlike the two items above, this walks every TabItem in the tab control, whichever
            // one is selected. Items that are not TabItems are ignored.
            W.Welcome_PredictionProfile_PredictionCategories_ContextMenu_ClearAllCategories_MenuItem.Click += (sender, args) =>
            {
                foreach (object item in W.Welcome_PredictionProfile_PredictionCategories_EntireTabControl.Items)
                {
                    TabItem tabItem = item as TabItem;
                    if (tabItem != null)
                    {
                        WrapPanel selectedCategoriesWrapPanel = SelectedCategoriesPanel(tabItem);
                        if (selectedCategoriesWrapPanel != null)
                        {
                            foreach (object visualChild in selectedCategoriesWrapPanel.Children)
                            {
                                ToggleButton toggleButton = visualChild as ToggleButton;
                                if (toggleButton != null)
                                {
                                    if (toggleButton.IsChecked == true)
                                    {
                                        toggleButton.IsChecked = false;
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// This returns null for a null tab, for content that isn't a ScrollViewer, or for a
        /// ScrollViewer whose content isn't a WrapPanel. Callers treat null as meaning there is
        /// nothing to change.
        /// </summary>
        private WrapPanel SelectedCategoriesPanel(TabItem tabItem)
        {
            if (tabItem == null)
            {
                return null;
            }
            
            ScrollViewer categoriesScrollViewer = tabItem.Content as ScrollViewer;
            if (categoriesScrollViewer == null)
            {
                return null;
            }
            WrapPanel categoriesWrapPanel = categoriesScrollViewer.Content as WrapPanel;
            return categoriesWrapPanel;
        }

        internal override void WireOnClosed()
        {
        }
    }
}
