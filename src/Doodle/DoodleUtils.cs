namespace Doodle
{
    public static class DoodleUtils
    {
        /// <summary>
        /// True for a null, empty or blank string.
        /// </summary>
        public static bool isNull(string value)
        {
            return string.IsNullOrEmpty(value) || value.Trim().Length == 0;
        }
    }
}
