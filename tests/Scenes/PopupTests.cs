/*
 * Checks the popup scenes pushed over the booted app: alert answers and when Back may close an
 * alert, the input box passing its text on, the name box validating and storing the name, and the
 * credits closing on Back. Answers and texts are collected in lists and compared in order at the
 * end of each test.
 */
using System.Collections.Generic;
using Assets.game.scenes;
using Assets.game.scenes.alertBox;
using Assets.game.scenes.authors;
using Assets.game.views.alertBox;
using Assets.game.views.authors;
using Xunit;

namespace Tests.Scenes {
    public class PopupTests : BootedTest {
        [Fact]
        public void AlertAnswersWithItsButtonAndBackClosesItOnlyWhenCancellable() {
            var answers = new List<AlertButton>();
            // Each alert's answer is appended in turn, so the final list records all four alerts
            // in order.
            router.Alert("Quit?", "Sure?", false, "Yes", "No").Then(answers.Add);
            var view = View<AlertBoxView>();
            Assert.Equal("Sure?", view.m_message.text);
            Tap(view.m_positiveButton);
            router.Alert("Quit?", "Sure?", false, "Yes", "No").Then(answers.Add);
            Tap(View<AlertBoxView>().m_negativeButton);

            router.Alert("Note", "Read me", false, "OK", null).Then(answers.Add);
            view = View<AlertBoxView>();
            Assert.False(view.m_negativeButton.gameObject.activeSelf);
            // On an alert that cannot be cancelled, neither Back nor the close button closes it.
            // The same view stays until the positive button answers.
            Back();
            Tap(view.m_closeButton);
            Assert.Same(view, View<AlertBoxView>());
            Tap(view.m_positiveButton);

            router.Alert("Note", "Read me", true, "OK", null).Then(answers.Add);
            // On a cancellable alert, Back closes it and answers AlertButton.Close.
            Back();
            Assert.Null(View<AlertBoxView>());
            Assert.Equal(new[] { AlertButton.Positive, AlertButton.Negative, AlertButton.Positive, AlertButton.Close }, answers);
        }

        [Fact]
        public void InputBoxHandsTheTypedTextToEitherButton() {
            var texts = new List<string>();
            // The callback gets the current input text whichever button is pressed.
            router.PushScene(() => new AlertInputBoxScene("Code", "Enter it", "", "first", "OK", "Skip", texts.Add), true);
            var view = View<AlertInputBoxView>();
            Assert.Equal("first", view.m_input.text);
            view.m_input.text = "typed";
            Tap(view.m_positiveButton);
            view.m_input.text = "again";
            // Back passes no text. Only the negative tap after it adds "again".
            Back();
            Tap(view.m_negativeButton);
            Assert.Equal(new[] { "typed", "again" }, texts);
        }

        [Fact]
        public void NameBoxStoresTheValidatedName() {
            router.NameInputAlert();
            var view = View<AlertInputBoxView>();
            Assert.Equal(account.userName.value, view.m_input.text);
            // One frame of validation removes the "!?", leaving "Bob 7".
            view.m_input.text = "Bob!? 7";
            Frames(1);
            Assert.Equal("Bob 7", view.m_input.text);
            Tap(view.m_positiveButton);
            Assert.Equal("Bob 7", account.userName.value);
            Assert.Null(View<AlertInputBoxView>());
        }

        [Fact]
        public void NameBoxKeepsTheNameWhenTheTextValidatesToNothing() {
            router.NameInputAlert();
            var view = View<AlertInputBoxView>();
            // Text that validates to nothing leaves the stored name at "Player".
            view.m_input.text = " !? ";
            Frames(1);
            Tap(view.m_positiveButton);
            Assert.Equal("Player", account.userName.value);
        }

        [Fact]
        public void CreditsLeaveOnBack() {
            router.PushScene(() => new AuthorsScene(), false);
            // The authors scene shows a back header, and Escape pops it.
            Assert.True(router.activeScene.header.back);
            Assert.NotNull(View<AuthorsView>());
            Back();
            Assert.Null(View<AuthorsView>());
        }
    }
}
