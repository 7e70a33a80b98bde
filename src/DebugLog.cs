/*
 * Wraps Debug.WriteLine, so messages appear only where the DEBUG symbol is defined.
 */
namespace JCam2
{
    public static class DebugLog
    {
        /// <summary>
        /// 輸出一行到Debug
        /// </summary>
        public static void Println(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }
    }
}
