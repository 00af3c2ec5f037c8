using System;
using System.Collections.Generic;
using System.Linq;

using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InputLanguages;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Startup.Initializers
{
	/// <summary>
	/// Input languages added to or removed from the system while the Control Center was closed
	/// reach the prediction profile at start, as the languages page does for a change made while it
	/// runs.
	/// </summary>
	internal class DetectedLanguages_Initializer
	{
		#region Fields

		internal static volatile DetectedLanguages_Initializer Instance = new DetectedLanguages_Initializer();

		#endregion

		#region Construction

		private DetectedLanguages_Initializer() { }

		#endregion

		#region Internal Methods

		internal void Initialize()
		{
			// The first sync records the system's languages, which later syncs compare against.
			LanguagesManager.Instance.SyncLanguagesState();

			var detectedSelection = LanguagesManager.Instance.GetLanguagesState().Where(e => e.IsSupported).ToDictionary(e => e.Language3Iso, e => e.IsSelected);
			var predictionProfile = ConfigManager.Instance.PredictionProfile;
			var storedSelection = predictionProfile.SelectedLanguages_DictionaryBetweenStringAndBool.JsonDeserialize<Dictionary<String, Boolean>>() ?? new Dictionary<String, Boolean>();

			if (storedSelection.Count == detectedSelection.Count && !detectedSelection.Except(storedSelection).Any()) return;

			// Written before the corpus sync, so the central service reads the new selection.
			predictionProfile.SelectedLanguages_DictionaryBetweenStringAndBool = detectedSelection.JsonSerialize();
			ConfigManager.Instance.UpdatePredictionProfile(predictionProfile, false);
			AdapterPeripheralsWcfClient.Instance.Services_SyncCorpusWithLanguageSettings(false);
		}

		#endregion
	}
}
