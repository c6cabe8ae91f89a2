/*
 * Formats digits typed into a TextMeshPro field as a phone number. Non-digits are rejected by
 * returning char 0. Each accepted digit is appended along with the parenthesis, space or dash that
 * belongs at its position. The loop visits every index up to the current length, but text changes
 * only at the index equal to that length, and pos keeps the value set by that final index.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // Validate pattern (###) ### - ####
            if (ch < '0' || ch > '9')
                return (char)0;

            int length = text.Length;

            // For example, "(123" has length 4, so only case 4 appends, giving "(123) 4" with pos
            // 7.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        // A first digit such as 5 replaces the empty text, giving "(5" with pos 2.
                        if (i == length) text = "(" + ch; // Take care of first character
                        pos = 2; // Adjust caret position since more than one character will be inserted.
                        break;

                    case 1:
                        if (i == length) text += ch;
                        pos = 2;
                        break;

                    case 2:
                        if (i == length) text += ch;
                        pos = 3;
                        break;

                    case 3:
                        // For example, "(12" plus 3 becomes "(123) " with pos 6.
                        if (i == length) text += ch + ") ";
                        pos = 6;
                        break;

                    case 4:
                        // ex. (123) 4
                        if (i == length) text += ") " + ch;
                        pos = 7;
                        break;

                    case 5:
                        if (i == length) text += " " + ch;
                        pos = 7;
                        break;

                    case 6:
                        if (i == length) text += ch;
                        pos = 7;
                        break;

                    case 7:
                        if (i == length) text += ch;
                        pos = 8;
                        break;

                    case 8:
                        if (i == length) text += ch + "-";
                        pos = 10;
                        break;

                    case 9:
                        if (i == length) text += "-" + ch;
                        pos = 11;
                        break;

                    case 10:
                        if (i == length) text += ch;
                        pos = 11;
                        break;

                    case 11:
                        if (i == length) text += ch;
                        pos = 12;
                        break;

                    case 12:
                        if (i == length) text += ch;
                        pos = 13;
                        break;

                    case 13:
                        if (i == length) text += ch;
                        pos = 14;
                        break;

                }
            }

            // Returned for every digit, including at lengths past 13 where no case changed text.
            return ch;
        }
    }
}
