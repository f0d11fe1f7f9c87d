/*
 * Plain holder for a Unity AudioClip reference, with no behaviour of its own.
 */
using UnityEngine;

namespace Audio {
    public class SoundClip {
        public AudioClip Clip;
    }
}
