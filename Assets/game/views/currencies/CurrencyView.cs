using DraneTro;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.currencies
{
    /// <summary>
    /// Currency counter. A simulated gain flies as particles that end one by one, at most
    /// MaxParticles of them; the model's owner moves the shown value.
    /// </summary>
    public class CurrencyView : UIAnimatedView<CurrencyModel>
    {
        private const int MaxParticles = 10;
        private const float ParticleSeconds = 0.05f;

        public TMP_Text m_value;
        public Button m_button;

        protected override void Awake()
        {
            base.Awake();
            m_button.Click(() => model.onClick);
        }

        protected override void Render()
        {
            base.Render();
            m_value.text = model.value.value.ToString();
        }

        /// <summary>
        /// The particles run on a timer, so they also end while the counter is hidden.
        /// </summary>
        public void Simulate(int amount, Vector3 point, CurrencyPositionType type)
        {
            var particles = Mathf.Min(amount, MaxParticles);
            var model = this.model;
            Timer timer = null;
            timer = Timer.RunPeriodic(ParticleSeconds, () =>
            {
                if (particles-- > 0)
                {
                    model.onParticleDestroyed.TryInvoke();
                    return;
                }
                timer.Dispose();
                model.onParticlesStop.TryInvoke();
            });
        }
    }
}
