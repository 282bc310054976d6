/// <summary>
/// The discount group of a goods row (column DiscountType of the GoodsInfo table); a store rebate
/// lists the groups it lowers. The language key DiscountItemTypeName_&lt;value&gt; names a group.
/// </summary>
public enum DiscountType
{
    None = 0,
}
