// Stand-in for Java.Lang.String (Mono.Android): a .NET string as a Java object and char sequence.
namespace Java.Lang
{
    public sealed class String : Object, ICharSequence
    {
        public String(string value) : base(value ?? "")
        {
        }

        public int Length()
        {
            return ((string)Value).Length;
        }

        public override bool Equals(object obj)
        {
            return obj is String other && (string)other.Value == (string)Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }
}
