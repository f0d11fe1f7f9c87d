// Stand-in for Unity's TextAsset (engine not available here).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }

        public override string ToString()
        {
            return content;
        }
    }
}
