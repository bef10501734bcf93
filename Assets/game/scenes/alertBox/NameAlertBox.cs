/*
 * Asks the player for a user name, using the shared input alert view with localized texts. For a
 * supplied value the input atom's function returns the account's ValidateUserName result, and
 * otherwise it returns the account's current user name. The OK button saves the field's value with
 * SetUserName and then calls the callback, while the other button only calls the callback. The
 * back key is ignored, so one of the two buttons must be used.
 */
using System;
using DraneTro.Async;
using Assets.game.views.alertBox;
using Assets.game.logic.account;
using DraneTro.Unity;
using static DraneTro.Localization.StaticImport;

namespace Assets.game.scenes.alertBox
{
    internal class NameAlertBox : SingleViewScene<AlertInputBoxView, IAlertInputBoxModel>
    {
        private IMutableAtom<string> m_input;
        private readonly IAccount m_account = Locator.Resolve<IAccount>();

        public NameAlertBox(Action callback = null)
        {
            m_input = Atom.New<string>((next) => next.hasValue ? m_account.ValidateUserName(next.value) : m_account.userName.value);
            CreateView(Defines.UI.AlertInputBox, new AlertInputBoxModel
            {
                title         = Atom.Func(() => L("USERNAME_POPUP_TITLE")),
                message       = Atom.Func(() => L("USERNAME_POPUP_MESSAGE")),
                subMessage    = Atom.Func(() => L("USERNAME_POPUP_SUBMESSAGE")),
                input         = m_input,
                positive      = new AlertBoxButtonModel { text = Atom.Func(() => L("USERNAME_POPUP_OK")), onClick = () => { m_account.SetUserName(m_input.value); callback?.Invoke(); } },
                negative      = new AlertBoxButtonModel { text = Atom.Func(() => L("USERNAME_POPUP_NO")), onClick = () => callback?.Invoke() }
            });
        }

        //--------------------------------------------------------------------------------------------------------------

        protected override void OnBack()
        {
            // no cancellable
        }
    }
}
