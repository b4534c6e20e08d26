#if ANDROID_1
#pragma warning disable 109
namespace Java.Interop {
	internal class __TypeRegistrations {
		public __TypeRegistrations ()
		{
		}

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{	},
					new System.Converter<string, System.Type>[]{	});
		}

		static System.Type Lookup (string[] mappings, string javaType)
		{
			string t = TypeManager.LookupTypeMapping (mappings, javaType);
			if (t == null)
				return null;
			return System.Type.GetType (t);
		}
	}
}
#endif  // ANDROID_1
