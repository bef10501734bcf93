/*
 * Plays the component's audio player each time the attached UI element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DraneTro.Audio {

    public class ButtonClickAudio : AudioPlayerComponent, IPointerClickHandler {

        public void OnPointerClick(PointerEventData eventData) {
            m_player.Play();
        }
    }
}
