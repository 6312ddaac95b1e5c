/*
 * Enumerates twenty-five two-letter language codes with explicit values 1 to 25. The values are
 * not in alphabetical order, so any stored number depends on each member's fixed assignment.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public enum Language
    {
        EN = 1,
        DE = 2,
        FR = 3,
        ES = 4,
        IT = 5,
        ZH = 6,
        RU = 7,
        PT = 8,
        KO = 9,
        JA = 10,
        CS = 11,
        DA = 12,
        ET = 13,
        HU = 14,
        FI = 15,
        LT = 16,
        NL = 17,
        NO = 18,
        PL = 19,
        RO = 20,
        SK = 21,
        SL = 22,
        SV = 23,
        TR = 24,
        LV = 25
    }
}
