namespace nortetix.UI;

public class P11Select<TItem, TValue> : P11SelectBase<TItem, TValue>
{
}
