/// <summary>
/// Checks a card number with the Luhn checksum.
/// </summary>
public class CrediCardValidator
{
    public static bool IsValid(string number)
    {
        int sum = 0;
        for (int i = 0; i < number.Length; i++)
        {
            // Every second digit from the right is doubled; a doubled digit over 9 counts as its digit sum.
            int digit = number[number.Length - 1 - i] - '0';
            if (i % 2 == 1)
                digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
            sum += digit;
        }
        return sum % 10 == 0;
    }
}
