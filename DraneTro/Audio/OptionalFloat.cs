/*
 * A float with a has-value flag; when unset, it reads as 0.
 */
using System;

namespace DraneTro.Audio {
    [Serializable]
    public struct OptionalFloat {
        public bool hasValue;
        public float value;

        public float valueOrDefault => hasValue ? value : 0f;
    }
}
