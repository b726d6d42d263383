namespace AisSysUtils
{
    /// <summary>
    /// Элемент списка выбора: значение и его отображаемый текст
    /// </summary>
    public class aisListItem<T>
    {
        public T Id { get; }
        public T Value => Id;
        public string Description { get; set; }
        public string Name => Description;

        public aisListItem(T id) : this(id, id is System.Enum e ? e.GetEnumDescription() : id?.ToString()) { }

        public aisListItem(T id, string description)
        {
            Id = id;
            Description = description;
        }

        public override string ToString() => Description;

        public override bool Equals(object obj) => obj is aisListItem<T> item && Equals(item.Id, Id);

        public override int GetHashCode() => Id == null ? 0 : Id.GetHashCode();
    }
}
