// Reusable Validation Objects to be added onto input fields.

using System;

namespace TMPro
{

    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function for Integers
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Only ASCII 0-9 pass. The digit is appended to the end of the text and the caret
            // moves one place. Returning 0 rejects the character.
            if (ch >= '0' && ch <= '9')
            {
                text += ch.ToString();
                pos += 1;
                return ch;
            }
            else
            {
                return (char)0;
            }
        }
    }
}
