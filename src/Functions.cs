using System.Text;

public class Functions
{
    /// <summary>Keeps the digits, the decimal point and a leading minus of a text such as "Rs. 1,500.00", giving "1500.00"; "0" when none are left.</summary>
    public static string GetNumeric(string text)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in text ?? "")
        {
            if (char.IsDigit(c) || c == '.' || (c == '-' && sb.Length == 0))
                sb.Append(c);
        }
        return sb.Length > 0 ? sb.ToString() : "0";
    }
}
