/*
 * A sale entry for one game item; the base prices are properties, which Unity's serializer skips.
 */
using System;

namespace Serialized
{
    [Serializable]
    public class SaleItem
    {
        public GameItemType GameItem;
        public int Id;
        public float BaseGoldPrice { get; set; }
        public float BaseSilverPrice { get; set; }

        public float Sale;
    }
}
