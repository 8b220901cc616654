namespace Welnetec.V1
{
    /// <summary>
    /// An item with its weight in a weighted draw.
    /// </summary>
    public class WeightedItem<T>
    {
        public WeightedItem(T item, int weight)
        {
            Item = item;
            Weight = weight;
        }

        public T Item { get; protected set; }
        public int Weight { get; protected set; }
    }
}
