/*
 * Badge on a benefits menu option; only New makes it visible.
 */
namespace BelvoTec
{
    public enum BadgeType
    {
        None,
        New,
        Feed
    }
}
