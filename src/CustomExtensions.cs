/*
 * String helpers for register addresses. Addresses are two characters; the second counts '0'..'9'
 * and, after '9', wraps to '0' while the first character moves to the next ASCII character, so the
 * register list can name only the addresses where the numbering jumps.
 */
namespace CustomExtensions
{
    public static class StringExtension
    {
        /// <summary>
        /// Next register address: "09" -> "10", "99" -> ":0", ":9" -> ";0", "A9" -> "B0".
        /// </summary>
        public static string incRegister(this string addr)
        {
            char first = addr[0];
            char second = addr[1];
            if (second >= '9')
            {
                second = '0';
                first++;
            }
            else
            {
                second++;
            }
            return first.ToString() + second.ToString();
        }
    }
}
