/*
 * Strips Polish diacritics by replacing each such character with the letter at the same index in a
 * parallel ASCII string.
 */
namespace PosPrintingHelper
{
    public class tools
    {
        private static readonly string polskie = "ąćęłńóśźżĄĆĘŁŃÓŚŹŻ";
        private static readonly string lacinskie = "acelnoszzACELNOSZZ";

        /// <summary>
        /// Zamienia polskie litery na ich łacińskie odpowiedniki (obie wielkości liter).
        /// </summary>
        public static string usunPolskieZnaki(string tekst)
        {
            if (tekst == null)
            {
                return tekst;
            }
            char[] znaki = tekst.ToCharArray();
            for (int i = 0; i < znaki.Length; i++)
            {
                // The two strings line up index by index: Ł sits at 12 in polskie and L at 12 in
                // lacinskie. Other characters stay, including letters written with separate
                // combining marks, and the length never changes.
                int idx = polskie.IndexOf(znaki[i]);
                if (idx >= 0)
                {
                    znaki[i] = lacinskie[idx];
                }
            }
            return new string(znaki);
        }
    }
}
