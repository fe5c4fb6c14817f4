namespace Brimerel.GCMS.Win32
{
    /// <summary>
    /// How a structured storage element is opened.
    /// </summary>
    public enum StgMode
    {
        Read
    }
}
