/*
 * Holds a sound's name, given once through the constructor.
 */
namespace Audio {
    public class SoundData {
        public string SoundName;
        public SoundData(string name) {
            SoundName = name;
        }
    }
}
