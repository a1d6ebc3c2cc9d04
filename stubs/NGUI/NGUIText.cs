// Stand-in for NGUI's NGUIText: only its Alignment enum is used.
public static class NGUIText
{
    // Same order as NGUI.
    public enum Alignment
    {
        Automatic,
        Center,
    }
}
