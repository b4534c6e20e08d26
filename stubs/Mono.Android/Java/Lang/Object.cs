// Stand-in for Java.Lang.Object (Mono.Android): base of the Java-bound classes; wraps .NET values converted to it.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        // The .NET value this object stands for, when made by a conversion (string, number, array).
        internal object Value;

        public Object()
        {
        }

        /// <summary>
        /// Both arguments are ignored here; in Mono.Android this constructor wraps the given JNI
        /// reference.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        internal Object(object value)
        {
            Value = value;
        }

        public IntPtr Handle
        {
            // Always zero in this stub; in Mono.Android it is the object's JNI reference.
            get { return IntPtr.Zero; }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString()
        {
            return Value != null ? Value.ToString() : base.ToString();
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public static implicit operator Object(int value)
        {
            return new Object(value);
        }

        public static implicit operator Object(long value)
        {
            return new Object(value);
        }

        public static implicit operator Object(double value)
        {
            return new Object(value);
        }

        public static implicit operator Object(bool value)
        {
            return new Object(value);
        }

        public static implicit operator Object(Object[] value)
        {
            return value == null ? null : new Object(value);
        }

        public static explicit operator string(Object value)
        {
            return value == null ? null : value.ToString();
        }

        public static explicit operator int(Object value)
        {
            return Convert.ToInt32(value.Value);
        }

        public static explicit operator long(Object value)
        {
            return Convert.ToInt64(value.Value);
        }

        public static explicit operator Object[](Object value)
        {
            return value == null ? null : (Object[])value.Value;
        }
    }
}
