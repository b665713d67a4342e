using UnityEngine;

namespace TMPro
{

    /// <summary>
    /// Custom Input Validator which only accepts numbers from 0 through 9 as input characters.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
  
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
   
            if (ch >= 48 && ch <= 57) // Valid characters are any number between 0 and 9
            {
                text = text.Insert(pos, ch.ToString());
                // Increment the caret position to the next character
                pos += 1;
                return ch;
            }        

            // A rejected character leaves pos where it was. Only an accepted digit moves it
            // forward by one.
            return (char)0; // The value is invalid so we clear the character.
        }
    }
}
