/*
 * Groups four nested structs, short through venti, each holding one static capacity in
 * millilitres. Recipe code reads these into its info text.
 */
#region Cups Definition

public class CupData
{
    public struct ShortCupData
    {
        // SHORT
        public static int capacity = 236;
    }
    public struct TallCupData
    {
        // TALL
        public static int capacity = 354;
    }
    public struct GrandeCupData
    {
        // GRANDE
        public static int capacity = 473;
    }
    public struct VentiCupData
    {
        // VENTI
        public static int capacity = 591;
    }
}
#endregion
