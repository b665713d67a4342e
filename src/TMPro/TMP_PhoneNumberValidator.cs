/*
 * Turns digits typed into a TextMesh Pro input field into a phone number of the form (123)
 * 456-7890, adding the parentheses, space and hyphen as the text grows. Validate looks only at the
 * current text length to decide what to append and where the caret goes.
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
            // A non-digit returns (char)0 and leaves text and pos unchanged.
            if (ch < 48 || ch > 57) // Valid characters are any number between 0 and 9
                return (char)0;

            // The length is read once, so text appended inside the loop does not lengthen it.
            int textLength = text.Length;

            // Every pass overwrites pos, but only the pass where i equals the starting length
            // appends. The caret ends at that case's value, and the digit always goes at the end,
            // whatever pos was on entry.
            for (int i = 0; i < textLength + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        // Empty text plus '1' gives "(1" with the caret at 2.
                        if (i == textLength)
                            text = "(" + ch.ToString();
                        pos = 2;

                        break;

                    case 1:
                        if (i == textLength)
                            text = text + ch.ToString();
                        pos = 2;
                        
                        break;

                    case 2:
                        if (i == textLength)
                            text = text + ch.ToString();
                        pos = 3;
                        
                        break;

                    case 3:
                        // "(12" plus '3' gives "(123) " with the caret at 6.
                        if (i == textLength)
                            text = text + ch.ToString() + ") ";
                        pos = 6;

                        break;

                    case 4:
                        // "(123" plus '4' gives "(123) 4" with the caret at 7.
                        if (i == textLength)
                            text = text + ") " + ch.ToString();
                        pos = 7;

                        break;

                    case 5:
                        if (i == textLength)
                            text = text + " " + ch.ToString();
                        pos = 7;

                        break;

                    case 6:
                        if (i == textLength)
                            text = text + ch.ToString();
                        pos = 7;

                        break;

                    case 7:
                        if (i == textLength)
                            text = text + ch.ToString();
                        pos = 8;

                        break;

                    case 8:
                        // "(123) 45" plus '6' gives "(123) 456-" with the caret at 10.
                        if (i == textLength)
                            text = text + ch.ToString() + "-";
                        pos = 10;

                        break;

                    case 9:
                        if (i == textLength)
                            text = text + "-" + ch.ToString();
                        pos = 11;

                        break;

                    case 10:
                        if (i == textLength)
                            text = text + ch.ToString();
                        pos = 11;

                        break;

                    case 11:
                        if (i == textLength)
                            text = text + ch.ToString();
                        pos = 12;

                        break;

                    case 12:
                        if (i == textLength)
                            text = text + ch.ToString();
                        pos = 13;

                        break;

                    // "(123) 456-789" plus '0' completes the 14-character number. Longer text
                    // matches no case, so the text stays as it is and pos ends at 14.
                    case 13:
                        if (i == textLength)
                            text = text + ch.ToString();
                        pos = 14;

                        break;
                }
            }
            return ch;
        }
    }
}
