// Stand-in for NGUI's NGUIText: text alignment and the reading of the markup symbols of a label's
// text ([b], [-], [ff0000], ...).
public static class NGUIText
{
    /// <summary>
    /// Left is the only member here, so it is 0. In NGUI it follows Automatic.
    /// </summary>
    public enum Alignment
    {
        Left,
    }

    // When a symbol starts at index, moves index past it and returns true.
    public static bool ParseSymbol(string text, ref int index)
    {
        if (index < 0 || index >= text.Length || text[index] != '[')
        {
            return false;
        }
        int close = text.IndexOf(']', index + 1);
        if (close < 0)
        {
            return false;
        }
        string symbol = text.Substring(index + 1, close - index - 1);
        if (!IsSymbol(symbol))
        {
            return false;
        }
        index = close + 1;
        return true;
    }

    private static bool IsSymbol(string symbol)
    {
        string name = symbol.StartsWith("/") ? symbol.Substring(1) : symbol;
        switch (name)
        {
            case "-":
            case "b":
            case "i":
            case "u":
            case "s":
            case "c":
            case "sub":
            case "sup":
            case "url":
                return true;
        }
        if (name.StartsWith("url="))
        {
            return true;
        }
        if (symbol.Length != 6 && symbol.Length != 8)
        {
            return false;
        }
        foreach (char c in symbol)
        {
            if (!System.Uri.IsHexDigit(c))
            {
                return false;
            }
        }
        return true;
    }
}
