// Stand-in for Java.Lang.ICharSequence (Mono.Android): text as the Java APIs take it.
namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();

        string ToString();
    }
}
