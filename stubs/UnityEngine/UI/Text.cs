// Stand-in for UnityEngine.UI.Text (UI text with an estimated preferred size), written from what src/ calls.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        public int fontSize = 14;

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                ContentSizeFitter fitter = GetComponent<ContentSizeFitter>();
                if (fitter != null)
                {
                    fitter.Fit();
                }
            }
        }

        /// <summary>
        /// Sizes are estimated rather than measured: each character is half the font size wide and
        /// each line is 1.2 times the font size tall. For example, "ab\ncde" at size 14 is 3 × 7 =
        /// 21 wide. Unity measures the font's real glyphs instead.
        /// </summary>
        private float CharWidth
        {
            get { return fontSize * 0.5f; }
        }

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    longest = Mathf.Max(longest, line.Length);
                }
                return longest * CharWidth;
            }
        }

        public float preferredHeight
        {
            get
            {
                if (m_Text.Length == 0)
                {
                    return 0;
                }
                float width = rectTransform.rect.width;
                int perLine = width > 0 ? Mathf.Max(1, (int)(width / CharWidth)) : int.MaxValue;
                int lines = 0;
                foreach (string paragraph in m_Text.Split('\n'))
                {
                    lines++;
                    int used = 0;
                    foreach (string word in paragraph.Split(' '))
                    {
                        int need = used == 0 ? word.Length : used + 1 + word.Length;
                        if (used > 0 && need > perLine)
                        {
                            lines++;
                            need = word.Length;
                        }
                        for (; need > perLine; need -= perLine)
                        {
                            lines++;
                        }
                        used = need;
                    }
                }
                return lines * fontSize * 1.2f;
            }
        }
    }
}
