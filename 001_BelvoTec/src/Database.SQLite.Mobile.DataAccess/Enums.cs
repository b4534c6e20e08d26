namespace Database.SQLite.Mobile.DataAccess
{
    /// <summary>
    /// Holds string code constants in nested static classes, one per coded field.
    /// </summary>
    public static class Enums
    {
        // Dependant.DependantType values: principal member (H), adult dependant (D), child (C)
        public static class PrincipalType
        {
            public const string H = "H";
            public const string D = "D";
            public const string C = "C";
        }
    }
}
