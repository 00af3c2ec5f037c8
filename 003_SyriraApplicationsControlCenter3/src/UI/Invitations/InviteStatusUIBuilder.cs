/*
 * Builds one centered horizontal row per invitation: a read-only text box showing the email and a
 * narrow label whose text and color come from the status. Any status other than Confirmed displays
 * as pending.
 */
using Syrira.Infra.CommonUtilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter3.UI.UI.Invitations
{
    internal static class InviteStatusUIBuilder
    {
        /// <summary>
        /// The window's resources must contain a "SyriraTextBox" style, because FindResource throws
        /// when the key is missing.
        /// </summary>
        internal static StackPanel BuildUI(this Window w, string email, SyriraInviteStatus status)
            => new StackPanel
			{
				Margin = new Thickness(20, 0, 0, 10),
				Orientation = Orientation.Horizontal,
				HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
				Children =
				{
					new TextBox
					{
						// Read-only lets the email be selected and copied but not edited.
						IsReadOnly = true,
						Style = (Style)w.FindResource("SyriraTextBox"),
						FontSize = 12,
						Foreground = new SolidColorBrush(Color.FromArgb(120, 255, 255, 255)),
						Height = 25,
						Width = 300,
						TextAlignment = System.Windows.TextAlignment.Center,
						Text = email
					},
					new TextBlock
					{
						Margin = new Thickness(10, -2, 0, 0),
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						Width = 55,
						Foreground = ToForeground(status),
						FontSize = 11,
						Text = ToStatusText(status)
					}
				}
			};

        internal static string ToStatusText(this SyriraInviteStatus status)
            => status == SyriraInviteStatus.Confirmed ? "confirmed" : "pending";

        /// <summary>
        /// Confirmed gets opaque blue; other statuses get white at alpha 136 of 255.
        /// </summary>
        internal static SolidColorBrush ToForeground(this SyriraInviteStatus status)
            => status == SyriraInviteStatus.Confirmed
            ? new SolidColorBrush(Color.FromRgb(27, 179, 251))
            : new SolidColorBrush(Color.FromArgb(136, 255, 255, 255));
	}
}
