/*
 * Shows the opponent-search screen with an elapsed-seconds counter and a cancel button that
 * forwards to the model's onCancel callback. The counter lives in the view, not the model. It
 * restarts at 0 each time a model is set, and its timer is disposed when the model is reset.
 */
using System;
using DraneTro;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.pvpSearchOpponent
{
    public class PvpSearchOpponentView : UIAnimatedView<IPvpSearchOpponent>
    {
        [Header("Texts"), SerializeField, NotNull]
		TMP_Text m_timerText = null;

		[Header("Buttons"), SerializeField, NotNull]
		Button m_cancelButton = null;

        protected override void Awake()
        {
            m_cancelButton.Click(() => model.onCancel);
        }

        IMutableAtom<int> m_seconds        = Atom.Value(0);
        Timer             m_timer;

        protected override void DidModelSet()
        {
            base.DidModelSet();
            m_seconds.value = 0;
            // Adds one to m_seconds every 1.0 s until WillModelReset disposes the timer. Render
            // shows the current count as text.
            m_timer = Timer.RunPeriodic(1.0f, () => m_seconds.value++);
        }

        protected override void WillModelReset()
        {
            base.WillModelReset();
            m_timer.Dispose();
        }

        protected override void Render()
        {
            base.Render();
            m_timerText.text = m_seconds.value.ToString();
        }
    }

    public class PvpSearchOpponent : IPvpSearchOpponent
    {
        public Action onCancel { get; private set; }

        public PvpSearchOpponent(Action onCancel)
        {
            this.onCancel = onCancel;
        }
    }
}
