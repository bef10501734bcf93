/*
 * Drives an audio event from a button tap through group muting. The tapped click plays at full
 * volume, and muting its tag group fades it to silence and stops it. The muted state survives a
 * fresh Init until the group is unmuted.
 */
using System;
using DraneTro.Audio;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
    public class AudioTests : TestBase {
        [Fact]
        public void ClickPlaysAndMutingItsGroupFadesOutAndPersists() {
            var click = ScriptableObject.CreateInstance<SimpleAudioEvent>();
            click.name = "click";
            // The JSON puts the event in the "sound" group and gives it a 0.5 s out transition,
            // which the fade below depends on.
            JsonUtility.FromJsonOverwrite("{\"m_tag\":\"sound\",\"m_outTransition\":{\"hasValue\":true,\"value\":0.5}}", click);
            Audio.Init(new AudioEvent[] { click });
            Assert.False(Audio.isGroupMuted(""));
            var button = new GameObject("button");
            button.AddComponent<ButtonClickAudio>().m_audioEvent = click;
            Host.Tap(button);
            var source = Audio.GetPlayer("click").source;
            Frames(1);
            Assert.True(source.isPlaying);
            Assert.Equal(1f, source.volume);

            Audio.SetGroupMuted("sound", true);
            Frames(1);
            // The asserted 0.8 after one frame and 0 after five fit 0.1 s frames, each taking 0.2
            // of volume across the 0.5 s fade.
            Assert.Equal(0.8f, source.volume, 3);
            Frames(4);
            Assert.Equal(0f, source.volume);
            Assert.False(source.isPlaying);
            // Running Init again does not clear the mute; it reads back as set until SetGroupMuted
            // turns it off.
            Audio.Init(new AudioEvent[] { click });
            Assert.True(Audio.isGroupMuted("sound"));
            Audio.SetGroupMuted("sound", false);
            Audio.Init(new AudioEvent[] { click });
            Assert.False(Audio.isGroupMuted("sound"));
            Assert.False(Audio.isGroupMuted(""));
            Assert.Throws<ArgumentOutOfRangeException>(() => Audio.GetPlayer("missing"));
        }
    }
}
