/*
 * Accepts 8 to 50 characters that include at least three of these: uppercase, lowercase, digit,
 * listed symbol.
 */
namespace TalmeRia.StringUtilities
{
    public static class PasswordValidation
    {
        public const string ValidationRegex = @"^((?=.*[A-Z])(?=.*[a-z])(?=.*\d)|(?=.*[a-z])(?=.*\d)(?=.*[$%&!@#^*()~`,<.>;:?|_+=\/\-\\\[\]\{\}])|(?=.*[A-Z])(?=.*\d)(?=.*[$%&!@#^*()~`,<.>;:?|_+=\/\-\\\[\]\{\}])|(?=.*[A-Z])(?=.*[a-z])(?=.*[$%&!@#^*()~`,<.>;:?|_+=\/\-\\\[\]\{\}])).{8,50}$";
    }
}
