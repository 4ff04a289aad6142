/// <summary>
/// Holds a category id, an item entity id and a count; the empty constructor leaves all three at 0.
/// </summary>
public class HttpItemData
{
    public int category_id;
    public int item_entity_id;
    public int count;

    /// <summary>
    /// 初期化
    /// </summary>
    public HttpItemData()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public HttpItemData(int category_id, int item_entity_id, int count)
    {
        this.category_id = category_id;
        this.item_entity_id = item_entity_id;
        this.count = count;
    }
}
