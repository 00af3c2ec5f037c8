using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation
{
    /// <summary>
    /// Records how far the user went through the first-run experience, in
    /// PostInstallationExperience.json of the Installation data folder.
    /// </summary>
    public class PostInstallationExperienceMonitor
    {
        public static volatile PostInstallationExperienceMonitor Instance = new PostInstallationExperienceMonitor();

        private readonly object experienceLock = new object();

        private PostInstallationExperienceMonitor()
        {
        }

        private class PostInstallationExperience
        {
            public bool ClickedOnPrivacyPolicy { get; set; }
            public int CategoriesSelected { get; set; }
            public int PredictiveTypingStagesCompleted { get; set; }
            public int AnywhereStagesCompleted { get; set; }
            public DateTime LastStepUtc { get; set; }
        }

        public void MarkClickedOnPrivacyPolicy()
        {
            Record(experience => experience.ClickedOnPrivacyPolicy = true);
        }

        public void SetCategoriesSelected(int count)
        {
            Record(experience => experience.CategoriesSelected = count);
        }

        public void Tutorial_CompletedPredictiveTypingStage()
        {
            Record(experience => experience.PredictiveTypingStagesCompleted++);
        }

        public void Tutorial_CompletedAnywhereStage()
        {
            Record(experience => experience.AnywhereStagesCompleted++);
        }

        private PostInstallationExperience RecordedExperience()
        {
            lock (experienceLock)
            {
                var path = ExperienceFilePath();
                return (File.Exists(path) ? File.ReadAllText(path).JsonDeserialize<PostInstallationExperience>() : null) ?? new PostInstallationExperience();
            }
        }

        private void Record(Action<PostInstallationExperience> step)
        {
            lock (experienceLock)
            {
                var experience = RecordedExperience();
                step(experience);
                experience.LastStepUtc = DateTime.UtcNow;
                File.WriteAllText(ExperienceFilePath(), experience.JsonSerialize());
            }
        }

        private static string ExperienceFilePath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Installation"), "PostInstallationExperience.json");
        }
    }
}
