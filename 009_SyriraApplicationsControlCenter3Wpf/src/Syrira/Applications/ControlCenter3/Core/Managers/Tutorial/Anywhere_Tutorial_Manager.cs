using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// Plays the Anywhere stage: the native-apps sentence and its panel, then the bottom box and
    /// its sentence, then a prompt to Alt+click the demonstration field; that click plays the
    /// predictive typing in the field, after which the stage calls back.
    /// </summary>
    public class Anywhere_Tutorial_Manager
    {
        #region Timings (seconds)

        private const double PanelFade = 0.5;
        private const double BetweenBoxes = 1.0;
        private const double PromptBlink = 1.2;
        private const double BeforeCompleted = 1.5;

        #endregion

        private readonly AnywhereMotionRepository repository;
        private Action completed;

        private Anywhere_Tutorial_Manager(AnywhereMotionRepository repository)
        {
            this.repository = repository;
        }

        public static Anywhere_Tutorial_Manager Create(AnywhereMotionRepository repository)
        {
            return new Anywhere_Tutorial_Manager(repository);
        }

        #region Steps

        public void Run(Action completed)
        {
            this.completed = completed;
            this.repository.NativeApps_WrapPanel.Opacity = 0;
            this.repository.Anywhere_EntireBottomBorderBox.Opacity = 0;
            this.repository.Anywhere_AltClickWrappingCanvas.Visibility = Visibility.Collapsed;
            this.repository.NativeApps_Sentence.Run(
                () => this.repository.NativeApps_WrapPanel.FadeIn(PanelFade, this.ShowBottomBox),
                "Syrira will ", "automatically ", "offer predictions in native apps.");
        }

        private void ShowBottomBox()
        {
            this.repository.DelayBlock.FadeIn(BetweenBoxes, () => this.repository.Anywhere_EntireBottomBorderBox.FadeIn(PanelFade, () =>
                this.repository.Anywhere_Sentence.Run(this.PromptForAltClick,
                    "In other applications, ", "hold the Alt key ", "and ", "click ", "on the target input field.")));
        }

        private void PromptForAltClick()
        {
            this.repository.Anywhere_AltClickPromptBorder.Child = new TextBlock { Text = "Hold Alt and click here" };
            this.repository.Anywhere_AltClickWrappingCanvas.Visibility = Visibility.Visible;
            this.repository.Anywhere_AltClickPromptBorder.Blink(PromptBlink);
            this.repository.ListenerWindow.PreviewMouseLeftButtonDown += this.ListenerWindow_PreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// Only a click with Alt held on the demonstration field (the prompt lies in it) counts,
        /// as Anywhere itself is activated by an Alt+click on an input field.
        /// </summary>
        private void ListenerWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Alt) == 0 || !this.repository.Anywhere_PredictiveTypingBorder.IsMouseOver) return;
            e.Handled = true;
            this.repository.ListenerWindow.PreviewMouseLeftButtonDown -= this.ListenerWindow_PreviewMouseLeftButtonDown;
            this.repository.Anywhere_AltClickPromptBorder.StopBlinking();
            this.repository.Anywhere_AltClickWrappingCanvas.Visibility = Visibility.Collapsed;
            this.repository.PredictiveTypingMotion.Run("You can enjoy predictive typing in ", "any application.",
                () => this.repository.DelayBlock.FadeIn(BeforeCompleted, () => this.completed()));
        }

        #endregion
    }
}
