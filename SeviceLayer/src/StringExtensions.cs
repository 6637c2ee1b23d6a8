using System.Text;

/// <summary>
/// 按显示宽度(全角字符占2)截取并补齐字符串, 用于小票排版
/// </summary>
public static class StringExtensions
{
    public static int CharWidth(char c)
    {
        return c > 255 ? 2 : 1;
    }

    /// <summary>
    /// 截取到不超过 len 个宽度, pad 为余下待补的宽度
    /// </summary>
    private static string Cut(string s, int len, out int pad)
    {
        StringBuilder sb = new StringBuilder();
        pad = len;
        foreach (char c in s ?? "")
        {
            if (CharWidth(c) > pad) break;
            sb.Append(c);
            pad -= CharWidth(c);
        }
        return sb.ToString();
    }

    private static string Fill(string fillChar, int count)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < count; i++) sb.Append(fillChar);
        return sb.ToString();
    }

    /// <summary>
    /// 宽度 len, 左侧补字符(右对齐)
    /// </summary>
    public static string SubStringByCharLeft(this string s, int len, string fillChar)
    {
        string cut = Cut(s, len, out int pad);
        return Fill(fillChar, pad) + cut;
    }

    /// <summary>
    /// 宽度 len, 右侧补字符(左对齐)
    /// </summary>
    public static string SubStringByCharRight(this string s, int len, string fillChar)
    {
        string cut = Cut(s, len, out int pad);
        return cut + Fill(fillChar, pad);
    }

    /// <summary>
    /// 宽度 len, 两侧补字符(居中), 多出的一个补在右侧
    /// </summary>
    public static string SubStringByCharCenter(this string s, int len, string fillChar, int iType = 1)
    {
        string cut = Cut(s, len, out int pad);
        return Fill(fillChar, pad / 2) + cut + Fill(fillChar, pad - pad / 2);
    }
}
