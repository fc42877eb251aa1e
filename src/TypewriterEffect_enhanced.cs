/*
 * Reveals five strings on a Text, one character per typeInterval. Each tick rebuilds the visible
 * prefix and wraps non-empty slices of the second and fourth strings in a red color tag. Update
 * does nothing until InitStr runs. onEnd fires once, on the tick the count reaches the total
 * length, because later ticks return early.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 打字机效果：五段文字依次逐字显示，第2、4段为红色强调，打完后回调。
/// </summary>
public class TypewriterEffect_enhanced : MonoBehaviour
{
    public float typeInterval = 0.05f;
    private string[] parts;
    private CallBack onEnd;
    private int cutLength;
    private int sumLength;
    private float timer;
    private Text text;

    public void InitStr(string s1, string s2, string s3, string s4, string s5, CallBack onEnd)
    {
        parts = new string[] { s1, s2, s3, s4, s5 };
        this.onEnd = onEnd;
        text = GetComponent<Text>();
        cutLength = 0;
        sumLength = (s1 + s2 + s3 + s4 + s5).Length;
        text.text = "";
    }

    void Update()
    {
        if (parts == null || cutLength >= sumLength)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer < typeInterval)
        {
            return;
        }
        timer = 0;
        cutLength++;
        string str = "";
        int left = cutLength;
        for (int i = 0; i < parts.Length && left > 0; i++)
        {
            // Example: with parts "ab" and "cd" and cutLength 3, "ab" uses 2 characters, left
            // becomes 1, and "c" shows in red.
            string part = parts[i].Substring(0, Mathf.Max(0, System.Math.Min(left, parts[i].Length)));
            left -= part.Length;
            str += i % 2 == 1 && part.Length > 0 ? "<color=#C92517>" + part + "</color>" : part;
        }
        text.text = str;
        if (cutLength >= sumLength && onEnd != null)
        {
            onEnd();
        }
    }
}
