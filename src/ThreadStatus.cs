namespace JCam2
{
    /// <summary>
    /// 影像獲取執行緒的狀態
    /// </summary>
    public enum ThreadStatus
    {
        /// <summary>
        /// The three states of the image capture thread.
        /// </summary>
        Runing,
        Suspend,
        Stop
    }
}
