/*
 * Plays an embedded notification sound at most once per five-second window, through one shared
 * static instance.
 */
using Syrira.Infra.CommonExtensions;
using System;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.C_Interface
{
    class NotificationSoundPlayer
    {
        private NotificationSoundPlayer() { }
        internal static volatile NotificationSoundPlayer Instance = new NotificationSoundPlayer();

        private const double MIN_SECONDS_BETWEEN_PLAYS = 5;
        /// <summary>
        /// Starts at construction time, so the first request is measured against when the instance
        /// was created.
        /// </summary>
        private DateTime m_LastTimePlayed = DateTime.Now; 

        private object m_Lock = new object();   

        private System.Media.SoundPlayer SoundPlayer
        { get; set; } = new System.Media.SoundPlayer(Properties.Resources.RentarexSoundEffect);

        internal void PlaySoundNotification()
        {
            // The lock makes the elapsed-time check and the timestamp update one step, so two
            // callers arriving together cannot both play.
            lock (m_Lock)
            {
                double secondsSinceLastPlay = m_LastTimePlayed.RelativeToNow().TotalSeconds;

                if (secondsSinceLastPlay > MIN_SECONDS_BETWEEN_PLAYS)
                {
                    m_LastTimePlayed = DateTime.Now;
                    SoundPlayer.Play();
                }
            }
        }
    }
}
