using System.Text.RegularExpressions;
using Galdevia.UCA.Logger;

namespace Framework
{
    /// <summary>
    ///  Describes a pattern - describes a string with a prefix followed by an area code etc
    ///  so that we can convert this to a plain telephone number = starting at the end of the
    ///  'matched' pattern to the end of the original string.
    ///  So match the pattern, delete the first 'deleteLength' chars of this string and use the
    ///  rest as the telephone number
    ///  e.g. 9 is a prefix, followed by 8 digits = pattern ^(9\d{8})$; subString = "+1613", 
    ///  minLength = 1, maxlength = 9; deleteLength = 1
    ///  To match 95550123, delete first 1 chars and add "+1613"; so result would be +16135550123
    /// </summary>
     public class PatternMatchRule
     {
        private Regex pattern;
        private string subString;
        private int minLength;
        private int maxLength;
        private int deleteLength;

        public Regex Pattern
        {
            get
            {
                return pattern;
            }
        }

        public string SubString
        {
            get
            {
                return subString;
            }
        }

        public int MinLength
        {
            get
            {
                return minLength;
            }
        }

        public int MaxLength
        {
            get
            {
                return maxLength;
            }
        }

        public int DeleteLength
        {
            get
            {
                return deleteLength;
            }
        }

        public PatternMatchRule(Regex pattern, string subString, int minLength, int maxLength, int deleteLength)
        {
            this.pattern = pattern;
            this.subString = subString;
            this.minLength = minLength;
            this.maxLength = maxLength;
            this.deleteLength = deleteLength;

        }
    }
}
