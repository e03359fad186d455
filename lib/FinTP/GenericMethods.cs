using System.Text.RegularExpressions;

namespace FinTP
{
    public static class GenericMethods
    {
        // Letters and digits, with spaces when allowSpace is set; also ',', '.', '-', '&', '(' and ')'
        // that branch names carry.
        public static bool IsAlphaAndNumericForBankBranchName(string text, bool allowSpace)
        {
            return Regex.IsMatch(text ?? "", allowSpace ? @"^[A-Za-z0-9 ,.\-&()]+$" : @"^[A-Za-z0-9,.\-&()]+$");
        }

        // A bank account number holds letters and digits only.
        public static bool IsValidBankAccountNo(string text)
        {
            return Regex.IsMatch(text ?? "", @"^[A-Za-z0-9]+$");
        }
    }
}
