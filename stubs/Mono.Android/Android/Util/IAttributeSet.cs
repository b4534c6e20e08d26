// Stand-in for Android.Util.IAttributeSet (Mono.Android): the XML attributes a view is inflated with; the stand-in passes none.
namespace Android.Util
{
    public interface IAttributeSet
    {
    }
}
