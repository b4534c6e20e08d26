// Stand-in for Java.Lang.ICharSequence (Mono.Android): text as the Java APIs take it.
namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();

        char CharAt(int index);

        string ToString();
    }
}
