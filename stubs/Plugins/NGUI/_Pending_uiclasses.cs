// Stands in for NGUI's UIRect.UpdateAnchors (pending: to be folded into UIRect). The stand-in has no anchors, so nothing moves.
public static class _Pending_uiclasses
{
    public static void UpdateAnchors(this UIRect rect)
    {
    }
}
