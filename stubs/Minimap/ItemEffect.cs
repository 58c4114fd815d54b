// Stand-in for the minimap asset's ItemEffect enum that bl_MMItemInfo names (member Fade).
public enum ItemEffect
{
    Fade
}
