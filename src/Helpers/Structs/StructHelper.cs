/*
 * Defines store products as pairs of an integer price and a string id, grouped as static fields of
 * NonConsumableProduct: five gold and five silver items.
 */
namespace Helpers.Structs
{
    /// <summary>
    /// As a struct with readonly fields, a ProductItem is copied on assignment and cannot change
    /// after construction.
    /// </summary>
    internal struct ProductItem
    {
        public readonly int Price;
        public readonly string Id;

        public ProductItem(int price, string id)
        {
            Price = price;
            Id = id;
        }
    }

    internal struct NonConsumableProduct
    {
        /// <summary>
        /// The static fields themselves are not readonly and can be replaced at runtime.
        /// </summary>
        public static ProductItem GoldForExpenses = new ProductItem(20, "zoloto_na_rashody");
        public static ProductItem SalaryInGold = new ProductItem(100, "zarplata_zolotom");
        public static ProductItem GoldSafe = new ProductItem(225, "seif_zolota");
        public static ProductItem FreightGold = new ProductItem(350, "gruzovoe_zoloto");
        public static ProductItem GoldRush = new ProductItem(500, "zolotaya_lihoradka");

        public static ProductItem PocketSilver = new ProductItem(300, "pocket_silver");
        public static ProductItem SilverForExpenses = new ProductItem(2000, "silver_for_expenses");
        public static ProductItem BoxOfSilver = new ProductItem(4500, "box_of_silver");
        public static ProductItem SilverSafe = new ProductItem(7000, "silver_safe");
        public static ProductItem SilverVault = new ProductItem(10000, "silver_vault");
    }
}
