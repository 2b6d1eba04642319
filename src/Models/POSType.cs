/*
 * Lists receipt source kinds as named constants whose values follow declaration order, from
 * Aronium at 0 to TestPrinter at 22, so inserting a member renumbers those after it.
 */
namespace Retailer.Models
{
    public enum POSType
    {
        Aronium,
        FutureNet,
        NeoPOS,
        DepotPOS,
        Apparel21,
        StarrPOS,
        HikePOS,
        MPOS,
        Minfos,
        WPOS,
        OscarPOS,
        NPOS,
        ImPOS,
        Swiftpos,
        Surpass,
        Triniteq,
        MountaintopPOS,
        LotsPOS,
        HLPOS,
        RetailTouch,
        POSWAY,
        LearningMode,
        TestPrinter
    }
}
